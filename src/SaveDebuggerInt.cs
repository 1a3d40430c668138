/*
 * Row for an int field edited as text; empty or invalid text reads back as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDebuggerInt : SaveDebuggerVariable {
	public InputField input;
	public override void SetIntValue (int value) {
		input.text = value.ToString ();
	}
	public override int GetIntValue () {
		int value;
		int.TryParse (input.text, out value);
		return value;
	}
}
