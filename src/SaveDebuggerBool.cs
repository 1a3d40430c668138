/*
 * Row for a bool field, stored directly as the toggle's on state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDebuggerBool : SaveDebuggerVariable {
	public Toggle toggle;
	public override void SetBoolValue (bool value) {
		toggle.isOn = value;
	}
	public override bool GetBoolValue () {
		return toggle.isOn;
	}
}
