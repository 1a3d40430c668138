/*
 * Slides a panel down from yPosition to its resting local position when enabled, while fading an
 * optional background up to maxAlpha; CloseWindow reverses both and then deactivates the panel's
 * parent. Every tween ignores time scale, so it runs while the game is paused, and each completion
 * handler cancels leftover tweens and snaps the final value in place.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PanelDownAnimation : MonoBehaviour {

	public Image imgBackground;
	public float maxAlpha = 0.82f;
	public float yPosition = 2000f;
	public float movementTime = 0.3f;
	public LeanTweenType easeType = LeanTweenType.easeSpring;

    void OnEnable()
    {
        OpenAnimation();
    }

    public void OpenAnimation()
	{
		if (imgBackground != null) 
		{
			imgBackground.color = new Color (imgBackground.color.r, imgBackground.color.g, imgBackground.color.b, 0f);
			LeanTween.alpha (imgBackground.rectTransform, maxAlpha, movementTime).setIgnoreTimeScale(true).setOnComplete (delegate() {
				LeanTween.cancel (imgBackground.rectTransform);
				imgBackground.color = new Color (imgBackground.color.r, imgBackground.color.g, imgBackground.color.b, maxAlpha);
			});
		}

		// With the defaults the panel starts 2000 units up and reaches 0 in 0.3 s with a spring
		// ease.
		gameObject.transform.localPosition = new Vector3 (0f, yPosition, 0f);
		LeanTween.moveLocalY (this.gameObject, 0f, movementTime).setIgnoreTimeScale(true).setEase(easeType).setOnComplete (delegate() {
			LeanTween.cancel (this.gameObject);
			gameObject.transform.localPosition = Vector3.zero;
		});
	}
	public void CloseWindow()
	{
		if (imgBackground != null) 
		{
			imgBackground.color = new Color (imgBackground.color.r, imgBackground.color.g, imgBackground.color.b, maxAlpha);
			LeanTween.alpha (imgBackground.rectTransform, 0f, movementTime).setIgnoreTimeScale(true).setOnComplete (delegate() {
				LeanTween.cancel (imgBackground.rectTransform);
				imgBackground.color = new Color (imgBackground.color.r, imgBackground.color.g, imgBackground.color.b, 0f);
			});
		}

		gameObject.transform.localPosition = Vector3.zero;
		LeanTween.moveLocalY (this.gameObject, yPosition, movementTime).setIgnoreTimeScale(true).setEase(easeType).setOnComplete (delegate() {
			// The parent, not this object, is deactivated, so whatever holds the panel is hidden
			// too.
			this.gameObject.transform.parent.gameObject.SetActive(false);
			LeanTween.cancel (this.gameObject);
		});
	}
}
