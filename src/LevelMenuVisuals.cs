/*
 * Sets up one level button on the level menu from its LevelObject. It decides whether the button
 * can be pressed and which button sprite it shows, then sets the completion background, joint and
 * star sprites. StartLevelVisuals runs the unlock check before the visuals, and levelObject must
 * be assigned first.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMenuVisuals : MonoBehaviour
{
    public Button button;
    public Image joint;
    public Image[] stars;
    public GameObject lvlNum;
    public Sprite enableButton, buyButton, disableJoint, disableStar, sp_lvlCompleted;
    public LevelObject levelObject = null;
    public LevelObject previousLevelObject = null;


    public void StartLevelVisuals()
    {
        UploadLevel();
        InitJointAndStars();
    }

    public void UploadLevel ()
    {
        // Owning the collector marks the level asset itself as unlocked, not just its button.
        if (Singleton<SaveManager>.Instance.saveData.collectorBought)
        {
            levelObject.unlocked = true;
        }

        if (!levelObject.unlocked)
        {
            // A locked level that follows an unlocked one stays pressable and shows the buy
            // sprite; otherwise it is disabled.
            if (previousLevelObject != null && previousLevelObject.unlocked)
            {
                button.interactable = true;
                button.GetComponent<Image>().sprite = buyButton;
            }
            else
            {
                button.interactable = false;
            }
        }
        else
        {
            button.interactable = true;
            button.GetComponent<Image>().sprite = enableButton;
        }
    }
    private void InitJointAndStars()
    {
        if (levelObject.Percentaje >= 1f)
        {
            GetComponent<Image>().sprite = sp_lvlCompleted;
        }

        if (levelObject.Percentaje < 1f)
        {
            joint.sprite = disableJoint;
        }

        // Stars are dimmed from the top: MaxStars 1 dims only the second star, 0 dims both, so
        // stars needs at least two entries.
        if (levelObject.MaxStars < 2)
        {
            stars[1].sprite = disableStar;

            if (levelObject.MaxStars < 1)
            {
                stars[0].sprite = disableStar;
            }
        }

        lvlNum.SetActive(levelObject.unlocked);

    }
}
