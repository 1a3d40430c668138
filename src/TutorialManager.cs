/*
 * Runs the in-level tutorial. Start finds the background and four hint texts by child index of
 * cnvTutorial, logs Firebase's tutorial-begin event and starts at the Jump step. NextStep shows
 * the hint for each step, mirrors the flashing background between the jump and colour steps, and
 * switches the player's colour control. Reset rewinds to the checkpoint's step and resets the
 * TutorialStep children. OpenHelp and CloseHelp pause and resume through timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

	public GameObject cnvTutorial;
	public GameObject cnvTutorialHelp;
	public PlayerManager player;
	public LevelManager levelManager;

	private RectTransform rectBackground;
	private GameObject _textJump;
	private GameObject _textColors;
	private GameObject _textColision;
	private GameObject _textHoldJump;

	private StepTutorial actualStep;
	private Image renderBackground;
	private Color col;
	private float speedFlash = 1.5f;
	private int direction = -1;

	void Start ()
	{
		cnvTutorial.SetActive (true);
		cnvTutorialHelp.SetActive (false);
		// Children 0 and 2–5 are looked up by index, so reordering cnvTutorial's children breaks
		// these lookups; child 1 isn't read.
		rectBackground = cnvTutorial.transform.GetChild (0).GetComponent<RectTransform> ();
		renderBackground = rectBackground.gameObject.GetComponent<Image> ();
		_textJump = cnvTutorial.transform.GetChild (2).gameObject;
		_textColors = cnvTutorial.transform.GetChild (3).gameObject;
		_textColision = cnvTutorial.transform.GetChild (4).gameObject;
		_textHoldJump = cnvTutorial.transform.GetChild (5).gameObject;
		// The starting colour is kept so that only its alpha changes while flashing.
		col = renderBackground.color;

		Firebase.Analytics.FirebaseAnalytics.LogEvent (Firebase.Analytics.FirebaseAnalytics.EventTutorialBegin);

		NextStep (StepTutorial.Jump);
	}

	void FixedUpdate () {
		if (!rectBackground.gameObject.activeInHierarchy)
			return;

		// Inside FixedUpdate, Time.deltaTime equals the fixed step. Alpha moves at 1.5 per second
		// and reverses after passing 1 or dropping below 0.3; with a 0.02 step it changes by 0.03
		// each tick.
		col.a += Time.deltaTime * speedFlash * direction;

		if (col.a > 1f || col.a < 0.3f) {
			direction *= -1;
		}

		renderBackground.color = col;
	}

	public void NextStep (StepTutorial newStep)
	{
		if (newStep == StepTutorial.Jump) {
			// Scale -1 on x mirrors the background for the jump step; ChangeColor uses 1.
			rectBackground.localScale = new Vector3 (-1, 1, 1);
			rectBackground.gameObject.SetActive (true);
			_textJump.SetActive (true);
			_textColors.SetActive (false);
			_textColision.SetActive (false);
			// Colour control is turned off only for Jump and on only for ChangeColor; Collision
			// and HoldJump leave it as it was.
			player.ActivateColorControl (false);
			_textHoldJump.SetActive (false);
		}
		else if (newStep == StepTutorial.ChangeColor)
		{
			rectBackground.localScale = new Vector3 (1, 1, 1);
			rectBackground.gameObject.SetActive (true);
			_textJump.SetActive (false);
			_textColors.SetActive (true);
			_textColision.SetActive (false);
			player.ActivateColorControl (true);
			_textHoldJump.SetActive (false);
		}
		else if (newStep == StepTutorial.Collision)
		{
			rectBackground.gameObject.SetActive (false);
			_textJump.SetActive (false);
			_textColors.SetActive (false);
			_textColision.SetActive (true);
			_textHoldJump.SetActive (false);
		}
		else if (newStep == StepTutorial.HoldJump)
		{
			rectBackground.gameObject.SetActive (false);
			_textJump.SetActive (false);
			_textColors.SetActive (false);
			_textColision.SetActive (false);
			_textHoldJump.SetActive (true);
		}
		else if (newStep == StepTutorial.End)
		{
			rectBackground.gameObject.SetActive (false);
			_textJump.SetActive (false);
			_textColors.SetActive (false);
			_textColision.SetActive (false);
			_textHoldJump.SetActive (false);
		}

		// Records the step so Reset can tell whether the tutorial has moved past Jump.
		actualStep = newStep;
	}

	/// <summary>
	/// After a death, returns to the step for the current checkpoint (1 is colours, 2 is collision,
	/// otherwise jump) and resets every TutorialStep child so its trigger can fire again. It does
	/// nothing before Start or while still on the first step.
	/// </summary>
	public void Reset ()
	{
		if (actualStep != StepTutorial.None && actualStep != StepTutorial.Jump) {
			if (levelManager._currentCheckpoint == 1) {
				NextStep (StepTutorial.ChangeColor);
				player.ActivateColorControl (true);
			}
			else if (levelManager._currentCheckpoint == 2) {
				NextStep (StepTutorial.Collision);
				// NextStep doesn't touch colour control for Collision, so it is enabled explicitly
				// here.
				player.ActivateColorControl (true);
			}
			else {
				NextStep (StepTutorial.Jump);
				player.ActivateColorControl(false);
			}

			int childs = transform.childCount;
			TutorialStep tut = null;

			// Only direct children are searched for TutorialStep.
			for (int i = 0; i < childs; i++) {
				tut = transform.GetChild (i).GetComponent<TutorialStep> ();

				if (tut != null) {
					tut.Reset();
				}
			}
		}
	}

	public void OpenHelp ()
	{
		cnvTutorialHelp.SetActive (true);
		// Time scale 0 also stops the flash, since fixed updates don't run while time is frozen.
		Time.timeScale = 0;
	}

	public void CloseHelp ()
	{
		cnvTutorialHelp.SetActive (false);
		// Always resumes at scale 1, whatever the time scale was before.
		Time.timeScale = 1;
	}
}
