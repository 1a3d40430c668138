// One run of the game as the player would run it: boots the engine stand-in, registers the scenes, loads the first one and carries out the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Runs the game from typed text commands. The constructor boots the engine, registers a
    /// builder for every scene by name and loads the first scene; the engine runs a builder only
    /// when it loads that scene, and all builders share one Assets instance. Execute parses one
    /// command line and drives the engine by clicking buttons, typing into fields, pressing keys,
    /// touching or waiting. Show renders the current state and the active object tree as text.
    /// Malformed commands are reported and the session continues; only quit ends it.
    /// </summary>
    public class Session
    {
        readonly Assets assets;

        /// <summary>
        /// Starts the game. debugBuild is a development build (the save debugger, the FPS overlay);
        /// editorScene plays one level scene as the editor's play mode does.
        /// </summary>
        public Session(EngineSettings settings, bool debugBuild = false, string editorScene = null)
        {
            // The four layer names are fixed before the settings reach Engine.Boot.
            settings.Layers = new[] { "ColorA", "ColorB", "ColorC", "Ground" };
            Engine.Boot(settings);
            // One Assets instance, shared by every scene builder registered below.
            assets = new Assets();
            Engine.RegisterScene("00_LoadingScreen", () => LoadingScreenScene.Build(assets));
            Engine.RegisterScene("01_MainMenu", () => MainMenuScene.Build(assets, debugBuild));
            Engine.RegisterScene("03_WorldSelection", () => WorldScenes.WorldSelection(assets));
            for (int world = 1; world <= 3; world++)
            {
                // A copy per iteration: the lambdas would otherwise all capture the one loop
                // variable and see its final value, 4. With the copy, world 1 registers as
                // 10_World1 and builds LevelList(assets, 1).
                int w = world;
                Engine.RegisterScene(w + "0_World" + w, () => WorldScenes.LevelList(assets, w));
            }
            foreach (LevelObject level in assets.Levels)
            {
                // editor and first are fresh for each level and captured by its builder, so each
                // level scene keeps its own flags across loads.
                bool editor = level.SceneName == editorScene, first = true;
                Engine.RegisterScene(level.SceneName, () =>
                {
                    // The editor's play mode opens the level scene with the managers in it.
                    if (editor && first) LoadingScreenScene.Managers(assets, State.MainMenu, true);
                    // first is cleared after the first build, so reloading the editor scene does
                    // not create the managers again.
                    first = false;
                    LevelScene.Build(assets, level, debugBuild, editor);
                });
            }
            // Checked after registration, so an unknown editor scene fails with the list of valid
            // names before anything is loaded.
            if (editorScene != null && !assets.Levels.Any(l => l.SceneName == editorScene))
                throw new ArgumentException("no level scene " + editorScene + "; the level scenes are " + string.Join(", ", assets.Levels.Select(l => l.SceneName)));
            Engine.LoadFirstScene(editorScene ?? "00_LoadingScreen");
        }

        /// <summary>The settings the environment gives: GAME_DATA_DIR, GAME_VERSION, GAME_SIGN_IN and GAME_WEB_ROOT.</summary>
        public static EngineSettings SettingsFromEnvironment()
        {
            // The data directory defaults to a folder in the user profile and the version to 1.0;
            // sign-in fails only when GAME_SIGN_IN is exactly "fail".
            var settings = new EngineSettings
            {
                DataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".colour-switch-runner"),
                Version = Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0",
                SignInFails = Environment.GetEnvironmentVariable("GAME_SIGN_IN") == "fail"
            };
            string webRoot = Environment.GetEnvironmentVariable("GAME_WEB_ROOT");
            // An unset or empty GAME_WEB_ROOT leaves WebRoot as EngineSettings has it.
            if (!string.IsNullOrEmpty(webRoot)) settings.WebRoot = webRoot;
            return settings;
        }

        /// <summary>Carries out one command line; false once the game has quit.</summary>
        public bool Execute(string line)
        {
            // Runs of spaces collapse, so "click  Play" still reads as two words.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped and keep the session going.
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            try
            {
                switch (words[0])
                {
                    case "wait":
                        Engine.Wait(Seconds(words, 1, 0));
                        break;
                    case "click":
                        Click(words[1]);
                        break;
                    case "type":
                        // Everything after the field name is the text, rejoined with single
                        // spaces.
                        Type(words[1], string.Join(" ", words.Skip(2)));
                        break;
                    case "key":
                        // Without a duration the key is held one frame, e.g. 1/60 s at 60 frames
                        // per second; an unknown key name makes Enum.Parse throw
                        // ArgumentException.
                        Engine.PressKey(Enum.Parse<KeyCode>(words[1]), Seconds(words, 2, 1f / Engine.FramesPerSecond));
                        break;
                    case "touch":
                        Engine.Touch(Number(words[1]), Number(words[2]), Seconds(words, 3, 0));
                        break;
                    case "show":
                        Engine.Print(Show());
                        break;
                    case "pause":
                        Engine.ApplicationPause(true);
                        break;
                    case "resume":
                        Engine.ApplicationPause(false);
                        break;
                    case "quit":
                        Engine.ApplicationQuit();
                        // The only command that returns false, which ends the session.
                        return false;
                    default:
                        Engine.Print("commands: wait S, click NAME, type NAME TEXT, key KEY [S], touch X Y [S], show, pause, resume, quit");
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Engine.Print("cannot read '" + line.Trim() + "': " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// Invariant culture, so 0.5 reads the same whatever the machine's locale.
        /// </summary>
        static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        /// <summary>
        /// Optional argument at index: "wait 2" gives 2, while "wait" alone gives the fallback 0.
        /// </summary>
        static float Seconds(string[] words, int index, float otherwise) => words.Length > index ? Number(words[index]) : otherwise;

        /// <summary>
        /// activeInHierarchy, so an object under an inactive parent counts as hidden.
        /// </summary>
        static IEnumerable<GameObject> Active => Engine.Objects.Where(o => o.activeInHierarchy);

        void Click(string name)
        {
            // The first active object with that name that has a Button; same-named objects without
            // one are skipped.
            Button button = Active.Where(o => o.name == name).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button == null) Engine.Print("no active button " + name);
            else if (!button.interactable) Engine.Print("button " + name + " is not interactable");
            else
            {
                Engine.Print("[click] " + name);
                // Invoking onClick runs the listeners directly, without going through pointer
                // input.
                button.onClick.Invoke();
            }
        }

        /// <summary>Types into the active input field (or sets the toggle) named so, or of the row labelled so.</summary>
        void Type(string name, string text)
        {
            foreach (GameObject go in Active)
            {
                // Also matches by label: the first Text found under the parent, such as the Label
                // of a save debugger row whose Value sibling holds the input.
                bool labelled = go.transform.parent != null && go.transform.parent.GetComponentInChildren<Text>() is Text label && label.text == name;
                if (go.name != name && !labelled) continue;
                // An input field on the object is used before a toggle.
                if (go.GetComponent<InputField>() is InputField field)
                {
                    field.text = text;
                    Engine.Print("[type] " + name + " = " + text);
                    return;
                }
                if (go.GetComponent<Toggle>() is Toggle toggle)
                {
                    // Toggles take true or false; anything else throws FormatException, which
                    // Execute reports.
                    toggle.isOn = bool.Parse(text);
                    Engine.Print("[type] " + name + " = " + toggle.isOn);
                    return;
                }
            }
            Engine.Print("no active input " + name);
        }

        /// <summary>The screen as text: the scene and game state, each active object with what it shows, the player and the level.</summary>
        public string Show()
        {
            var s = new StringBuilder();
            GameManager game = UnityEngine.Object.FindObjectOfType<GameManager>();
            SaveManager save = UnityEngine.Object.FindObjectOfType<SaveManager>();
            // First line: scene, game state (or - without a GameManager), time, and gems once save
            // data exists.
            s.Append("== scene " + Engine.ActiveScene + " | state " + (game != null ? game.GetState().ToString() : "-"));
            s.Append(" | time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
            if (save != null && save.saveData != null) s.Append(" | gems " + save.saveData.NumGems);
            s.AppendLine();

            AudioManager audio = UnityEngine.Object.FindObjectOfType<AudioManager>();
            if (audio != null && audio.GetComponent<AudioSource>() is AudioSource music)
            {
                // The music line appears only when an AudioManager with an AudioSource exists, and
                // then also lists the mixer's exposed values.
                s.Append("music " + (music.clip != null ? music.clip.name : "none") + (music.isPlaying ? " playing at " + music.time.ToString("0.0", CultureInfo.InvariantCulture) + " s" : " stopped"));
                s.AppendLine(" | mixer " + string.Join(" ", audio.mixer.exposed.Select(kv => kv.Key + " " + kv.Value)));
            }

            GamePlayManager play = UnityEngine.Object.FindObjectOfType<GamePlayManager>();
            PlayerManager player = UnityEngine.Object.FindObjectOfType<PlayerManager>();
            // The level line needs a GamePlayManager with a current level; progress and best are
            // shown as whole percentages.
            if (play != null && play.currentLevel != null)
            {
                LevelManager level = play.currentLevel;
                s.Append("level " + level.levelObject.ID + " | progress " + Percent(level.GetPercentaje()) + " best " + Percent(play.GetBestPercentaje()));
                s.AppendLine(" | gems " + play._nPickUpGems + " stars " + play.GetStars() + "/2 | attempt " + level.textAttempsNum.text + (play.GetIsPaused() ? " | paused" : "") + (play.GetIsLevelCompleted() ? " | completed" : ""));
            }
            if (player != null)
            {
                Vector3 p = player.transform.position;
                s.AppendLine("player at " + p.x.ToString("0.00", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0.00", CultureInfo.InvariantCulture) + " | colour " + player.colorType + (player.IsPlaying() ? " | running" : " | not running"));
            }

            if (Engine.GuiLabels.Count > 0) s.AppendLine("on screen: " + string.Join(" | ", Engine.GuiLabels));
            // Only roots that are themselves active are walked; Describe skips inactive children
            // too, so the tree matches what Active sees.
            foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf))
                Describe(root, 0, s);
            // Ends with the names of active, interactable buttons: the ones Click would accept.
            s.Append("buttons: " + string.Join(", ", Active.Where(o => o.GetComponent<Button>() is Button b && b.interactable).Select(o => o.name)));
            return s.ToString();
        }

        /// <summary>
        /// Rounds to a whole percent: 0.456 becomes 46%.
        /// </summary>
        static string Percent(float f) => Mathf.RoundToInt(f * 100) + "%";

        /// <summary>
        /// Writes one line per object, indented two spaces per depth, listing what its components
        /// show, then recurses into active children.
        /// </summary>
        static void Describe(GameObject go, int depth, StringBuilder s)
        {
            var parts = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
                switch (c)
                {
                    // TMP text turns its line breaks into " | " so each object stays on one line,
                    // and shows alpha only when not opaque.
                    case TMP_Text t:
                        parts.Add("\"" + t.text.Replace("\n", " | ") + "\"" + Alpha(t.color));
                        break;
                    case Text t:
                        parts.Add("\"" + t.text + "\"");
                        break;
                    case Image i:
                        // An override sprite, when set, is what the Image shows.
                        Sprite sprite = i.overrideSprite ?? i.sprite;
                        if (sprite != null) parts.Add("sprite " + sprite.name);
                        if (i.fillAmount < 1) parts.Add("fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                        if (!i.enabled) parts.Add("image hidden");
                        // Trimmed because the part separator already adds spaces; an opaque colour
                        // gives an empty part, dropped below.
                        parts.Add(Alpha(i.color).Trim());
                        break;
                    case SpriteRenderer r:
                        parts.Add((r.sprite != null ? "sprite " + r.sprite.name : "no sprite") + (r.enabled ? "" : " hidden"));
                        break;
                    case Button b:
                        parts.Add(b.interactable ? "[button]" : "[button, not interactable]");
                        break;
                    case Toggle t:
                        parts.Add("[toggle " + (t.isOn ? "on]" : "off]"));
                        break;
                    case InputField f:
                        parts.Add("[input \"" + f.text + "\"]");
                        break;
                    case Slider sl:
                        parts.Add("slider " + sl.value.ToString("0.00", CultureInfo.InvariantCulture));
                        break;
                    case CanvasGroup g:
                        parts.Add("alpha " + g.alpha.ToString("0.##", CultureInfo.InvariantCulture));
                        break;
                    // Particles, sounds and animators are listed only when playing or holding
                    // triggers.
                    case ParticleSystem ps when ps.isPlaying:
                        parts.Add("particles playing");
                        break;
                    case AudioSource a when a.isPlaying:
                        parts.Add("sound " + a.clip.name + " playing");
                        break;
                    case Animator an when an.triggers.Count > 0:
                        parts.Add("animator " + string.Join(", ", an.triggers));
                        break;
                }
            Vector3 scale = go.transform.localScale;
            // Only x is printed, though a change in y alone also adds the part.
            if (scale.x != 1 || scale.y != 1) parts.Add("scale " + scale.x.ToString("0.##", CultureInfo.InvariantCulture));
            // Only roots are checked for being kept between scenes; the note goes first.
            if (depth == 0 && Engine.IsKept(go)) parts.Insert(0, "(kept between scenes)");
            s.Append(new string(' ', depth * 2)).Append(go.name);
            foreach (string part in parts.Where(p => p.Length > 0)) s.Append("  ").Append(part);
            s.AppendLine();
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, s);
        }

        /// <summary>
        /// Empty for opaque colours; alpha 0.5 gives " alpha 0.5".
        /// </summary>
        static string Alpha(Color c) => c.a < 1 ? " alpha " + c.a.ToString("0.##", CultureInfo.InvariantCulture) : "";
    }
}
