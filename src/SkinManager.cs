/*
 * A singleton that keeps the two active skin colours in statics and copies them into two shared
 * materials. When the save loads, OnLoad finds the equipped skin ID in skinData and applies its
 * colours. SetColors applies any pair in the same way and sets skinChanged. Start looks up the
 * ColorA, ColorB and ColorC layer indices.
 */
using UnityEngine;

public class SkinManager : Singleton<SkinManager> {

	public SkinData skinData;

	public static Color colorA = Color.white;
	public static Color colorB = Color.black;
	public static int layerColorA;
	public static int layerColorB;
	public static int layerColorC;

	public Material matColorA;
	public Material matColorB;

	public bool skinChanged = false;

	public override void Awake ()
	{
		base.Awake ();
		// Registered in Awake, so the equipped skin is applied when the save data arrives; if no
		// item matches, the default white and black stay.
		SaveManager.Instance.AddOnLoadListener (OnLoad);
	}

	private void OnLoad ()
	{
		int skin = SaveManager.Instance.saveData.equipedSkin;

		for (int i = 0; i < skinData.skinItems.Length; i++) {
			if (skinData.skinItems [i].ID == skin)
			{
				colorA = skinData.skinItems[i].colorA;
				colorB = skinData.skinItems[i].colorB;
				matColorA.color = colorA;
				matColorB.color = colorB;

				break;
			}
		}
	}

	// Use this for initialization
	void Start () {
		layerColorA = LayerMask.NameToLayer ("ColorA");
		layerColorB = LayerMask.NameToLayer ("ColorB");
		layerColorC = LayerMask.NameToLayer ("ColorC");
		matColorA.color = colorA;
		matColorB.color = colorB;
	}

	public Color GetColor (ColorType type) {
		// Any type other than A or B falls back to colorA.
		Color color = colorA;

		switch (type) {
		case ColorType.A:
			color = colorA;
			break;

		case ColorType.B:
			color = colorB;
			break;
		}

		return color;
	}

	public void SetColors (Color A, Color B)
	{
		colorA = A;
		colorB = B;

		matColorA.color = A;
		matColorB.color = B;

		// This class sets the flag but never clears it.
		skinChanged = true;
	}
}
