/*
 * Drives the world selection screen: shows per-world completion and star totals, routes each world
 * button through the zoom animation to its scene, and manages the locked or unlocked third world.
 * Start reconciles the saved World3Bought flag with the store receipt and the collector purchase,
 * then refreshes the interface. UpdateInterface rewires the third world button to enter the world
 * or open the buy panel, and the buy and selection panels swap through PanelInOutAnimation
 * transitions. A completed purchase, reported to the handler registered in Awake, sets the flag,
 * shows the selection panel and saves to the cloud.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using TMPro;

public class WorldSelection : MonoBehaviour {

	public TextMeshProUGUI detailsWorld1;
	public TextMeshProUGUI detailsWorld2;
	public TextMeshProUGUI detailsWorld3;
	public PanelInOutAnimation pnlBuyWorld;
	public PanelInOutAnimation pnlWorldSelection;
	public EnterWorldAnimation worldAnim;
	public ClickAnimation btWorld3;

	public Sprite world3Locked;
	public Sprite world3Unlocked;
	public GameObject[] world3ElementsLocked;
	public GameObject[] world3ElementsUnlocked;
	public TextMeshProUGUI[] txtPriceWorld3;
	public GameObject btCollector;
	public TextMeshProUGUI txtCollectorInfo;

	private void Awake()
	{
		// The handler runs when the third world product is purchased; it is added once per
		// instance.
		IAPManager.Instance.AddOnPurchaseFunction (IAPProducts.PRODUCT_WORLD3, OnWorld3Bought);
	}
	// Use this for initialization
	void Start ()
	{
		// Every price label shows the store's price string for the third world.
		for (int i = 0; i < txtPriceWorld3.Length; i++) {
			txtPriceWorld3[i].text = IAPManager.Instance.GetProductPrice (IAPProducts.PRODUCT_WORLD3);
		}

		// Three cases: a receipt without the saved flag sets it; a saved flag with no receipt and
		// no collector package clears it; the collector package without the flag sets it, so
		// owning that package counts as owning the world. UpdateInterface runs only when the flag
		// changes.
		if (IAPManager.Instance.ProductHasReceipt (IAPProducts.PRODUCT_WORLD3)  &&  !Singleton<SaveManager>.Instance.saveData.World3Bought) {
			Singleton<SaveManager>.Instance.saveData.World3Bought = true;
			UpdateInterface ();
		}else if(!IAPManager.Instance.ProductHasReceipt (IAPProducts.PRODUCT_WORLD3)  &&  Singleton<SaveManager>.Instance.saveData.World3Bought  &&  !Singleton<SaveManager>.Instance.saveData.collectorBought) {
			Singleton<SaveManager>.Instance.saveData.World3Bought = false;
			UpdateInterface ();
		} else if (!Singleton<SaveManager>.Instance.saveData.World3Bought && Singleton<SaveManager>.Instance.saveData.collectorBought) {
			Singleton<SaveManager>.Instance.saveData.World3Bought = true;
			UpdateInterface ();
		}

		UpdateWorldDetailsText ();

		// Coming from the main menu the panel grows from zero; from any other previous state it
		// shrinks in from an enlarged scale.
		if (pnlWorldSelection != null) {
			if (Singleton<GameManager>.Instance.GetPreviousState () == State.MainMenu) {
				pnlWorldSelection.OpenFromSmallAnimation ();
			} else
				pnlWorldSelection.OpenFromBigAnimation ();
		}
	}
	/// <summary>
	/// OnEnable runs before Start, so the interface is first drawn from the saved flag before
	/// reconciliation.
	/// </summary>
	void OnEnable()
	{
		UpdateInterface ();
	}

	public void UpdateInterface()
	{
		if (Singleton<SaveManager>.Instance.saveData.World3Bought) {
			// Listeners are cleared first so repeated calls leave one runtime listener instead of
			// stacking them.
			btWorld3.onClick.RemoveAllListeners ();

			btWorld3.onClick.AddListener (GoToWorld03);
			btWorld3.GetComponent<Image> ().sprite = world3Unlocked;

			for (int i = 0; i < world3ElementsLocked.Length; i++)
				world3ElementsLocked [i].SetActive (false);

			for (int i = 0; i < world3ElementsUnlocked.Length; i++)
				world3ElementsUnlocked [i].SetActive (true);
			// The collector offer is hidden once the world is owned.
			btCollector.SetActive (false);
		} else {
			btWorld3.onClick.RemoveAllListeners ();

			btWorld3.onClick.AddListener (OpenBuyWorld);
			btWorld3.GetComponent<Image> ().sprite = world3Locked;

			for (int i = 0; i < world3ElementsLocked.Length; i++)
				world3ElementsLocked [i].SetActive (true);

			for (int i = 0; i < world3ElementsUnlocked.Length; i++)
				world3ElementsUnlocked [i].SetActive (false);
			btCollector.SetActive (true);
			// The localized label is followed directly by the collector package price, with no
			// separator added here.
			txtCollectorInfo.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue ("new_world_collector") + IAPManager.Instance.GetProductPrice (IAPProducts.PRODUCT_COLLECTOR_PACKAGE);
		}
	}
	/// <summary>
	/// Groups levels by levelWorld 1 to 3, ignoring other values: a level with Percentaje at least
	/// 1 counts as completed, and MaxStars is summed. E.g. four finished world 1 levels with 2
	/// stars each give 4/6&lt;sprite=0&gt;8/12&lt;sprite=2&gt;; the 6 and 12 are fixed text.
	/// </summary>
	private void UpdateWorldDetailsText()
	{
		int world1Stars = 0;
		int world2Stars = 0;
		int world3Stars = 0;
		int world1StarsMax = 0;
		int world2StarsMax = 0;
		int world3StarsMax = 0;

		LevelObject[] levelObjects = Singleton<GameManager>.Instance.levelObjects;
		for (int i = 0; i < levelObjects.Length; i++) {
			switch (levelObjects [i].levelWorld) {
			case 1:
				if (levelObjects [i].Percentaje >= 1f)
					world1Stars++;
				world1StarsMax += levelObjects [i].MaxStars;
				break;
			case 2:
				if (levelObjects [i].Percentaje >= 1f)
					world2Stars++;
				world2StarsMax += levelObjects [i].MaxStars;
				break;
			case 3:
				if (levelObjects [i].Percentaje >= 1f)
					world3Stars++;
				world3StarsMax += levelObjects [i].MaxStars;
				break;
			}
		}

		detailsWorld1.text = world1Stars + "/6" + "<sprite=0>" + world1StarsMax + "/12" + "<sprite=2>";
		detailsWorld2.text = world2Stars + "/6" + "<sprite=0>" + world2StarsMax + "/12" + "<sprite=2>";
		detailsWorld3.text = world3Stars + "/6" + "<sprite=0>" + world3StarsMax + "/12" + "<sprite=2>";
	}
	/// <summary>
	/// Closes the selection panel to nothing, then loads the main menu; without the panel nothing
	/// happens.
	/// </summary>
	public void OpenBack()
	{
		if (pnlWorldSelection != null)
			pnlWorldSelection.CloseToSmallAnimation (EndOpenBack);
	}

	public void EndOpenBack()
	{
		Singleton<MitedexSceneManager>.Instance.OpenScene (SceneType.MainMenu);
	}

	/// <summary>
	/// Each world button plays the zoom toward that world and opens its scene only when the
	/// animation completes.
	/// </summary>
	public void GoToWorld01()
	{
		worldAnim.GoToWorld1 (EndGoToWorld01);
	}
	public void EndGoToWorld01()
	{
		Singleton<MitedexSceneManager>.Instance.OpenScene (SceneType.World1);
	}
	public void GoToWorld02()
	{
		worldAnim.GoToWorld2 (EndGoToWorld02);
	}
	public void EndGoToWorld02()
	{
		Singleton<MitedexSceneManager>.Instance.OpenScene (SceneType.World2);
	}
	public void GoToWorld03()
	{
		worldAnim.GoToWorld3 (EndGoToWorld03);
	}
	public void EndGoToWorld03()
	{
		Singleton<MitedexSceneManager>.Instance.OpenScene (SceneType.World3);
	}		
	public void OpenShopMenu()
	{
		// The Shop state is set before the main menu scene is loaded.
		Singleton<GameManager>.Instance.SetState(State.Shop);
		Singleton<MitedexSceneManager>.Instance.OpenScene (SceneType.MainMenu);
	}		

	/// <summary>
	/// The buy panel grows in from big while the selection panel shrinks away and is deactivated
	/// when its close finishes.
	/// </summary>
	public void OpenBuyWorld()
	{
		pnlBuyWorld.gameObject.SetActive (true);
		pnlBuyWorld.OpenFromBigAnimation ();
		if (pnlWorldSelection != null)
			pnlWorldSelection.CloseToSmallAnimation (EndOpenBuyWorld);
	}
	public void EndOpenBuyWorld()
	{
		pnlWorldSelection.gameObject.SetActive (false);
	}
	public void CloseBuyWorld()
	{
		// Reactivates and redraws the selection panel, reflecting any flag change, then swaps the
		// panels back; the buy panel is deactivated after its close tween.
		pnlWorldSelection.gameObject.SetActive (true);
		UpdateInterface ();
		pnlBuyWorld.CloseToBigAnimation (EndCloseBuyWorld);
		pnlWorldSelection.OpenFromSmallAnimation ();
	}
	public void EndCloseBuyWorld()
	{
		pnlBuyWorld.gameObject.SetActive (false);
	}

	public void BuyWorld3()
	{
		IAPManager.Instance.BuyProduct (IAPProducts.PRODUCT_WORLD3);
	}
	/// <summary>
	/// Purchase handler: unlike CloseBuyWorld it skips transitions, forcing the selection panel
	/// visible at alpha 1 and hiding the buy panel at once, then saves.
	/// </summary>
	public void OnWorld3Bought()
	{
        Singleton<SaveManager>.Instance.saveData.World3Bought = true;
		pnlWorldSelection.gameObject.SetActive (true);
		pnlWorldSelection.gameObject.GetComponent<CanvasGroup> ().alpha = 1f;
		UpdateInterface ();
		pnlBuyWorld.gameObject.SetActive (false);
		Singleton<SaveManager>.Instance.SaveCloud(false);
	}
}
