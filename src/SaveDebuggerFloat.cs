/*
 * Row for a float field edited as text; empty or unparsable text reads back as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDebuggerFloat : SaveDebuggerVariable {
	public InputField input;
	public override void SetFloatValue (float value) {
		input.text = value.ToString ();
	}
	public override float GetFloatValue () {
		float value;
		float.TryParse (input.text, out value);
		return value;
	}
}
