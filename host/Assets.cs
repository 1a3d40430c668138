// The project's assets as its .asset files would hold them: the level chain, skins, player data, shared variables, materials and the mixer. Art is blank.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Host
{
    class Assets
    {
        /// <summary>
        /// Index 0 is the tutorial and indices 1 to 18 are the three worlds of six levels in order,
        /// 19 in all; only the constructor assigns it.
        /// </summary>
        public readonly LevelObject[] Levels;
        public readonly SkinData Skins = ScriptableObject.CreateInstance<SkinData>();
        public readonly PlayerSkinData PlayerSkins = ScriptableObject.CreateInstance<PlayerSkinData>();
        public readonly PlayerData Player = ScriptableObject.CreateInstance<PlayerData>();
        public readonly BoolVariable PlayerPlaying = ScriptableObject.CreateInstance<BoolVariable>();
        public readonly FloatVariable PlayerPosX = ScriptableObject.CreateInstance<FloatVariable>();
        public readonly StringVariable SceneSelected = ScriptableObject.CreateInstance<StringVariable>();
        public readonly ScrollerSet Scrollers = ScriptableObject.CreateInstance<ScrollerSet>();
        public readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };
        public readonly Material ColorA = new Material("ColorA"), ColorB = new Material("ColorB"), Terrain = new Material("Terrain");
        /// <summary>
        /// These are the caches behind Sprite and Sound. Each name builds its asset once, so every
        /// caller asking for the same name gets the same instance, such as the "Star" sprite shared
        /// by Star pickups and the pause window.
        /// </summary>
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        readonly Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

        /// <summary>
        /// Rows are worlds 1 to 3 and columns are levels 1 to 6; the constructor reads them as
        /// Worlds[w][n].
        /// </summary>
        static readonly string[][] Worlds =
        {
            new[] { "Heaven", "Earth", "Limbo", "Purgatory", "Inferno", "Abyss" },
            new[] { "Hamlet", "Village", "Town", "City", "Metropolis", "Megalopolis" },
            new[] { "Orbit", "Moon", "Nebula", "Galaxy", "Quasar", "Cosmos" }
        };

        public Assets()
        {
            AudioClip levelMusic = Resources.Load<AudioClip>("Music/Level");
            var levels = new List<LevelObject> { Level("Tutorial", 0, 0, "02_Tutorial", levelMusic) };
            // Scene names join the world and level digits to the level name: w = 0, n = 0 gives
            // "11_Heaven", and w = 2, n = 5 gives "36_Cosmos".
            for (int w = 0; w < 3; w++)
                for (int n = 0; n < 6; n++)
                    levels.Add(Level(Worlds[w][n], w + 1, n + 1, (w + 1) + "" + (n + 1) + "_" + Worlds[w][n], levelMusic));
            Levels = levels.ToArray();
            // Heaven is the first level after the tutorial and is unlocked here, because Level
            // unlocks only number 0.
            Levels[1].unlocked = true;
            // Chains each world level to the next, across worlds too, so Megalopolis at index 12
            // unlocks Orbit at 13. The loop starts at 1, so the tutorial unlocks nothing, and
            // Cosmos, the last level, has no successor.
            for (int i = 1; i < Levels.Length - 1; i++) Levels[i].unlocksLevel = Levels[i + 1];

            Skins.skinItems = new[]
            {
                Skin(0, "Classic", 0, Color.white, Color.black),
                Skin(1, "Ocean", 300, new Color(0.6f, 0.9f, 1f), new Color(0f, 0.2f, 0.5f)),
                Skin(2, "Sunset", 500, new Color(1f, 0.8f, 0.4f), new Color(0.6f, 0.1f, 0.3f)),
                Skin(3, "Forest", 800, new Color(0.7f, 1f, 0.6f), new Color(0.1f, 0.3f, 0.1f)),
                Skin(4, "Candy", 1200, new Color(1f, 0.7f, 0.9f), new Color(0.4f, 0.1f, 0.6f)),
                Skin(5, "Neon", 2000, new Color(0.9f, 1f, 0.2f), new Color(0.1f, 0.1f, 0.2f))
            };

            string[] playerSkins = { "Cube", "Ball", "Robot", "Ghost", "Star" };
            PlayerSkins.playerSkinItems = new PlayerSkinItem[playerSkins.Length];
            for (int i = 0; i < playerSkins.Length; i++)
            {
                string n = playerSkins[i];
                // Costs rise by 400 per index, so Cube costs 0 and Star costs 1600. Sprite names
                // put the skin name first, as in "CubeRun0" or "BallJump1".
                PlayerSkins.playerSkinItems[i] = new PlayerSkinItem
                {
                    name = n,
                    ID = i,
                    cost = i * 400,
                    playerSpritesRun = new[] { Sprite(n + "Run0"), Sprite(n + "Run1"), Sprite(n + "Run2"), Sprite(n + "Run3") },
                    playerSpritesJump = new[] { Sprite(n + "Jump0"), Sprite(n + "Jump1") },
                    spriteCrown = Sprite(n + "Crown"),
                    spriteShopWhite = Sprite(n + "White"),
                    spriteShopBlack = Sprite(n + "Black")
                };
            }

            Player.speed = 9.4777f;
            Player.jumpHeight = 15f;
            Player.gravity = 4f;
            Player.groundCheckRadius = 0.1f;
            // GetMask returns a bit mask of the named layer, not the layer's index.
            Player.groundMask = LayerMask.GetMask("Ground");

            SceneSelected.Value = "";
            Mixer.exposed["MusicVolume"] = 0;
            Mixer.exposed["SFXVolume"] = 0;
        }

        static LevelObject Level(string name, int world, int number, string scene, AudioClip music)
        {
            LevelObject level = ScriptableObject.CreateInstance<LevelObject>();
            // Both the object name and the ID are the upper-cased name, so "Heaven" gets the ID
            // "HEAVEN" while Name keeps the original casing.
            level.name = level.ID = name.ToUpperInvariant();
            level.Name = name;
            level.levelWorld = world;
            level.levelNumber = number;
            level.SceneName = scene;
            level.music = music;
            level.unlocked = number == 0;
            return level;
        }

        static SkinItem Skin(int id, string name, int cost, Color a, Color b) =>
            new SkinItem { ID = id, name = name, cost = cost, colorA = a, colorB = b };

        /// <summary>A blank placeholder sprite, one per name.</summary>
        public Sprite Sprite(string name)
        {
            // On a miss, the new sprite is stored under its name before it is returned, so later
            // calls with that name hit the cache.
            if (!sprites.TryGetValue(name, out Sprite sprite)) sprites[name] = sprite = Build.Sprite(name);
            return sprite;
        }

        /// <summary>A silent placeholder sound effect, one per name.</summary>
        public AudioClip Sound(string name)
        {
            if (!sounds.TryGetValue(name, out AudioClip clip)) sounds[name] = clip = new AudioClip(0.5f) { name = name };
            return clip;
        }

        /// <summary>
        /// Matches on ID, which Level upper-cases, so lookups need the upper-case form such as
        /// "HEAVEN"; Array.Find returns null when no level matches.
        /// </summary>
        public LevelObject Level(string id) => System.Array.Find(Levels, l => l.ID == id);
    }
}
