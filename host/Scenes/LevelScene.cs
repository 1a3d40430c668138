// The level scenes: one course for every LevelObject.SceneName, and 02_Tutorial with its own course, hints and steps; the player, the camera, the scrollers and the InfoScene canvases.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class LevelScene
    {
        /// <summary>
        /// The end point and the fireworks share this x. The floor is 200 wide and centred on x =
        /// 60, so it spans x = -40 to 160, past both ends of the course.
        /// </summary>
        const float End = 60f;

        /// <summary>Builds a level; tools adds the FPS overlay (a debug build) or the editor's testing tools.</summary>
        public static void Build(Assets a, LevelObject level, bool debugBuild, bool editor)
        {
            // Only the tutorial LevelObject built by Assets has number 0, so only it gets the
            // tutorial course and the TutorialManager.
            bool tutorial = level.levelNumber == 0;
            GameObject course = Obj("Course");
            Block("Floor", course, 60, -0.5f, 200, 1);
            // Checkpoints are added in course order with numbers 0, 1, 2, so each one's index in
            // the array given to LevelManager equals its checkpointNumber.
            var checkpoints = new System.Collections.Generic.List<Checkpoint>();
            if (tutorial)
            {
                checkpoints.Add(CheckpointAt(a, course, 5, 0));
                // A block centred at y = 0.5 with height 1 spans y = 0 to 1, resting on the floor,
                // whose top is at y = 0.
                Block("Block1", course, 12, 0.5f, 1, 1);
                checkpoints.Add(CheckpointAt(a, course, 18, 1));
                Obstacle(course, "ObstacleB1", 26, "ColorB");
                checkpoints.Add(CheckpointAt(a, course, 32, 2));
                Obstacle(course, "ObstacleA1", 38, "ColorA");
                Block("Block2", course, 50, 0.5f, 1, 1);
                Block("Block3", course, 56, 0.5f, 1, 1);
            }
            else
            {
                // The regular course has exactly two Star pickups, which matches the "0/2"
                // StarsCount text set in InfoCanvases.
                Pickup<Gem>(a, course, "Gem1", 5, 0.5f);
                checkpoints.Add(CheckpointAt(a, course, 10, 0));
                Pickup<Gem>(a, course, "Gem2", 12, 0.5f);
                Obstacle(course, "ObstacleB1", 16, "ColorB");
                Pickup<Star>(a, course, "Star1", 19, 0.5f);
                Block("Block1", course, 26, 0.5f, 1, 1);
                Pickup<Gem>(a, course, "Gem3", 30, 0.5f);
                checkpoints.Add(CheckpointAt(a, course, 33, 1));
                Obstacle(course, "ObstacleA1", 38, "ColorA");
                Pickup<Gem>(a, course, "Gem4", 42, 0.5f);
                Pickup<Star>(a, course, "Star2", 47, 2f);
                Pickup<Gem>(a, course, "Gem5", 54, 0.5f);
            }

            // The camera: child 0 is the full-graphics set with the scrolling backgrounds, child 1 the low-graphics set.
            GameObject camera = Obj("Main Camera").At(5, 3, -10);
            // Camera.main finds a camera through the MainCamera tag.
            camera.tag = "MainCamera";
            camera.Add<Camera>();
            // HighGraphics must be created before LowGraphics to get the child order described in
            // the comment above.
            GameObject high = Obj("HighGraphics", camera);
            Obj("LowGraphics", camera).Add<SpriteRenderer>(r => r.sprite = a.Sprite("FlatBackground"));
            Scroller(a, high, "BackgroundFar", 1, 30);
            // Both scrollers use the shared Assets.Scrollers set and Assets.PlayerPlaying, the
            // same objects handed to PlayerManager, so they share that state with the player.
            Scroller(a, high, "BackgroundNear", 3, 30);

            // The player is built before CameraFollow and LevelManager because both take its
            // transform.
            PlayerManager player = Player(a);
            camera.Add<CameraFollow>(c => c.player = player.transform);

            GameObject manager = Obj("LevelManager");
            LevelManager levelManager = manager.Add<LevelManager>(l =>
            {
                l.levelObject = level;
                l.checkPoints = checkpoints.ToArray();
                l.initPoint = Obj("Start", course).transform;
                l.endPoint = Obj("End", course).At(End, 0).transform;
                l.psFireworks = Obj("Fireworks", course).At(End, 4).Add<ParticleSystem>();
                // The attempts label and number sit at x = 5, the camera's starting x, above the
                // start point.
                l.textAttemps = Obj("AttemptsLabel", course).At(5, 5.7f).Add<TextMeshPro>(t => t.text = "Attempt").transform;
                l.textAttempsNum = Obj("AttemptsNumber", course).At(5, 3.66f).Add<TextMeshPro>();
                l.terrainMaterial = a.Terrain;
                l.player = player.transform;
            });

            // InfoCanvases runs after the player exists because InfoScene keeps the player's
            // GameObject.
            InfoCanvases(a, player);

            // Tutorial runs after the LevelManager exists because TutorialManager keeps a
            // reference to it.
            if (tutorial) Tutorial(a, player, levelManager);
            if (debugBuild) Obj("FPS").Add<ShowFPS>();
            // A last checkpoint always exists, since the tutorial course has three and the regular
            // course has two, so the debug start sits at x = 32 or x = 33.
            if (editor) EditorTools(a, player, checkpoints[checkpoints.Count - 1]);
        }

        static void Block(string name, GameObject parent, float x, float y, float width, float height)
        {
            GameObject block = Obj(name, parent).At(x, y);
            // NameToLayer gives a layer index, which is what GameObject.layer holds.
            block.layer = LayerMask.NameToLayer("Ground");
            block.Add<BoxCollider2D>(c => c.size = new Vector2(width, height));
        }

        /// <summary>A wall of one colour: only a player of that colour passes it.</summary>
        static void Obstacle(GameObject parent, string name, float x, string colour)
        {
            // At y = 2 with height 4, the wall spans y = 0 to 4, upward from the floor's top. As a
            // trigger, it reports overlaps without blocking movement.
            GameObject obstacle = Obj(name, parent).At(x, 2);
            // The layer is named by the colour string, so "ColorB" walls fall inside the player's
            // starting mask colisionForColorA, and "ColorA" walls do not.
            obstacle.layer = LayerMask.NameToLayer(colour);
            obstacle.Add<SpriteRenderer>();
            obstacle.Add<BoxCollider2D>(c =>
            {
                c.size = new Vector2(1, 4);
                c.isTrigger = true;
            });
        }

        static void Pickup<T>(Assets a, GameObject parent, string name, float x, float y) where T : MonoBehaviour
        {
            GameObject pickup = Obj(name, parent).At(x, y);
            // The sprite is named after the component type, so Gem pickups use "Gem" and Star
            // pickups use "Star", the same cached sprite the pause and end windows take as
            // enableStar.
            pickup.Add<SpriteRenderer>(r => r.sprite = a.Sprite(typeof(T).Name));
            pickup.Add<CircleCollider2D>(c =>
            {
                c.radius = 0.3f;
                c.isTrigger = true;
            });
            // The behaviour is added last, once its sprite and trigger collider are in place.
            pickup.Add<T>();
        }

        static Checkpoint CheckpointAt(Assets a, GameObject parent, float x, int number)
        {
            // Object names count from 1 while checkpointNumber counts from 0: number 0 gives
            // Checkpoint1, Flag1 and Pole1.
            GameObject cp = Obj("Checkpoint" + (number + 1), parent).At(x, 0.5f);
            cp.Add<BoxCollider2D>(c =>
            {
                c.size = new Vector2(0.5f, 3);
                // An offset of 1 from y = 0.5 centres the 3-tall trigger at y = 1.5, so it spans y
                // = 0 to 3.
                c.offset = new Vector2(0, 1);
                c.isTrigger = true;
            });
            cp.Add<AudioSource>(s => s.clip = a.Sound("Checkpoint"));
            Obj("Flag" + (number + 1), cp).Add<SpriteRenderer>(r => r.sprite = a.Sprite("Flag"));
            Obj("Pole" + (number + 1), cp).Add<SpriteRenderer>(r => r.sprite = a.Sprite("Pole"));
            // The uses-left text starts inactive, 2.5 units above the checkpoint.
            Obj("UsesLeft" + (number + 1), cp, false).At(0, 2.5f).Add<TextMeshPro>();
            return cp.Add<Checkpoint>(c => c.checkpointNumber = number);
        }

        static void Scroller(Assets a, GameObject parent, string name, float speed, float tile)
        {
            GameObject background = Obj(name, parent);
            background.Add<SpriteRenderer>(r => r.sprite = a.Sprite(name));
            background.Add<Scroller>(s =>
            {
                s.set = a.Scrollers;
                s.scrollSpeed = speed;
                s.tileSize = tile;
                s.playerPlaying = a.PlayerPlaying;
            });
        }

        static PlayerManager Player(Assets a)
        {
            GameObject go = Obj("Player").At(0, 0.5f, 1);
            // The player starts on the ColorA layer, which matches the colisionForColorA mask set
            // as its starting colisionMask below.
            go.layer = LayerMask.NameToLayer("ColorA");
            go.Add<SpriteRenderer>(r => r.sprite = a.PlayerSkins.playerSkinItems[0].playerSpritesRun[0]);
            go.Add<Rigidbody2D>();
            go.Add<BoxCollider2D>(c => c.size = new Vector2(0.8f, 1));
            // These three AudioSources sit on the same object and differ only by their clips and
            // the order in which they are added.
            go.Add<AudioSource>(s => s.clip = a.Sound("Death"));
            go.Add<AudioSource>(s => s.clip = a.Sound("ChangeColour"));
            go.Add<AudioSource>(s => s.clip = a.Sound("Respawn"));
            go.Add<PlayerAnimations>(p =>
            {
                p.playerSkinData = a.PlayerSkins;
                // The respawn light and the death circle start inactive as children of the player.
                p.spriteRespawnLight = Obj("RespawnLight", go, false).Add<SpriteRenderer>().transform;
                p.spriteDeathCircle = Obj("DeathCircle", go, false).Add<SpriteRenderer>().transform;
            });
            return go.Add<PlayerManager>(p =>
            {
                p.data = a.Player;
                p.playerPosX = a.PlayerPosX;
                p.playerPlaying = a.PlayerPlaying;
                // Each collision mask holds Ground plus the other colour: a ColorA player gets
                // Ground and ColorB, and a ColorB player gets Ground and ColorA.
                p.colisionForColorA = LayerMask.GetMask("Ground", "ColorB");
                p.colisionForColorB = LayerMask.GetMask("Ground", "ColorA");
                p.colisionMask = p.colisionForColorA;
                // These are bit masks from GetMask, not layer indices like the one set on go.layer
                // above; if ColorA were layer 8, layerColorA would be 256.
                p.layerColorA = LayerMask.GetMask("ColorA");
                p.layerColorC = LayerMask.GetMask("ColorC");
                p.psMovement = Particles(go, "MovementParticles");
                p.psDeath = Particles(go, "DeathParticles");
                p.psGrounding = Particles(go, "GroundingParticles");
                p.psRespawn = Particles(go, "RespawnParticles");
                p.psPickGem = Particles(go, "GemParticles");
                p.psPickStar = Particles(go, "StarParticles");
                // The crown starts inactive, 0.8 units above the player. Its particle system is
                // its child, so it is inactive too.
                p._crown = Obj("Crown", go, false).At(0, 0.8f);
                p._crown.Add<SpriteRenderer>();
                p.psCrown = Particles(p._crown, "CrownParticles");
                p.scrollers = a.Scrollers;
            });
        }

        static ParticleSystem Particles(GameObject parent, string name) => Obj(name, parent).Add<ParticleSystem>();

        /// <summary>The pause, game, end, checkpoint and rate-us canvases, found by the InfoScene tag.</summary>
        static void InfoCanvases(Assets a, PlayerManager player)
        {
            // Only CanvasGame starts active; the pause, end, checkpoint and rate-us canvases are
            // created inactive.
            GameObject cnvGame = Canvas("CanvasGame").gameObject;
            Text("GemsCount", cnvGame, "000");
            Text("StarsCount", cnvGame, "0/2");

            GameObject cnvPause = Canvas("CanvasPause", null, false).gameObject;
            Image pauseBackdrop = Image("PauseBackdrop", cnvPause, a.Sprite("Backdrop"));
            GameObject pause = Obj("PauseWindow", cnvPause);
            PauseInfo pauseInfo = pause.Add<PauseInfo>(p =>
            {
                p.lvlName = Text("PauseLevelName", pause);
                p.lvlNum = Text("PauseLevelNumber", pause);
                p.numStars = Text("PauseStars", pause);
                p.percentaje = Text("PausePercent", pause);
                GameObject stars = Obj("PauseStarIcons", pause);
                p.star1 = Image("PauseStar1", stars);
                p.star2 = Image("PauseStar2", stars);
                p.slider = Obj("PauseProgress", pause).Add<Slider>();
                p.enableStar = a.Sprite("Star");
                p.disableStar = a.Sprite("StarOff");
            });
            pause.Add<PanelDownAnimation>(p => p.imgBackground = pauseBackdrop);
            // Each window's buttons are wired after its component is added, because their handlers
            // are methods of the returned component.
            Button("Resume", pause, pauseInfo.ResumeGame);
            Button("PauseLevelList", pause, pauseInfo.OpenLevelSelector);
            // The pause button lives on the game canvas, not in the pause window, so it stays
            // reachable while the pause canvas is inactive.
            Button("Pause", cnvGame, pauseInfo.OpenPause);

            GameObject cnvEnd = Canvas("CanvasEndGame", null, false).gameObject;
            Image endBackdrop = Image("EndBackdrop", cnvEnd, a.Sprite("Backdrop"));
            GameObject end = Obj("EndWindow", cnvEnd);
            EndGameInfo endInfo = end.Add<EndGameInfo>(e =>
            {
                e.lvlName = Text("EndLevelName", end);
                e.lvlNum = Text("EndLevelNumber", end);
                e.numStars = Text("EndStars", end);
                e.star1 = Image("EndStar1", end);
                e.star2 = Image("EndStar2", end);
                e.enableStar = a.Sprite("Star");
                e.disableStar = a.Sprite("StarOff");
            });
            end.Add<PanelDownAnimation>(p => p.imgBackground = endBackdrop);
            Button("Restart", end, endInfo.OpenRestartLevel);
            Button("EndLevelList", end, endInfo.OpenLevelSelector);
            Button("EndWorldMap", end, endInfo.OpenWorldSelector);

            GameObject cnvCheckPoint = Canvas("CanvasCheckpoint", null, false).gameObject;
            Image cpBackdrop = Image("CheckpointBackdrop", cnvCheckPoint, a.Sprite("Backdrop"));
            GameObject cp = Obj("CheckpointWindow", cnvCheckPoint);
            Button watchAd = Button("WatchAd", cp);
            Button playFree = Button("PlayFree", cp);
            // PlayFree starts hidden. ActivateCPWindow gets WatchAd in hideObjects and PlayFree in
            // showObects.
            playFree.gameObject.SetActive(false);
            ActivateCPWindow window = cp.Add<ActivateCPWindow>(w =>
            {
                w.txtGems = Text("CheckpointGems", cp);
                w.hideObjects = new[] { watchAd.gameObject };
                w.showObects = new[] { playFree.gameObject };
            });
            cp.Add<PanelDownAnimation>(p => p.imgBackground = cpBackdrop);
            // WatchAd and PlayFree are created before the window component so its arrays can hold
            // them. Their listeners are added afterwards because the handlers belong to that
            // component.
            watchAd.onClick.AddListener(window.OpenAd);
            playFree.onClick.AddListener(window.PlayUserPremium);
            Button("BuyUses", cp, window.OpenBuy);
            Button("CloseCheckpoint", cp, window.CloseWindow);

            GameObject cnvRateUs = Canvas("CanvasRateUs", null, false).gameObject;
            RateUsScript rateUs = cnvRateUs.Add<RateUsScript>();
            Button("RateUs", cnvRateUs, rateUs.RateUs);
            Button("CloseRateUs", cnvRateUs, rateUs.Close);

            GameObject info = Obj("InfoScene");
            info.tag = "InfoScene";
            info.Add<InfoScene>(i =>
            {
                i.cnvGame = cnvGame;
                i.cnvPause = cnvPause;
                i.cnvEndGame = cnvEnd;
                i.cnvCheckPoint = cnvCheckPoint;
                i.cnvRateUs = cnvRateUs;
                i.player = player.gameObject;
            });
        }

        static void Tutorial(Assets a, PlayerManager player, LevelManager levelManager)
        {
            // CanvasTutorial starts active with its hint background, while the help canvas starts
            // inactive.
            GameObject cnvTutorial = Canvas("CanvasTutorial").gameObject;
            Image("HintBackground", cnvTutorial, a.Sprite("Hint"));
            GameObject cnvHelp = Canvas("CanvasTutorialHelp", null, false).gameObject;
            GameObject go = Obj("TutorialManager");
            TutorialManager tutorial = go.Add<TutorialManager>(t =>
            {
                t.cnvTutorial = cnvTutorial;
                t.cnvTutorialHelp = cnvHelp;
                t.player = player;
                t.levelManager = levelManager;
            });
            Button("Help", cnvTutorial, tutorial.OpenHelp);
            // All four hint texts start inactive.
            Text("JumpHint", cnvTutorial, "Tap the right side to jump", false);
            Text("ColourHint", cnvTutorial, "Tap the left side to change colour", false);
            Text("CollisionHint", cnvTutorial, "Pass only through your own colour", false);
            Text("HoldJumpHint", cnvTutorial, "Hold to keep jumping", false);
            Button("CloseHelp", cnvHelp, tutorial.CloseHelp);
            // PlayerManager was added before TutorialManager existed, so its tutorialManger field
            // is set here, once both are built.
            player.tutorialManger = tutorial;

            // The step triggers sit at x = 16, 30, 44 and 58, between the course's obstacles at 26
            // and 38, its blocks at 50 and 56, and the end at 60.
            Step(go, "StepColour", 16, StepTutorial.ChangeColor);
            Step(go, "StepCollision", 30, StepTutorial.Collision);
            Step(go, "StepHoldJump", 44, StepTutorial.HoldJump);
            Step(go, "StepEnd", 58, StepTutorial.End);
        }

        static void Step(GameObject parent, string name, float x, StepTutorial step)
        {
            GameObject go = Obj(name, parent).At(x, 5);
            go.Add<BoxCollider2D>(c =>
            {
                // Centred at y = 5 with height 10, each trigger spans y = 0 to 10, from the
                // floor's top upward.
                c.size = new Vector2(0.5f, 10);
                c.isTrigger = true;
            });
            go.Add<TutorialStep>(s => s.activateStep = step);
        }

        /// <summary>The editor's testing tools: markers dropped at the player, and a debug start at a checkpoint.</summary>
        static void EditorTools(Assets a, PlayerManager player, Checkpoint checkpoint)
        {
            Obj("StartLevelEditor").Add<StartLevelEditor>();
            Obj("Markers").Add<CreatePont>(c =>
            {
                c.prefabJump = Marker(a, "JumpMarker");
                c.prefabColor = Marker(a, "ColourMarker");
                c.prefabDownDown = Marker(a, "DropMarker");
                c.playerTransform = player.transform;
            });
            // CheckpointDebug is placed at the last checkpoint's x, read from its transform, at y
            // = 0.5 like the checkpoints.
            Obj("CheckpointDebug").At(checkpoint.transform.position.x, 0.5f).Add<CheckpointDebug>(c => c._player = player.gameObject);
        }

        /// <summary>
        /// The builder is handed to Engine.Prefab as a callback instead of being run here, and each
        /// marker uses the cached sprite of its own name.
        /// </summary>
        static GameObject Marker(Assets a, string name) =>
            Engine.Prefab(() =>
            {
                GameObject marker = Obj(name);
                marker.Add<SpriteRenderer>(r => r.sprite = a.Sprite(name));
                return marker;
            });
    }
}
