/*
 * Shows a smoothed frame time and frame rate in the top-left corner, and turns off vSync each time
 * it draws.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
	private float deltaTime = 0.0f;
	private int cont = 0;

	public void Start()
	{
	}

	void Update()
	{
		// This is a moving average with weight 0.1: at a steady 0.02 s per frame it settles near
		// 20 ms and 50 fps.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		cont++;
		if (cont > 20) {

			int w = Screen.width, h = Screen.height;

			GUIStyle style = new GUIStyle();

			Rect rect = new Rect(0, 0, w, h * 2 / 100);
			style.alignment = TextAnchor.UpperLeft;
			style.fontSize = h * 2 / 50;
			style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
			float msec = deltaTime * 1000.0f;
			float fps = 1.0f / deltaTime;
			string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
			QualitySettings.vSyncCount = 0;
			GUI.Label(rect, text, style);
			cont = 20;
		}
	}
}
