/*
 * Runs the in-app purchase screen for no-ads, the shards pack, the explorer package and the
 * collector package. Awake registers a callback per product with IAPManager. The Buy methods only
 * start a purchase; the callbacks set save flags, save to the cloud and refresh through
 * UpdateInterface. UpdateInterface fills in prices, marks owned products as acquired and sets
 * missing flags from store receipts. The packages nest: explorer also gives no-ads, and collector
 * also gives explorer, no-ads, world 3 and all skins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using TMPro;

public class ShopManager : MonoBehaviour
{
    public TextMeshProUGUI noAdsText;
    public Transform shardsText;
    public Transform shardsImg;
    public GameObject noAdsShards;
    public int shardsToAdd = 15000;
    public Button noAdsButton;
    public Button explorerButton;
    public Button collectorButton;
    public Animator giftAnim;
    public TextMeshProUGUI giftAnimShards;
    public TextMeshProUGUI giftAnimShardsToAdd;

    public GameObject noAdsPrice;

    public TextMeshProUGUI priceShards;
    public TextMeshProUGUI priceNoAds;
    public TextMeshProUGUI priceNoAdsButton;
    public TextMeshProUGUI priceExplorerPackage;
    public TextMeshProUGUI priceCollectorPackage;
    public TextMeshProUGUI priceExplorerButton;
    public TextMeshProUGUI priceCollectorButton;

    public GameObject restoreButton;

    public GameObject noAdsPanel;
    public GameObject explorerPackagePanel;
    public GameObject collectorPackagePanel;

    public GameObject imgPriceNoAds;
    public GameObject imgPriceExplorer;
    public GameObject imgPriceCollector;
    public GameObject acquiredNoAds;
    public GameObject acquiredExplorer;
    public GameObject acquiredCollector;

    public Transform skinsButton;
    public Transform playerSkinsButton;

    public GameObject btBuyExplorerPnl;
    public GameObject btBuyCollectorPnl;

    public PanelDownAnimation pnlDownExplorer;
    public PanelDownAnimation pnlDownCollector;

    void OnEnable ()
    {
        UpdateInterface ();
        // When the menu was opened in State.Shop, the collector panel opens directly and the state
        // returns to MainMenu, so the next enable doesn't repeat it.
        if (GameManager.Instance.GetState () == State.Shop)
        {
            OpenInAppPanel (2);
            GameManager.Instance.SetState (State.MainMenu);
        }
    }

    void Awake ()
    {
        // Registered in Awake, so the callbacks are in place before OnEnable first refreshes the
        // interface.
        IAPManager.Instance.AddOnPurchaseFunction (IAPProducts.PRODUCT_NO_ADS, RemoveAds);
        IAPManager.Instance.AddOnPurchaseFunction (IAPProducts.PRODUCT_SHARDS_PACK, OnPackOfShardsBought);
        IAPManager.Instance.AddOnPurchaseFunction (IAPProducts.PRODUCT_EXPLORER_PACKAGE, OnExplorerPackageBought);
        IAPManager.Instance.AddOnPurchaseFunction (IAPProducts.PRODUCT_COLLECTOR_PACKAGE, OnCollectorPackageBought);
    }

    public void UpdateInterface ()
    {
        // Prices come from IAPManager by product id; the same id fills both the panel label and
        // the button label.
        priceShards.text = IAPManager.Instance.GetProductPrice ("shardspack");
        priceNoAds.text = IAPManager.Instance.GetProductPrice ("no_ads");
        priceNoAdsButton.text = IAPManager.Instance.GetProductPrice ("no_ads");
        priceExplorerPackage.text = IAPManager.Instance.GetProductPrice ("explorer_package");
        priceExplorerButton.text = IAPManager.Instance.GetProductPrice ("explorer_package");
        priceCollectorPackage.text = IAPManager.Instance.GetProductPrice ("collector_package");
        priceCollectorButton.text = IAPManager.Instance.GetProductPrice ("collector_package");

        // Each of the three blocks either shows its product as acquired or, when the store holds a
        // receipt but the flag is unset, sets the flags and calls itself again. The recursion ends
        // because the flag is now set, so the first branch runs.
        if (SaveManager.Instance.saveData.NoAdsBought)
        {
            // The panel is closed only if it is currently showing in the hierarchy.
            if (noAdsPanel.activeInHierarchy) noAdsPanel.SetActive (false);
            imgPriceNoAds.SetActive (false);
            priceNoAds.gameObject.SetActive (false);
            acquiredNoAds.SetActive (true);
            noAdsButton.interactable = false;
        }
        else if (IAPManager.Instance.ProductHasReceipt ("no_ads")) {
            SaveManager.Instance.saveData.NoAdsBought = true;
            UpdateInterface ();
        }

        if (SaveManager.Instance.saveData.explorerBought)
        {
            if (explorerPackagePanel.activeInHierarchy) explorerPackagePanel.SetActive (false);
            imgPriceExplorer.SetActive (false);
            priceExplorerPackage.gameObject.SetActive (false);
            acquiredExplorer.SetActive (true);
            btBuyExplorerPnl.SetActive (false);
        }
        else if (IAPManager.Instance.ProductHasReceipt ("explorer_package")) {
            // An explorer receipt also sets no-ads, matching what OnExplorerPackageBought grants.
            SaveManager.Instance.saveData.NoAdsBought = true;
            SaveManager.Instance.saveData.explorerBought = true;
            UpdateInterface ();
        }

        if (SaveManager.Instance.saveData.collectorBought)
        {
            if (collectorPackagePanel.activeInHierarchy) collectorPackagePanel.SetActive (false);
            imgPriceCollector.SetActive (false);
            priceCollectorPackage.gameObject.SetActive (false);
            acquiredCollector.SetActive (true);
            btBuyCollectorPnl.SetActive (false);
        }
        else if (IAPManager.Instance.ProductHasReceipt ("collector_package")) {
            // A collector receipt sets all three ownership flags before the recursive refresh.
            SaveManager.Instance.saveData.NoAdsBought = true;
            SaveManager.Instance.saveData.explorerBought = true;
            SaveManager.Instance.saveData.collectorBought = true;
            UpdateInterface ();
        }
    }

    #region Compras
    public void BuyNoAds()
    {
        // Only starts the purchase; the grant happens later in the callback registered in Awake.
        IAPManager.Instance.BuyProduct (IAPProducts.PRODUCT_NO_ADS);
    }

    public void RemoveAds ()
    {
        // The flag is set and saved before the refresh, so UpdateInterface reads the new value.
        // Every other purchase callback ends by calling this.
        SaveManager.Instance.saveData.NoAdsBought = true;
        SaveManager.Instance.SaveCloud (false);
        UpdateInterface ();
    }

    public void BuyPackOfShards ()
    {
        IAPManager.Instance.BuyProduct (IAPProducts.PRODUCT_SHARDS_PACK);
    }

    public void BuyExplorerPackage ()
    {
        IAPManager.Instance.BuyProduct (IAPProducts.PRODUCT_EXPLORER_PACKAGE);
    }

    public void BuyCollectorPackage ()
    {
        IAPManager.Instance.BuyProduct (IAPProducts.PRODUCT_COLLECTOR_PACKAGE);
    }

    public void RestorePurchases ()
    {
        IAPManager.Instance.RestorePurchases ();
    }

    public void OnExplorerPackageBought ()
    {
        // Saves once here, then again inside RemoveAds.
        SaveManager.Instance.saveData.explorerBought = true;
        SaveManager.Instance.SaveCloud (false);
        RemoveAds ();
    }

    public void OnCollectorPackageBought ()
    {
        SaveManager saveManager = SaveManager.Instance;
        saveManager.saveData.collectorBought = true;
        saveManager.saveData.explorerBought = true;
        // The collector package also grants the explorer package and world 3.
        saveManager.saveData.World3Bought = true;

        if (saveManager.saveData.collectorBought)
        {
            // Unlocks every entry of both the object-skin and player-skin arrays.
            for (int i = 0; i < saveManager.saveData.skinIdUnlocked.Length; i++) {
                saveManager.saveData.skinIdUnlocked [i] = true;
            }
            for (int i = 0; i < saveManager.saveData.playerSkinIdUnlocked.Length; i++) {
                saveManager.saveData.playerSkinIdUnlocked [i] = true;
            }
            // levelsBuyed becomes the level count minus 3; with 30 levels it is set to 27.
            saveManager.saveData.levelsBuyed = saveManager.saveData.levels.Length-3;
        }

        saveManager.SaveCloud (false);
        RemoveAds ();
    }

    public void OnPackOfShardsBought()
    {
        // Shows the old balance before adding, so the animation can count up from it.
        giftAnimShards.text = string.Empty + SaveManager.Instance.saveData.NumGems + "<sprite=1>";
        giftAnimShardsToAdd.text = "+" + shardsToAdd;

        SaveManager.Instance.saveData.NumGems += shardsToAdd;
        SaveManager.Instance.SaveCloud (false);

        // The shards pack also removes ads.
        RemoveAds();
        StartCoroutine(GemsAnimation());
        giftAnim.SetTrigger("tgGift");
    }
    #endregion

    #region Paquetes_InterfazUsuario
    /// <summary>
    /// product picks the panel: 0 is no-ads, 1 is explorer, 2 is collector; any other value does
    /// nothing.
    /// </summary>
    public void OpenInAppPanel (int product)
    {
        switch (product) {
            case 0:
                if (!noAdsPanel.activeInHierarchy) noAdsPanel.SetActive (true);
                break;

            case 1:
                if (!explorerPackagePanel.activeInHierarchy) explorerPackagePanel.SetActive (true);
                break;

            case 2:
                if (!collectorPackagePanel.activeInHierarchy) collectorPackagePanel.SetActive (true);
                break;
        }
    }

    public void CloseInAppPanel (int product) {
        switch (product) {
            case 0:
                if (noAdsPanel.activeInHierarchy) noAdsPanel.SetActive (false);
                break;

            case 1:
                // Explorer and collector close through their PanelDownAnimation, while no-ads is
                // simply deactivated.
                if (explorerPackagePanel.activeInHierarchy) pnlDownExplorer.CloseWindow();
                break;

            case 2:
                if (collectorPackagePanel.activeInHierarchy) pnlDownCollector.CloseWindow();
                break;
        }
    }

    public IEnumerator GemsAnimation()
    {
        float duration = 1f;
        float time = 0;

        // Waits one second of fixed steps first, while the gift animation plays.
        while (time < duration)
        {
            time += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        duration = 0.5f;
        time = 0f;

        // Counts from the balance minus shardsToAdd up to the current balance; with 20000 gems
        // after adding 15000, it runs from 5000 to 20000 over half a second.
        int gemsStart = SaveManager.Instance.saveData.NumGems - shardsToAdd;
        int gemsEnd = gemsStart + shardsToAdd;
        float num = gemsStart;

        while (time < duration)
        {
            num = Mathf.Lerp (gemsStart, gemsEnd, time / duration);
            int numInt = Mathf.RoundToInt (num);
            giftAnimShards.text = string.Empty + numInt + "<sprite=1>";
            time += Time.deltaTime;
            yield return null;
        }

        // Sets the exact final value, because the loop can stop short of it.
        giftAnimShards.text = string.Empty + gemsEnd + "<sprite=1>";
    }
    #endregion
}
