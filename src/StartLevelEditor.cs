/*
 * On scene start, puts the game managers straight into the playing state.
 */
using UnityEngine;

public class StartLevelEditor : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Singleton<GameManager>.Instance.InvokeOnGame();
		Singleton<GamePlayManager>.Instance.SetGamePlaying (true);
	}
}
