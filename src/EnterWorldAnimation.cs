/*
 * Zooms a world map into one of three worlds: from a reset position and unit scale it scales up to
 * scaleEnd while shifting sideways and fading the background in, then runs the caller's completion
 * action.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EnterWorldAnimation : MonoBehaviour
{
	public Transform world1;
	public Transform world2;
	public Transform world3;
	public Image imgBackground;
	public float scaleEnd = 10f;
	public float timeAnimation = 0.5f;

	public void GoToWorld1(UnityAction onComplete)
	{
		AnimateEnterWorld(world1.localPosition,onComplete);
	}
	public void GoToWorld2(UnityAction onComplete)
	{
		AnimateEnterWorld(world2.localPosition, onComplete);
	}
	public void GoToWorld3(UnityAction onComplete)
	{
		AnimateEnterWorld(world3.localPosition, onComplete);
	}

	public void AnimateEnterWorld(Vector3 position,UnityAction onComplete)
	{
		// Position, scale and background alpha are reset first, so every zoom starts from the same
		// framing.
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.transform.localScale = Vector3.one;
		imgBackground.color = new Color(imgBackground.color.r,imgBackground.color.g,imgBackground.color.b, 0f);

		// The shift is the world's local x negated and multiplied by scaleEnd, e.g. x 30 with
		// scaleEnd 10 gives -300, so it grows in step with the zoom.
		Vector3 movePosition = new Vector3 (-position.x * scaleEnd, 0f, 0f);
		LeanTween.moveX(this.gameObject, movePosition.x, timeAnimation);
		LeanTween.alpha(imgBackground.rectTransform, 1f, timeAnimation);
		LeanTween.scale(this.gameObject, new Vector3(scaleEnd, scaleEnd, 1f), timeAnimation).setOnComplete(() => {
			onComplete.Invoke();
			LeanTween.cancel(gameObject);
		});
	}
}
