/*
 * Base row for the save debugger: it sets the label and defines typed setters and getters that
 * each subclass overrides for its own type. Setters that are not overridden do nothing, and
 * getters return defaults of 0, empty text or true.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDebuggerVariable : MonoBehaviour {
	public Text label;

	public virtual void SetIntValue (int value) {}
	public virtual void SetFloatValue (float value) {}
	public virtual void SetBoolValue (bool value) {
		
	}
	public virtual void SetStringValue (string value) {}

	public void SetLabel (string newLabel) {
		label.text = newLabel;
	}

	public virtual int GetIntValue () {
		return 0;
	}
	public virtual float GetFloatValue () {
		return 0.0f;
	}
	public virtual bool GetBoolValue () {
		return true;
	}
	public virtual string GetStringValue () {
		return string.Empty;
	}
}
