/*
 * Trigger that moves the parent's TutorialManager to its step once, then disables its own collider
 * until Reset re-enables it.
 */
using UnityEngine;

public class TutorialStep : MonoBehaviour
{
    public StepTutorial activateStep;

    private TutorialManager tutorialManager;

    void Start()
    {
        // The parent object must carry a TutorialManager.
        tutorialManager = transform.parent.GetComponent<TutorialManager>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        tutorialManager.NextStep(activateStep);
        gameObject.GetComponent<Collider2D>().enabled = false;
    }

    public void Reset()
    {
        gameObject.GetComponent<Collider2D>().enabled = true;
    }
}
