/*
 * Row for a string field, passing text to and from the input field unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDebuggerString : SaveDebuggerVariable {
	public InputField input;
	public override void SetStringValue (string value) {
		input.text = value;
	}
	public override string GetStringValue () {
		return input.text;
	}
}
