/*
 * Builds an in-game editor for the save object held by SaveManager, but only when isDebugBuild is
 * set. On Start it reflects over the save object's public fields and spawns one prefab row for
 * each int, float, bool or string field. Each row is recorded with its FieldInfo in group. Open
 * refreshes the rows from the live save object. The two force-save methods first copy row values
 * back into that object, then ask SaveManager to persist it locally or to the cloud.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class SaveDebugger : MonoBehaviour {
	public GameObject intPrefab;
	public GameObject floatPrefab;
	public GameObject boolPrefab;
	public GameObject stringPrefab;
	public RectTransform content;
	public GameObject contentPanel;

	public List<SaveDebuggerGroup> group;

	public SaveData saveData;

	public bool isDebugBuild;

	private bool _init;

	/// <summary>
	/// The return skips Init, because Destroy only takes effect at the end of the frame and the
	/// object would otherwise still build its rows.
	/// </summary>
	void Start () {
		if (!isDebugBuild) {
			Destroy (gameObject);
			return;
		}
		// Survives scene loads, so Start, and with it Init, runs once for this object and group is
		// built only once.
		DontDestroyOnLoad(gameObject);
		group = new List<SaveDebuggerGroup> ();
		Init ();
	}
	void Init () {
		// Only a reference is kept here; ReloadValues and UpdateValues fetch
		// SaveManager.Instance.saveData again, so they act on whatever save object is current at
		// that moment.
		saveData = SaveManager.Instance.saveData;

		System.Type type = saveData.GetType ();
		FieldInfo[] filedInfoArray = type.GetFields ();

		// offset is the vertical shift applied to the next row from its spawn position; each added
		// row moves it down 140 units.
		float offset = 0;
		foreach (var field in filedInfoArray) {
			GameObject instance = null;
			SaveDebuggerVariable sdv = null;
			SaveDebuggerGroup sdg = null;

			// Matching is on the full type name; fields of any other type get no row and never
			// enter group.
			switch (field.FieldType.ToString()) {
			case "System.Int32" :
				instance = Instantiate (intPrefab, content.transform);
				instance.transform.localPosition += new Vector3 (0, offset);
				offset -= 140;
				sdv = instance.GetComponent<SaveDebuggerVariable> ();
				sdv.SetIntValue ((int)field.GetValue (saveData));
				sdv.SetLabel (field.Name);
				sdg = new SaveDebuggerGroup ();
				sdg.variableType = field.FieldType.ToString();
				sdg.variableInput = sdv;
				sdg.field = field;
				group.Add (sdg);
				break;
			case "System.Single" :
				instance = Instantiate (floatPrefab, content.transform);
				instance.transform.localPosition += new Vector3 (0, offset);
				offset -= 140;
				sdv = instance.GetComponent<SaveDebuggerVariable> ();
				sdv.SetFloatValue ((float)field.GetValue (saveData));
				sdv.SetLabel (field.Name);
				sdg = new SaveDebuggerGroup ();
				sdg.variableType = field.FieldType.ToString();
				sdg.variableInput = sdv;
				sdg.field = field;
				group.Add (sdg);
				break;
			case "System.Boolean" :
				instance = Instantiate (boolPrefab, content.transform);
				instance.transform.localPosition += new Vector3 (0, offset);
				offset -= 140;
				sdv = instance.GetComponent<SaveDebuggerVariable> ();
				sdv.SetBoolValue ((bool)field.GetValue (saveData));
				sdv.SetLabel (field.Name);
				sdg = new SaveDebuggerGroup ();
				sdg.variableType = field.FieldType.ToString();
				sdg.variableInput = sdv;
				sdg.field = field;
				group.Add (sdg);
				break;
			case "System.String" :
				instance = Instantiate (stringPrefab, content.transform);
				instance.transform.localPosition += new Vector3 (0, offset);
				offset -= 140;
				sdv = instance.GetComponent<SaveDebuggerVariable> ();
				sdv.SetStringValue ((string)field.GetValue (saveData));
				sdv.SetLabel (field.Name);
				sdg = new SaveDebuggerGroup ();
				sdg.variableType = field.FieldType.ToString();
				sdg.variableInput = sdv;
				sdg.field = field;
				group.Add (sdg);
				break;
			default:
				break;
			}
		}
		// Sizes the scroll content to the total row height; for example, three rows leave offset
		// at -420, giving a height of 420.
		content.sizeDelta = new Vector2 (0, -offset);
		// Open reloads rows only once this is set.
		_init = true;
	}
	/// <summary>
	/// Overwrites every row with the live value of its field, discarding unsaved edits; the type
	/// string stored in Init picks the matching setter.
	/// </summary>
	void ReloadValues () {
		SaveData saveData = SaveManager.Instance.saveData;
		Debug.Log ("RELOAD");

		for (int i = 0; i < group.Count; i++) {
			switch (group[i].variableType) {
			case "System.Int32" :
				group [i].variableInput.SetIntValue ((int)group[i].field.GetValue (saveData));
				break;
			case "System.Single" :
				group [i].variableInput.SetFloatValue ((float)group[i].field.GetValue (saveData));
				break;
			case "System.Boolean" :
				group [i].variableInput.SetBoolValue ((bool)group[i].field.GetValue (saveData));
				break;
			case "System.String" :
				group [i].variableInput.SetStringValue ((string)group[i].field.GetValue (saveData));
				break;
			default:
				break;
			}
		}
	}
	/// <summary>
	/// Writes the row values into the live save object; the typed getters parse text, so a cleared or
	/// non-numeric number field writes 0.
	/// </summary>
	void UpdateValues () {
		SaveData saveData = SaveManager.Instance.saveData;

		for (int i = 0; i < group.Count; i++) {
			switch (group[i].variableType) {
			case "System.Int32" :
				group [i].field.SetValue (saveData, group[i].variableInput.GetIntValue ());
				break;
			case "System.Single" :
				group [i].field.SetValue (saveData, group[i].variableInput.GetFloatValue ());
				break;
			case "System.Boolean" :
				group [i].field.SetValue (saveData, group[i].variableInput.GetBoolValue ());
				break;
			case "System.String" :
				group [i].field.SetValue (saveData, group[i].variableInput.GetStringValue ());
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Row values are copied into the save object first, so SaveLocal serialises the edits rather
	/// than the old values.
	/// </summary>
	public void FoceSaveLocal () {
		UpdateValues ();
		SaveManager.Instance.SaveLocal ();
	}
	/// <summary>
	/// Passing true makes SaveCloud commit the edited data even when the cloud copy reports more
	/// play time.
	/// </summary>
	public void FoceSaveOnline () {
		UpdateValues ();
		SaveManager.Instance.SaveCloud (true);
	}

	/// <summary>
	/// Before Init has run there are no rows, so nothing is reloaded.
	/// </summary>
	public void Open () {
		contentPanel.SetActive (true);
		if (_init) {
			ReloadValues ();
		}
	}
	public void Close () {
		contentPanel.SetActive (false);
	}
}
