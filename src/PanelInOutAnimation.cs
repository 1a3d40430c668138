/*
 * Plays open and close transitions for a panel by combining a scale tween with an optional
 * CanvasGroup fade. Opening either shrinks from an enlarged scale or grows from zero to unit
 * scale; closing either shrinks to zero or grows by scaleValue, invoking a callback when the scale
 * tween completes. Each method fetches the CanvasGroup again, so calls made before Start still
 * find it.
 */
using UnityEngine;
using UnityEngine.Events;

public class PanelInOutAnimation : MonoBehaviour
{
	private CanvasGroup cnvGroup;

	[Header("Panel open and close Animation")]
	public float scaleValue = 5f;
	public float scaleTime = 0.15f;
	public float alphaTime = 0.1f;
	public LeanTweenType easeType = LeanTweenType.easeOutCirc;

	void Start()
	{
		cnvGroup = GetComponent<CanvasGroup> ();
	}
		
	public void OpenFromBigAnimation()
	{
		cnvGroup = GetComponent<CanvasGroup>();
		if (cnvGroup != null) {
			cnvGroup.alpha = 0f;
		}

		// Adds scaleValue to the current scale, e.g. 1 + 5 gives 6, then tweens back to 1; z stays
		// at 1.
		transform.localScale = new Vector3 (transform.localScale.x + scaleValue, transform.localScale.y + scaleValue, 1f);

		if (cnvGroup != null) {
			// With the defaults the fade (0.1 s) ends before the scale tween (0.15 s).
			LeanTween.alphaCanvas (cnvGroup, 1f, alphaTime);
		}

		LeanTween.scale (gameObject, Vector3.one, scaleTime).setEase(easeType).setOnComplete (delegate() {
			LeanTween.cancel (gameObject);
			transform.localScale = Vector3.one;
			if(cnvGroup != null)
				cnvGroup.alpha = 1f;
		});
	}
	public void OpenFromSmallAnimation()
	{
		cnvGroup = GetComponent<CanvasGroup>();
		if (cnvGroup != null) {
			cnvGroup.alpha = 0f;
		}

		transform.localScale = Vector3.zero;

		if (cnvGroup != null) {
			LeanTween.alphaCanvas (cnvGroup, 1f, alphaTime);
		}

		LeanTween.scale (gameObject, Vector3.one, scaleTime).setEase(easeType).setOnComplete (delegate() {
			LeanTween.cancel (gameObject);
			transform.localScale = Vector3.one;
			if(cnvGroup != null)
				cnvGroup.alpha = 1f;
		});
	}
	public void CloseToSmallAnimation(UnityAction endCallBacks)
	{
		cnvGroup = GetComponent<CanvasGroup>();
		if (cnvGroup != null) {
			cnvGroup.alpha = 1f;
		}

		transform.localScale = Vector3.one;

		if (cnvGroup != null) {
			LeanTween.alphaCanvas (cnvGroup, 0f, alphaTime);
		}

		LeanTween.scale (gameObject, Vector3.zero, scaleTime).setEase(easeType).setOnComplete (delegate() {
			LeanTween.cancel (gameObject);
			// Scale goes back to 1 once closed, so the next open does not start from zero; hiding
			// relies on alpha 0 and the callback.
			transform.localScale = Vector3.one;
			if(cnvGroup != null)
				cnvGroup.alpha = 0f;
			if(endCallBacks != null)
				endCallBacks.Invoke();
		});
	}
	public void CloseToBigAnimation(UnityAction endCallBacks)
	{
		cnvGroup = GetComponent<CanvasGroup>();
		if (cnvGroup != null) {
			cnvGroup.alpha = 1f;
		}

		transform.localScale = Vector3.one;

		if (cnvGroup != null) {
			LeanTween.alphaCanvas (cnvGroup, 0f, alphaTime);
		}

		// The target is computed after scale was reset to one, so it is 1 + scaleValue on x and y,
		// e.g. 6.
		LeanTween.scale (gameObject, new Vector3 (transform.localScale.x + scaleValue, transform.localScale.y + scaleValue, 1f), scaleTime).setEase(easeType).setOnComplete (delegate() {
			LeanTween.cancel (gameObject);
			transform.localScale = new Vector3 (1f + scaleValue, 1f + scaleValue, 1f);
			if(cnvGroup != null)
				cnvGroup.alpha = 0f;
			if(endCallBacks != null)
				endCallBacks.Invoke();
		});
	}
}
