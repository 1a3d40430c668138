/*
 * While enabled, repeatedly pulses the object: after waiting timeBetweenScales it scales to
 * scaleTo and, on completion, tweens back to unit scale; disabling cancels the tweens and restores
 * unit scale.
 */
using UnityEngine;

public class ScaleLoopAnimation : MonoBehaviour
{
	public float scaleTo = 1.1f;
	public float timeToScale = 0.2f;
	public float timeBetweenScales = 2f;
	public LeanTweenType scaleEase = LeanTweenType.easeSpring;

	private void OnEnable()
	{
		StartAnimation();
	}
	private void OnDisable()
	{
		StopAnimation();
	}

	void StartAnimation()
	{
		Vector3 scaleInit = new Vector3(1f,1f,1f);
		LeanTween.scale(gameObject, new Vector3(scaleTo, scaleTo, scaleTo), timeToScale).setDelay(timeBetweenScales).setEase(scaleEase).setLoopDelayed().setOnComplete(() => {
			LeanTween.scale(gameObject, scaleInit, timeToScale);
		});
	}

	void StopAnimation()
	{
		LeanTween.cancel(gameObject);
		transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
