// 03_WorldSelection (the world map) and 10_World1, 20_World2, 30_World3 (each world's level list), with their inspector values.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Builds the world map scene and the per-world level list scenes, wiring each created object
    /// into the inspector fields of that scene's controller. In WorldSelection the three world
    /// buttons are made first, then the WorldSelection component takes references to them and their
    /// child texts. Its methods are attached as click listeners only afterwards, since they need
    /// the component instance. LevelList builds the gem counter, the buy dialog and the rate-us and
    /// level-info canvases, then the LevelSelector, and last fills its six level slots from the
    /// shared level list.
    /// </summary>
    static class WorldScenes
    {
        public static void WorldSelection(Assets a)
        {
            GameObject canvas = Canvas("CanvasWorldSelection").gameObject;
            PanelInOutAnimation pnlWorlds = Panel("PanelWorldSelection", canvas);
            GameObject map = Obj("WorldMap", pnlWorlds.gameObject);
            PanelInOutAnimation pnlBuyWorld = Panel("PanelBuyWorld", canvas);
            // The buy dialog starts hidden; BuyWorld3 and CloseBuyWorld below are its buttons.
            pnlBuyWorld.gameObject.SetActive(false);

            var world = new ClickAnimation[3];
            // Three buttons 300 apart across the map: x is -300, 0 and 300 for World1, World2 and
            // World3.
            for (int i = 0; i < 3; i++)
            {
                Button button = Button("World" + (i + 1), map);
                button.gameObject.At(-300 + 300 * i, 0);
                world[i] = button.gameObject.Add<ClickAnimation>();
                // The button's click goes through ClickAnimation.OnClick, and the scene actions
                // are added later to the ClickAnimation's own onClick.
                button.onClick.AddListener(world[i].OnClick);
            }

            WorldSelection selection = canvas.Add<WorldSelection>(w =>
            {
                w.pnlWorldSelection = pnlWorlds;
                w.pnlBuyWorld = pnlBuyWorld;
                w.worldAnim = map.Add<EnterWorldAnimation>(e =>
                {
                    e.world1 = world[0].transform;
                    e.world2 = world[1].transform;
                    e.world3 = world[2].transform;
                    // Clear until a zoom fades it in over the map.
                    e.imgBackground = Image("WorldBackground", canvas, a.Sprite("WorldBackground"));
                    e.imgBackground.color = new Color(1f, 1f, 1f, 0f);
                });
                w.btWorld3 = world[2];
                w.detailsWorld1 = Text("DetailsWorld1", world[0].gameObject);
                w.detailsWorld2 = Text("DetailsWorld2", world[1].gameObject);
                w.detailsWorld3 = Text("DetailsWorld3", world[2].gameObject);
                w.world3Locked = a.Sprite("World3Locked");
                w.world3Unlocked = a.Sprite("World3");
                // Index 1 here is the price text, which the next line reads back so the price
                // shows both on the map and in the buy dialog.
                w.world3ElementsLocked = new[] { Image("World3Lock", world[2].gameObject, a.Sprite("Lock")).gameObject, Text("World3Price", world[2].gameObject).gameObject };
                w.world3ElementsUnlocked = new[] { w.detailsWorld3.gameObject };
                w.txtPriceWorld3 = new[] { (TextMeshProUGUI)w.world3ElementsLocked[1].GetComponent<TextMeshProUGUI>(), Text("BuyWorld3Price", pnlBuyWorld.gameObject) };
                w.btCollector = Obj("Collector", pnlWorlds.gameObject);
                w.txtCollectorInfo = Text("CollectorInfo", w.btCollector);
            });
            // World 3 gets no listener here; it is handed to the component as btWorld3 instead.
            world[0].onClick.AddListener(selection.GoToWorld01);
            world[1].onClick.AddListener(selection.GoToWorld02);
            // The collector gets its Image and Button only now, once the selection exists to
            // supply OpenShopMenu.
            selection.btCollector.Add<Image>();
            selection.btCollector.Add<Button>().onClick.AddListener(selection.OpenShopMenu);
            Button("BuyWorld3", pnlBuyWorld.gameObject, selection.BuyWorld3);
            Button("CloseBuyWorld", pnlBuyWorld.gameObject, selection.CloseBuyWorld);
            Button("WorldsBack", pnlWorlds.gameObject, selection.OpenBack);
        }

        public static void LevelList(Assets a, int world)
        {
            GameObject canvas = Canvas("CanvasLevels").gameObject;
            PanelInOutAnimation pnlSelector = Panel("PanelLevels", canvas);
            GameObject panel = pnlSelector.gameObject;
            TextMeshProUGUI gems = Text("Gems", panel);

            // The buy dialog writes the new gem count back to this scene's counter.
            BuyScript buy = MainMenuScene.BuyDialog(a, gems);

            // The rate-us and level-info windows each get their own canvas rather than living
            // under the level panel.
            GameObject rateCanvas = Canvas("CanvasRateUs", null, false).gameObject;
            RateUsScript rateUs = rateCanvas.Add<RateUsScript>();
            Button("RateUs", rateCanvas, rateUs.RateUs);
            Button("CloseRateUs", rateCanvas, rateUs.Close);

            GameObject infoCanvas = Canvas("CanvasLevelInfo", null, false).gameObject;
            GameObject info = Obj("LevelInfoWindow", infoCanvas);
            LevelInfo levelInfo = info.Add<LevelInfo>(l =>
            {
                l.nameLvl = Text("LevelName", info);
                l.numLvl = Text("LevelNumber", info);
                l.numStars = Text("LevelStars", info);
                l.percentaje = Text("LevelPercent", info);
                l.slider = Obj("LevelProgress", info).Add<Slider>();
                l.imgLevelBar = Image("LevelBar", info);
                l.star1 = Image("LevelStar1", info);
                l.star2 = Image("LevelStar2", info);
                l.starEnable = a.Sprite("Star");
                l.starDisable = a.Sprite("StarOff");
                l.sp_lvlCompleted = a.Sprite("BarCompleted");
                l.sp_lvlNOCompleted = a.Sprite("Bar");
                // currentScene reads the SceneSelected variable rather than a constant, so it
                // tracks the same asset as sceneSelected.
                l.currentScene = new StringReference { UseConstant = false, Variable = a.SceneSelected };
                l.sceneSelected = a.SceneSelected;
            });
            Button("PlayLevel", info, levelInfo.OpenLevel);
            Button("CloseLevelInfo", info, levelInfo.OpenBack);

            GameObject list = Obj("LevelList", panel);
            ScrollRect scroll = list.Add<ScrollRect>();
            ScrollbarScript scrollbar = list.Add<ScrollbarScript>(s => s.slider = Obj("LevelScrollbar", panel).Add<Slider>());
            // The scroll position passed in is ignored; any scroll just asks the scrollbar script
            // to refresh.
            scroll.onValueChanged.AddListener(position => scrollbar.UpdateScrollbar());

            LevelSelector selector = canvas.Add<LevelSelector>(s =>
            {
                s.buyScript = buy;
                s.rateUsScript = rateUs;
                s.cnvLevelInfo = infoCanvas;
                // The info panel's drop animation gets a backdrop image on the info canvas, behind
                // the window.
                s.pnlInfo = info.Add<PanelDownAnimation>(p => p.imgBackground = Image("LevelInfoBackdrop", infoCanvas, a.Sprite("Backdrop")));
                s.levelInfo = levelInfo;
                s.pnlSelector = pnlSelector;
                s.textGems = gems;
                // Left with six empty slots; the loop below fills one per level.
                s.levelVisuals = new LevelMenuVisuals[6];
            });
            for (int i = 0; i < 6; i++)
            {
                int n = i + 1;
                // Levels of a world take six consecutive indices: world 2, slot 3 reads index
                // (2-1)*6+3 = 9.
                LevelObject level = a.Levels[(world - 1) * 6 + n];
                GameObject slot = Obj("LevelSlot" + n, list);
                slot.Add<Image>(img => img.sprite = a.Sprite("LevelSlot"));
                // level is declared inside the loop, so each button opens the info for its own
                // level.
                Button button = Button("Level" + n, slot, () => selector.OpenLevelInfo(level));
                selector.levelVisuals[i] = slot.Add<LevelMenuVisuals>(v =>
                {
                    v.button = button;
                    v.joint = Image("Joint" + n, slot, a.Sprite("Joint"));
                    v.stars = new[] { Image("Star" + n + "a", slot, a.Sprite("Star")), Image("Star" + n + "b", slot, a.Sprite("Star")) };
                    v.lvlNum = Text("LevelNumber" + n, slot, n.ToString()).gameObject;
                    v.enableButton = a.Sprite("LevelOpen");
                    v.buyButton = a.Sprite("LevelBuy");
                    v.disableJoint = a.Sprite("JointOff");
                    v.disableStar = a.Sprite("StarOff");
                    v.sp_lvlCompleted = a.Sprite("LevelCompleted");
                    v.levelObject = level;
                    // The previous level is the index one lower, which for a world's first slot is
                    // the last level of the world before: world 2, slot 1 gives 6. Only level
                    // number 1 of world 1 has none.
                    v.previousLevelObject = level.levelNumber == 1 && world == 1 ? null : a.Levels[(world - 1) * 6 + n - 1];
                });
            }
            Button("LevelsBack", panel, selector.OpenBack);
        }
    }
}
