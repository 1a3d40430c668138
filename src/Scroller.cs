/*
 * Scrolls this object left while playerPlaying is true and snaps it back to its start once it has
 * moved one tile width. It belongs to the shared ScrollerSet only while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scroller : MonoBehaviour
{
	public ScrollerSet set;

	public float scrollSpeed;
	public float tileSize;

	private Vector3 startPosition;
	private float endPosition;

    public BoolVariable playerPlaying;

	void Awake()
	{
		startPosition = transform.localPosition;
		// For example, with start x 3 and tileSize 10, it wraps once x drops below -7.
		endPosition = startPosition.x - tileSize;
	}

	void OnEnable()
	{
		set.Add(this);
	}

	void OnDisable()
	{
		set.Remove(this);
	}

	// Update is called once per frame
	void Update ()
	{
        if (!playerPlaying.Value)
            return;

		transform.Translate(Vector3.left * scrollSpeed * Time.deltaTime);

		if(transform.localPosition.x < endPosition)
		{
			transform.localPosition = startPosition;
		}
	}

	public void Reset()
	{
		transform.localPosition = startPosition;
	}
}
