/*
 * A skin browser that previews each skin by pushing its colours to SkinManager and to extra
 * materials as the player steps through skinData. _currentPos indexes skinItems, _currentSkin is
 * the previewed item's ID and _equipedSkin is the chosen one. UpdateColors refreshes the text and
 * decides whether Buy or Select is shown. Back restores the equipped skin and writes it to
 * saveData. Buying goes through BuyScript, whose callback pays, unlocks, equips and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkinShopManager : MonoBehaviour {

	public SkinData skinData;

	public Button btBuy;
	public Button btSelect;
	public BuyScript buyScript;
	public TextMeshProUGUI txtName;
	public TextMeshProUGUI txtPrice;
	public TextMeshProUGUI txtSelected;

	public Material[] materials;

	private int _currentSkin;
	private int _equipedSkin;
	private int _currentPos;

	void OnEnable () {
		// Both IDs start at the saved equipped skin, and _currentPos is found by matching that ID.
		_currentSkin = _equipedSkin = SaveManager.Instance.saveData.equipedSkin;

		for (int i = 0; i < skinData.skinItems.Length; i++) {
			if (skinData.skinItems [i].ID == _equipedSkin)
			{
				_currentPos = i;
				break;
			}

			// For collector owners, each entry the loop passes before reaching the equipped one
			// gets unlocked.
			if (SaveManager.Instance.saveData.collectorBought && SaveManager.Instance.saveData.skinIdUnlocked[i] == false) {
				SaveManager.Instance.saveData.skinIdUnlocked [i] = true;
			}
		}

		UpdateColors();
	}

	public void Next()
	{
		_currentPos++;

		// Next and Previous wrap around: stepping past the last item goes to 0, and stepping
		// before 0 goes to the last.
		if (_currentPos >= skinData.skinItems.Length) {
			_currentPos = 0;
		}

		UpdateColors();
	}

	public void Previous()
	{
		_currentPos--;

		if (_currentPos < 0) {
			_currentPos = skinData.skinItems.Length - 1;
		}

		UpdateColors();
	}

	public void Back()
	{
		_currentSkin = _equipedSkin;

		for (int i = 0; i < skinData.skinItems.Length; i++) {
			if (skinData.skinItems [i].ID == _equipedSkin)
			{
				_currentPos = i;
				break;
			}
		}

		UpdateColors();
		// Writes the equipped ID back to saveData, which drops any preview that wasn't selected.
		SaveManager.Instance.saveData.equipedSkin = _equipedSkin;
		SkinManager.Instance.SetColors (skinData.skinItems[_currentPos].colorA,
			skinData.skinItems[_currentPos].colorB);

		// The same colours go into each extra material's _ColorA and _ColorB properties.
		for (int i = 0; i < materials.Length; i++) {
			materials [i].SetColor ("_ColorA", skinData.skinItems[_currentPos].colorA);
			materials [i].SetColor ("_ColorB", skinData.skinItems[_currentPos].colorB);
		}
	}

	private void UpdateColors ()
	{
		_currentSkin = skinData.skinItems [_currentPos].ID;

		SkinManager.Instance.SetColors (skinData.skinItems[_currentPos].colorA,
			skinData.skinItems[_currentPos].colorB);

		for (int i = 0; i < materials.Length; i++) {
			materials [i].SetColor ("_ColorA", skinData.skinItems[_currentPos].colorA);
			materials [i].SetColor ("_ColorB", skinData.skinItems[_currentPos].colorB);
		}

		txtName.text = skinData.skinItems [_currentPos].name;
		txtPrice.text = skinData.skinItems [_currentPos].cost.ToString();

		// Neither button shows for the equipped skin or for a position past the unlocked array;
		// otherwise the unlocked flag chooses Select over Buy.
		if (_currentPos >= SaveManager.Instance.saveData.skinIdUnlocked.Length || _currentSkin == _equipedSkin) {
			btSelect.gameObject.SetActive (false);
			btBuy.gameObject.SetActive (false);
		}
		else if (SaveManager.Instance.saveData.skinIdUnlocked[_currentSkin]) {
			btSelect.gameObject.SetActive (true);
			btBuy.gameObject.SetActive (false);
		} else {
			btSelect.gameObject.SetActive (false);
			btBuy.gameObject.SetActive (true);
		}

		if (_currentSkin == _equipedSkin) {
			txtSelected.gameObject.SetActive (true);
		} else {
			txtSelected.gameObject.SetActive (false);
		}
	}

	public void PressSelectSkin()
	{
		// Selecting only changes the in-memory choice; it reaches saveData when Back runs.
		_equipedSkin = _currentSkin;
		txtSelected.gameObject.SetActive (true);
		btSelect.gameObject.SetActive (false);
		UpdateColors ();
	}

	public void PressBuySkin()
	{
		// BuyScript receives the name, balance and cost, and answers through BuyCallback.
		buyScript.InitBuy (skinData.skinItems [_currentPos].name,
			SaveManager.Instance.saveData.NumGems,
			skinData.skinItems [_currentPos].cost,
			BuyCallback);
	}

	public void BuyCallback(bool value)
	{
		// On false, nothing changes.
		if (!value) {
			return;
		}

		_equipedSkin = _currentSkin;
		// Unlocks the skin by item ID, deducts the cost, equips it and saves to the cloud, then
		// refreshes the money text and the buttons.
		SaveManager.Instance.saveData.skinIdUnlocked [skinData.skinItems[_currentPos].ID] = true;
		SaveManager.Instance.saveData.NumGems -= skinData.skinItems [_currentPos].cost;
		SaveManager.Instance.saveData.equipedSkin = _equipedSkin;

		SaveManager.Instance.SaveCloud (false);

		buyScript.UpdateMoneyText ();
		UpdateColors ();
	}
}
