// Stand-in for Unity's yield instructions, AsyncOperation and WWW; WWW reads the studio's servers from files under the web root and logs posts in the data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal float startTime;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW
    {
        byte[] bytes;

        public string url { get; }
        public string error { get; private set; }
        /// <summary>
        /// Always true, as the constructors finish the request at once, while Unity's WWW downloads
        /// in the background and is done only when the download ends.
        /// </summary>
        public bool isDone => true;
        public string text => bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes);

        public WWW(string url)
        {
            this.url = url;
            var uri = new Uri(url);
            string file = Path.Combine(Engine.Settings.WebRoot, uri.Host, uri.AbsolutePath.TrimStart('/'));
            if (File.Exists(file)) bytes = File.ReadAllBytes(file);
            else error = "404 Not Found";
            Engine.Print("[web] GET " + url + (error == null ? " -> 200" : " -> " + error));
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            string fields = string.Join("&", form.fields.Select(f => f.Key + "=" + Uri.EscapeDataString(f.Value)));
            Directory.CreateDirectory(Engine.Settings.DataDir);
            File.AppendAllText(Path.Combine(Engine.Settings.DataDir, "web-posts.log"), "POST " + url + " " + fields + "\n");
            bytes = new byte[0];
            Engine.Print("[web] POST " + url + " " + fields);
        }

        /// <summary>The image's size is read from its PNG header.</summary>
        public Texture2D texture
        {
            get
            {
                bool png = bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                int w = png ? bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19] : 8;
                int h = png ? bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23] : 8;
                return new Texture2D(w, h, TextureFormat.RGBA32, false) { name = Path.GetFileName(new Uri(url).AbsolutePath) };
            }
        }
    }
}
