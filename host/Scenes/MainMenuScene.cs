// 01_MainMenu: MenuManager with every canvas and panel animation, options, credits and links, the shops, skin shops, gifts, the buy dialog, share, the studio's ad card and the save debugger.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class MainMenuScene
    {
        public static void Build(Assets a, bool debugBuild)
        {
            // MenuManager is created first because most buttons below bind its methods. Its canvas
            // and panel fields are filled at the end, once every canvas exists.
            MenuManager menu = Obj("MenuManager").Add<MenuManager>();

            // Reward gems counter, shown over the shops.
            GameObject cnvRewardGems = Canvas("CanvasRewardGems", null, false).gameObject;
            // The counter text sits directly on the inactive canvas and is handed to the buy
            // dialog as its gemsTextReward.
            TextMeshProUGUI rewardGems = cnvRewardGems.Add<TextMeshProUGUI>();

            // The buy dialog is built before the shops because ShopManager, both skin shops and
            // the free gems gift all take this BuyScript.
            BuyScript buyScript = BuyDialog(a, rewardGems);

            // Main screen.
            GameObject cnvMain = Canvas("CanvasMainMenu").gameObject;
            // Only the main menu canvas is created active; options, credits and every shop canvas
            // start inactive.
            PanelInOutAnimation pnlMain = Panel("PanelMainMenu", cnvMain);
            GameObject main = pnlMain.gameObject;
            Button("Play", main, menu.OpenSelectorScene);
            Button("Options", main, menu.OpenOptions);
            Button("Shop", main, menu.OpenShop);
            Button("Ranking", main, menu.ShowRanking);
            Button("Achievements", main, menu.ShowAchievements);
            // Share gets its click listener only after ShareButtonScript is added, because the
            // handler is a method of that component; NativeShare sits on the same object.
            Button share = Button("Share", main);
            share.gameObject.Add<NativeShare>();
            // ShareFrame starts inactive and is the object given to ShareButtonScript as
            // objectToShow.
            ShareButtonScript shareScript = share.gameObject.Add<ShareButtonScript>(s => s.objectToShow = Image("ShareFrame", main, a.Sprite("ShareFrame"), false).gameObject);
            share.onClick.AddListener(shareScript.ButtonShare);
            Button("ShareImage", main, shareScript.ButtonShareImage);
            Button gift = Button("Gift", main);
            // The gift animation object is a sibling of the Gift button under the main panel,
            // while the mask and timer text are children of the button.
            GameObject giftAnim = Obj("GiftAnimation", main);
            gift.gameObject.Add<Gift>(g =>
            {
                g.mask = Image("GiftMask", gift.gameObject, a.Sprite("Mask"));
                g.tempText = Text("GiftTime", gift.gameObject);
                g.giftAnim = giftAnim.Add<Animator>();
                g.shards = Text("GiftGems", giftAnim, "", false);
                g.shardsToAdd = Text("GiftGemsAdded", giftAnim);
                // The listener is added inside the init callback, where the new Gift component is
                // already in hand.
                gift.onClick.AddListener(g.ClickGift);
            });

            // Options and credits.
            GameObject cnvOptions = Canvas("CanvasOptions", null, false).gameObject;
            PanelInOutAnimation pnlOptions = Panel("PanelOptions", cnvOptions);
            GameObject options = pnlOptions.gameObject;
            // Each of the three toggles gets a reference to MenuManager and a tick image child as
            // its img, and its button is wired after the component is added.
            Button music = Button("Music", options);
            ButtonMusic buttonMusic = music.gameObject.Add<ButtonMusic>(b => { b.menuManager = menu; b.img = Image("MusicOn", music.gameObject, a.Sprite("Tick")); });
            music.onClick.AddListener(buttonMusic.OnClick);
            Button sound = Button("Sound", options);
            ButtonSound buttonSound = sound.gameObject.Add<ButtonSound>(b => { b.menuManager = menu; b.img = Image("SoundOn", sound.gameObject, a.Sprite("Tick")); });
            sound.onClick.AddListener(buttonSound.OnClick);
            Button graphics = Button("LowGraphics", options);
            ButtonGraphics buttonGraphics = graphics.gameObject.Add<ButtonGraphics>(b => { b.menuManager = menu; b.img = Image("LowGraphicsOn", graphics.gameObject, a.Sprite("Tick")); });
            graphics.onClick.AddListener(buttonGraphics.OnClick);
            Button("Tutorial", options, menu.OpenTutorial);
            Button("Credits", options, menu.OpenCredits);
            Button("Web", options, menu.WebOnClick);
            Button("Facebook", options, menu.FacebookOnClick);
            Button("Twitter", options, menu.TwitterOnClick);
            Button("Rate", options, menu.RateOnClick);
            Button("OptionsBack", options, menu.OpenBack);

            GameObject cnvCredits = Canvas("CanvasCredits", null, false).gameObject;
            PanelInOutAnimation pnlCredits = Panel("PanelCredits", cnvCredits);
            // The loop runs from 0 to 18 inclusive, giving 19 buttons, Song0 to Song18. Copying i
            // into song gives each lambda its own value; capturing the shared loop variable would
            // pass 19 to every button.
            for (int i = 0; i <= 18; i++)
            {
                int song = i;
                Button("Song" + i, pnlCredits.gameObject, () => menu.SongOnClick(song));
            }
            Button("CreditsBack", pnlCredits.gameObject, menu.OpenBack);

            // Shops.
            GameObject cnvShop = Canvas("CanvasShop", null, false).gameObject;
            PanelInOutAnimation pnlShop = Panel("PanelShop", cnvShop);
            // Shop builds the contents and wiring of the shop panel, including the free gems gift,
            // which takes buyScript.
            Shop(a, cnvShop, pnlShop.gameObject, menu, buyScript);

            GameObject cnvSkins = Canvas("CanvasShopSkins", null, false).gameObject;
            PanelInOutAnimation pnlSkins = Panel("PanelSkins", cnvSkins);
            GameObject skins = pnlSkins.gameObject;
            // SkinShopManager gets the Skins data, the shared BuyScript and a one-element
            // materials array holding only the terrain material.
            SkinShopManager skinShop = cnvSkins.Add<SkinShopManager>(s =>
            {
                s.skinData = a.Skins;
                s.buyScript = buyScript;
                s.materials = new[] { a.Terrain };
                s.txtName = Text("SkinName", skins);
                s.txtPrice = Text("SkinPrice", skins);
                s.txtSelected = Text("SkinSelected", skins, "Selected");
                s.btBuy = Button("BuySkin", skins);
                s.btSelect = Button("SelectSkin", skins);
            });
            // Buy and select are wired after Add returns, through the returned component's own
            // btBuy and btSelect.
            skinShop.btBuy.onClick.AddListener(skinShop.PressBuySkin);
            skinShop.btSelect.onClick.AddListener(skinShop.PressSelectSkin);
            Button("PreviousSkin", skins, skinShop.Previous);
            Button("NextSkin", skins, skinShop.Next);
            Button("SkinsBack", skins, skinShop.Back, menu.OpenBack);

            GameObject cnvPlayerSkins = Canvas("CanvasShopPlayerSkins", null, false).gameObject;
            PanelInOutAnimation pnlPlayerSkins = Panel("PanelPlayerSkins", cnvPlayerSkins);
            GameObject playerSkins = pnlPlayerSkins.gameObject;
            // Three panels serve the five player skins defined in Assets. Each panel holds a name,
            // two skin images, a frame, a selected label and two buttons, all suffixed 1 to 3.
            var panels = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject p = Obj("PlayerSkin" + (i + 1), playerSkins);
                // n holds the 1-based number used in every child name, as in PlayerSkinName1.
                int n = i + 1;
                p.Add<PanelPlayerSkin>(s =>
                {
                    s.txtName = Text("PlayerSkinName" + n, p);
                    s.imgPlayerWhite = Image("PlayerSkinWhite" + n, p);
                    s.imgPlayerBlack = Image("PlayerSkinBlack" + n, p);
                    s.imgFrame = Image("PlayerSkinFrame" + n, p, a.Sprite("Frame"));
                    s.txtSelected = Text("PlayerSkinSelected" + n, p, "Selected").gameObject;
                    s.btSelect = Button("SelectPlayerSkin" + n, p);
                    s.btBuy = Button("BuyPlayerSkin" + n, p);
                    // The price text is a child of the buy button, not of the panel.
                    s.txtPrice = Text("PlayerSkinPrice" + n, s.btBuy.gameObject);
                });
                panels[i] = p.transform;
            }
            PlayerSkinShopManager playerSkinShop = cnvPlayerSkins.Add<PlayerSkinShopManager>(s =>
            {
                s.buyScript = buyScript;
                s.pnlSkins = panels;
                s.playerSkinData = a.PlayerSkins;
            });
            // The page buttons are built after PlayerSkinShopManager exists because their handlers
            // are its methods, and they are then stored back into its btPrev and btNext.
            playerSkinShop.btPrev = Button("PreviousPage", playerSkins, playerSkinShop.PreviousPage).gameObject;
            playerSkinShop.btNext = Button("NextPage", playerSkins, playerSkinShop.NextPage).gameObject;
            Button("PlayerSkinsBack", playerSkins, playerSkinShop.Back, menu.OpenBack);

            // These assignments come last because the canvases and panels exist only once the
            // sections above have run.
            menu.cnvMainMenu = cnvMain;
            menu.cnvOptions = cnvOptions;
            menu.cnvCredits = cnvCredits;
            menu.cnvShop = cnvShop;
            menu.cnvShopSkins = cnvSkins;
            menu.cnvShopPlayerSkins = cnvPlayerSkins;
            menu.cnvRewardGems = cnvRewardGems;
            menu.pnlMenuAnim = pnlMain;
            menu.pnlOptionsAnim = pnlOptions;
            menu.pnlCreditsAnim = pnlCredits;
            menu.pnlShopAnim = pnlShop;
            menu.pnlSkinsAnim = pnlSkins;
            menu.pnlPlayerSkinsAnim = pnlPlayerSkins;

            // The studio's own ad card.
            GameObject cnvSelfAds = Canvas("CanvasSelfAds").gameObject;
            // The ad card shows through the Button's own Image, found with GetComponent because
            // Build.Button added it; both platform images use the same cached sprite.
            Button selfAd = Button("SelfAd", cnvSelfAds);
            SelfAds selfAds = selfAd.gameObject.Add<SelfAds>(s =>
            {
                s.gameName = "ColourSwitchRunner";
                s.orientation = Orientation.Portrait;
                s.androidImg = a.Sprite("SelfAdPlaceholder");
                s.iOSImg = a.Sprite("SelfAdPlaceholder");
                s.image = selfAd.GetComponent<Image>();
            });
            selfAd.onClick.AddListener(selfAds.OnClick);
            Button closeAd = Button("CloseAd", cnvSelfAds);
            // CloseAd gets a DestroyOnClick component, and that component's Close is the button's
            // only listener.
            closeAd.onClick.AddListener(closeAd.gameObject.Add<DestroyOnClick>().Close);

            // The save debugger is built into the same scene, with the debug flag passed through.
            SaveDebuggerScene.Build(a, debugBuild);
        }

        /// <summary>The gem purchase dialog; it hides itself through its slide-down window.</summary>
        internal static BuyScript BuyDialog(Assets a, TextMeshProUGUI rewardGems)
        {
            GameObject canvas = Canvas("CanvasBuy").gameObject;
            // The dialog starts inactive. BuyScript sits on the dialog, while the window below it
            // holds the texts and the PanelDownAnimation.
            GameObject dialog = Obj("BuyDialog", canvas, false);
            Image backdrop = Image("BuyBackdrop", dialog, a.Sprite("Backdrop"));
            GameObject window = Obj("BuyWindow", dialog);
            BuyScript buy = dialog.Add<BuyScript>(b =>
            {
                b.nameText = Text("BuyName", window);
                b.moneyText = Text("BuyMoney", window);
                b.costText = Text("BuyCost", window);
                // This reward gems text is the one on CanvasRewardGems, created by Build and
                // passed in.
                b.gemsTextReward = rewardGems;
                b.pnlDown = window.Add<PanelDownAnimation>(p => p.imgBackground = backdrop);
            });
            // Buy and CloseBuy are wired after Add returns because they call the returned
            // BuyScript.
            Button("Buy", window, buy.TryToBuy);
            Button("CloseBuy", window, buy.PressClose);
            return buy;
        }

        static void Shop(Assets a, GameObject cnvShop, GameObject shop, MenuManager menu, BuyScript buyScript)
        {
            // The three in-app panels start inactive. The Open and Close calls below index them as
            // 0 for no ads, 1 for explorer and 2 for collector.
            GameObject noAdsPanel = Obj("NoAdsPanel", shop, false);
            GameObject explorerPanel = Obj("ExplorerPanel", shop, false);
            GameObject explorerWindow = Obj("ExplorerWindow", explorerPanel);
            GameObject collectorPanel = Obj("CollectorPanel", shop, false);
            GameObject collectorWindow = Obj("CollectorWindow", collectorPanel);
            GameObject shopGift = Obj("ShopGiftAnimation", shop);
            // NoAds is built before ShopManager so that its price image, price text and acquired
            // label can be its children.
            Button noAds = Button("NoAds", shop);

            ShopManager s = cnvShop.Add<ShopManager>(m =>
            {
                m.priceShards = Text("ShardsPrice", shop);
                // The shards text and image are stored as transforms, not as components.
                m.shardsText = Text("ShardsText", shop, "15000").transform;
                m.shardsImg = Image("ShardsImage", shop, a.Sprite("Gems")).transform;
                m.noAdsText = Text("NoAdsText", shop, "No ads");
                m.noAdsShards = Image("NoAdsGems", shop, a.Sprite("Gems")).gameObject;
                m.noAdsPrice = Obj("NoAdsPrice", shop);

                m.noAdsButton = Button("BuyNoAds", noAdsPanel);
                m.priceNoAdsButton = Text("NoAdsPanelPrice", noAdsPanel);

                m.explorerButton = Button("Explorer", shop);
                m.imgPriceExplorer = Image("ExplorerPriceImage", m.explorerButton.gameObject, a.Sprite("Price")).gameObject;
                m.priceExplorerButton = Text("ExplorerButtonPrice", m.imgPriceExplorer);
                // Each acquired label starts inactive under its own button.
                m.acquiredExplorer = Text("ExplorerAcquired", m.explorerButton.gameObject, "Acquired", false).gameObject;
                m.collectorButton = Button("Collector", shop);
                m.imgPriceCollector = Image("CollectorPriceImage", m.collectorButton.gameObject, a.Sprite("Price")).gameObject;
                m.priceCollectorButton = Text("CollectorButtonPrice", m.imgPriceCollector);
                m.acquiredCollector = Text("CollectorAcquired", m.collectorButton.gameObject, "Acquired", false).gameObject;
                m.imgPriceNoAds = Image("NoAdsPriceImage", noAds.gameObject, a.Sprite("Price")).gameObject;
                m.priceNoAds = Text("NoAdsButtonPrice", noAds.gameObject);
                m.acquiredNoAds = Text("NoAdsAcquired", noAds.gameObject, "Acquired", false).gameObject;

                m.noAdsPanel = noAdsPanel;
                m.explorerPackagePanel = explorerPanel;
                m.collectorPackagePanel = collectorPanel;
                m.priceExplorerPackage = Text("ExplorerPrice", explorerWindow);
                m.btBuyExplorerPnl = Button("BuyExplorer", explorerWindow).gameObject;
                // Each backdrop is a child of its panel and sits beside the window that holds the
                // PanelDownAnimation.
                m.pnlDownExplorer = explorerWindow.Add<PanelDownAnimation>(p => p.imgBackground = Image("ExplorerBackdrop", explorerPanel, a.Sprite("Backdrop")));
                m.priceCollectorPackage = Text("CollectorPrice", collectorWindow);
                m.btBuyCollectorPnl = Button("BuyCollector", collectorWindow).gameObject;
                m.pnlDownCollector = collectorWindow.Add<PanelDownAnimation>(p => p.imgBackground = Image("CollectorBackdrop", collectorPanel, a.Sprite("Backdrop")));

                // Restore and the two skin shop entries start as bare objects; ButtonOn gives them
                // an Image and a Button after ShopManager is added.
                m.restoreButton = Obj("Restore", shop);
                m.skinsButton = Obj("ColourSkins", shop).transform;
                m.playerSkinsButton = Obj("PlayerSkins", shop).transform;
                m.giftAnim = shopGift.Add<Animator>();
                m.giftAnimShards = Text("ShopGiftGems", shopGift);
                m.giftAnimShardsToAdd = Text("ShopGiftGemsAdded", shopGift);
            });

            // The remaining listeners need the ShopManager instance, so they are added once Add
            // returns.
            Button("BuyShards", shop, s.BuyPackOfShards);
            s.noAdsButton.onClick.AddListener(s.BuyNoAds);
            Button("CloseNoAds", noAdsPanel, () => s.CloseInAppPanel(0));
            noAds.onClick.AddListener(() => s.OpenInAppPanel(0));
            s.explorerButton.onClick.AddListener(() => s.OpenInAppPanel(1));
            s.collectorButton.onClick.AddListener(() => s.OpenInAppPanel(2));
            // The package buy buttons were stored as GameObjects, so GetComponent is needed to
            // reach their Button and add listeners.
            s.btBuyExplorerPnl.GetComponent<Button>().onClick.AddListener(s.BuyExplorerPackage);
            Button("CloseExplorer", explorerWindow, () => s.CloseInAppPanel(1));
            s.btBuyCollectorPnl.GetComponent<Button>().onClick.AddListener(s.BuyCollectorPackage);
            Button("CloseCollector", collectorWindow, () => s.CloseInAppPanel(2));
            ButtonOn(s.restoreButton, s.RestorePurchases);
            // The two skin shop entries call MenuManager, not ShopManager.
            ButtonOn(s.skinsButton.gameObject, menu.OpenSkinShop);
            ButtonOn(s.playerSkinsButton.gameObject, menu.OpenPlayerSkinShop);
            Button("ShopBack", shop, menu.OpenBack);

            // The free gems gift of the shop.
            Button freeGems = Button("FreeGems", shop);
            // The free gems animation object is a sibling of the button under the shop panel.
            GameObject freeGemsAnim = Obj("FreeGemsAnimation", shop);
            // BuyGift takes the shared BuyScript, and as with Gift, its click listener is added
            // inside the init callback.
            freeGems.gameObject.Add<BuyGift>(g =>
            {
                g.mask = Image("FreeGemsMask", freeGems.gameObject, a.Sprite("Mask"));
                g.tempText = Text("FreeGemsTime", freeGems.gameObject);
                g.text1 = Text("FreeGemsTitle", freeGems.gameObject, "Free gems");
                g.text2 = Text("FreeGemsAmount", freeGems.gameObject, "+100");
                g.imgShards = Image("FreeGemsImage", freeGems.gameObject, a.Sprite("Gems"));
                g.buyScript = buyScript;
                g.giftAnim = freeGemsAnim.Add<Animator>();
                g.shards = Text("FreeGemsGems", freeGemsAnim);
                g.shardsToAdd = Text("FreeGemsGemsAdded", freeGemsAnim);
                freeGems.onClick.AddListener(g.ClickGift);
            });
        }

        /// <summary>
        /// Makes an existing object clickable: the Image goes on first, then a Button whose only
        /// listener is onClick.
        /// </summary>
        static void ButtonOn(GameObject go, UnityEngine.Events.UnityAction onClick)
        {
            go.Add<Image>();
            go.Add<Button>().onClick.AddListener(onClick);
        }
    }
}
