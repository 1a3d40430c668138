/*
 * Gives a button a press bounce: OnClick enlarges the scale by onClickScale, tweens it back to the
 * resting scale captured in Start, and invokes onClick only when that tween completes. OnEnable
 * and OnDisable restore the resting scale, and disabling also cancels any running tween.
 */
using UnityEngine;
using UnityEngine.Events;

public class ClickAnimation : MonoBehaviour
{
	public UnityEvent onClick;

	[Header("OnClick Animation")]
	public float onClickScale = 0.2f;
	public float onClickScaleTime = 0.08f;

	private Vector3 _scaleInit;
	private bool _init = false;

	void Start()
	{
		// A zero x or y scale, or an inactive object, falls back to unit scale as the resting
		// size.
		if (transform.localScale.x == 0f  ||  transform.localScale.y == 0f  ||  !this.gameObject.activeSelf)
			_scaleInit = Vector3.one;
		else
			_scaleInit = transform.localScale;
		transform.localScale = _scaleInit;

		_init = true;
	}
	void OnEnable()
	{
		if(_init)
			transform.localScale = _scaleInit;
	}
	void OnDisable()
	{
		LeanTween.cancel(gameObject);
		transform.localScale = _scaleInit;
	}

	public void OnClick()
	{
		// With the default 0.2 a resting scale of 1 jumps to 1.2 on x and y, with z held at 1,
		// then tweens back.
		transform.localScale = new Vector3 (transform.localScale.x + onClickScale, transform.localScale.y + onClickScale, 1f);

		// While the game is paused, the tween ignores time scale so it still finishes and fires
		// onClick.
		if (Time.timeScale == 0f) {
			LeanTween.scale (base.gameObject, _scaleInit, onClickScaleTime).setIgnoreTimeScale(true).setOnComplete (delegate() {
				if (onClick != null)
					onClick.Invoke();
				LeanTween.cancel (base.gameObject);
				transform.localScale = _scaleInit;
			});
		} else {
			LeanTween.scale (base.gameObject, _scaleInit, onClickScaleTime).setOnComplete (delegate() {
				if (onClick != null)
					onClick.Invoke();
				LeanTween.cancel (base.gameObject);
				transform.localScale = _scaleInit;
			});
		}
	}
}
