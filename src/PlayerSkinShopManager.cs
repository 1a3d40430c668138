/*
 * Runs a paged skin shop that shows three skins per page in the pnlSkins panels, where the player
 * equips unlocked skins or buys locked ones with gems. OnEnable first resizes the saved unlock
 * array to match the skin catalog, finds the page of the equipped skin, sets the page buttons and
 * calls UpdateSkins, which rebinds each panel. Selecting a skin saves locally at once. Buying goes
 * through buyScript, whose callback deducts gems, marks the unlock, equips the skin and saves to
 * the cloud. _currentPos carries the chosen index from PressBuySkin to BuyCallback.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerSkinShopManager : MonoBehaviour
{
    public BuyScript buyScript;

    /// <summary>
    /// UpdateSkins indexes panels 0 to 2, so at least three entries are needed.
    /// </summary>
    public Transform[] pnlSkins;

    public GameObject btNext;
    public GameObject btPrev;

    /// <summary>
    /// _currentSkin and _equipedSkin hold skin IDs, _currentPos is an index into playerSkinItems,
    /// and _currentPage is a zero-based page of three.
    /// </summary>
    private int _currentSkin;
    private int _equipedSkin;
    private int _currentPos;
    private int _currentPage;
    public PlayerSkinData playerSkinData;

    private void OnEnable()
    {
        _currentSkin = _equipedSkin = Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin;

        // Existing flags are copied over. New slots start unlocked only for collectorBought. For
        // example, 5 saved flags and 7 skins give copies for 0 to 4, and slots 5 and 6 follow
        // collectorBought.
        if (Singleton<SaveManager>.Instance.saveData.playerSkinIdUnlocked.Length != playerSkinData.playerSkinItems.Length)
        {
            bool[] newArray = new bool[playerSkinData.playerSkinItems.Length];

            for (int i = 0; i < newArray.Length; i++)
            {
                if (i < Singleton<SaveManager>.Instance.saveData.playerSkinIdUnlocked.Length)
                {
                    newArray[i] = Singleton<SaveManager>.Instance.saveData.playerSkinIdUnlocked[i];
                }
                else
                {
                    if (Singleton<SaveManager>.Instance.saveData.collectorBought)
                    {
                        newArray[i] = true;
                    }
                    else
                    {
                        newArray[i] = false;
                    }
                }
            }

            Singleton<SaveManager>.Instance.saveData.playerSkinIdUnlocked = newArray;
        }

        // Finds the index of the equipped ID. Slots before the match are also unlocked for
        // collectorBought owners. If no ID matches, _currentPos keeps its previous value.
        for (int i = 0; i < playerSkinData.playerSkinItems.Length; i++)
        {
            if (playerSkinData.playerSkinItems[i].ID == _equipedSkin)
            {
                _currentPos = i;
                break;
            }
            else
            {
                if (Singleton<SaveManager>.Instance.saveData.collectorBought && !Singleton<SaveManager>.Instance.saveData.playerSkinIdUnlocked[i])
                {
                    Singleton<SaveManager>.Instance.saveData.playerSkinIdUnlocked[i] = true;
                }
            }
        }

        // Integer division already floors, so position 4 gives page 1.
        _currentPage = Mathf.FloorToInt(_currentPos / 3);

        // Index of the last page: 7 skins gives ceil(7/3) - 1 = 2.
        int totalSkins = Mathf.CeilToInt(playerSkinData.playerSkinItems.Length / 3f) - 1;

        if (_currentPage == totalSkins)
        {
            btNext.SetActive(false);
        }
        else
        {
            btNext.SetActive(true);
        }

        if (_currentPage == 0)
        {
            btPrev.SetActive(false);
        }
        else
        {
            btPrev.SetActive(true);
        }

        UpdateSkins();
    }

    /// <summary>
    /// Restores the equipped skin without changing the current page.
    /// </summary>
    public void Back()
    {
        _currentSkin = _equipedSkin;

        for (int i = 0; i < playerSkinData.playerSkinItems.Length; i++)
        {
            if (playerSkinData.playerSkinItems[i].ID == _equipedSkin)
            {
                _currentPos = i;
                break;
            }
        }

        UpdateSkins();

        Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin = _equipedSkin;
    }

    private void UpdateSkins()
    {
        // Page 1 covers indices 3 to 5. Slots past the end of the catalog are hidden.
        int actualIndex = _currentPage * 3;
        int maxIndex = actualIndex + 3;

        int panelIndex = 0;

        for (int i = actualIndex; i < maxIndex; i++)
        {
            if (i < playerSkinData.playerSkinItems.Length)
            {
                pnlSkins[panelIndex].gameObject.SetActive(true);

                PanelPlayerSkin panel = pnlSkins[panelIndex].GetComponent<PanelPlayerSkin>();

                panel.txtName.text = playerSkinData.playerSkinItems[i].name;
                panel.imgPlayerWhite.overrideSprite = playerSkinData.playerSkinItems[i].spriteShopWhite;
                panel.imgPlayerBlack.overrideSprite = playerSkinData.playerSkinItems[i].spriteShopBlack;

                if (Singleton<SaveManager>.Instance.saveData.playerSkinIdUnlocked[i])
                {
                    panel.btSelect.gameObject.SetActive(true);
                    // Listeners are cleared because panels are reused across pages. temp gives
                    // each lambda its own copy instead of the shared loop variable.
                    panel.btSelect.onClick.RemoveAllListeners();
                    int temp = i;
                    panel.btSelect.onClick.AddListener(() =>
                    {
                        PressSelectSkin(temp);
                    });

                    panel.btBuy.gameObject.SetActive(false);
                }
                else
                {
                    panel.btSelect.gameObject.SetActive(false);
                    panel.btBuy.gameObject.SetActive(true);

                    panel.txtPrice.text = playerSkinData.playerSkinItems[i].cost.ToString();
                    panel.btBuy.onClick.RemoveAllListeners();
                    int temp = i;
                    panel.btBuy.onClick.AddListener(() =>
                    {
                        PressBuySkin(temp);
                    });
                }

                // The equipped skin shows a fully opaque frame and the selected label, and its
                // select button is hidden. Other skins get frame alpha 0.1.
                if (playerSkinData.playerSkinItems[i].ID == _equipedSkin)
                {
                    panel.imgFrame.color = new Color(panel.imgFrame.color.r, panel.imgFrame.color.g, panel.imgFrame.color.b, 1);
                    panel.txtSelected.gameObject.SetActive(true);
                    panel.btSelect.gameObject.SetActive(false);

                    _currentPos = i;
                }
                else
                {
                    panel.imgFrame.color = new Color(panel.imgFrame.color.r, panel.imgFrame.color.g, panel.imgFrame.color.b, 0.1f);
                    panel.txtSelected.gameObject.SetActive(false);
                }

            }
            else
            {
                pnlSkins[panelIndex].gameObject.SetActive(false);
            }

            panelIndex++;
        }
    }

    public void NextPage()
    {
        _currentPage++;

        int totalSkins = Mathf.CeilToInt(playerSkinData.playerSkinItems.Length / 3f) - 1;

        // Going past the last page wraps to page 0. Next is hidden on the last page, and Prev is
        // always shown after moving forward.
        if (_currentPage > totalSkins)
        {
            _currentPage = 0;
        }

        if (_currentPage == totalSkins)
        {
            btNext.SetActive(false);
        }
        else
        {
            btNext.SetActive(true);
        }

        btPrev.SetActive(true);

        UpdateSkins();
    }

    public void PreviousPage()
    {
        _currentPage--;

        // Here totalSkins is the page count, so a wrap below 0 lands on the last page at count -
        // 1.
        int totalSkins = Mathf.CeilToInt(playerSkinData.playerSkinItems.Length / 3f);

        if (_currentPage < 0)
        {
            _currentPage = totalSkins - 1;
        }

        if (_currentPage == 0)
        {
            btPrev.SetActive(false);
        }
        else
        {
            btPrev.SetActive(true);
        }

        btNext.SetActive(true);

        UpdateSkins();
    }

    public void PressSelectSkin(int pos)
    {
        Debug.Log("pos " + pos);
        _currentPos = pos;
        _currentSkin = playerSkinData.playerSkinItems[_currentPos].ID;
        _equipedSkin = _currentSkin;
        Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin = _equipedSkin;
        // Equipping is written to local save immediately.
        Singleton<SaveManager>.Instance.SaveLocal();

        UpdateSkins();
    }

    public void PressBuySkin(int pos)
    {
        _currentPos = pos;
        // InitBuy receives the name, current gems, cost and BuyCallback, which later receives the
        // purchase result.
        buyScript.InitBuy(playerSkinData.playerSkinItems[pos].name, Singleton<SaveManager>.Instance.saveData.NumGems, playerSkinData.playerSkinItems[pos].cost, BuyCallback);
    }

    public void BuyCallback(bool value)
    {
        // A false result leaves the save and the UI unchanged.
        if (!value)
        {
            return;
        }

        Debug.Log("buy " + _currentPos);
        _currentSkin = playerSkinData.playerSkinItems[_currentPos].ID;
        _equipedSkin = _currentSkin;
        // Sets the unlock flag at the skin's ID, deducts its cost from NumGems and equips it
        // before the cloud save.
        Singleton<SaveManager>.Instance.saveData.playerSkinIdUnlocked[playerSkinData.playerSkinItems[_currentPos].ID] = true;
        Singleton<SaveManager>.Instance.saveData.NumGems -= playerSkinData.playerSkinItems[_currentPos].cost;
        Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin = _equipedSkin;

        Singleton<SaveManager>.Instance.SaveCloud(false);
        buyScript.UpdateMoneyText();

        UpdateSkins();
    }
}
