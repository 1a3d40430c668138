// Stand-in for what Unity draws and plays: renderers, sprites, textures, materials, camera, canvas, animator, particles, audio and IMGUI. They keep state only.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        // Reading material gives this renderer its own copy, as Unity does.
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = sharedMaterial != null ? new Material(sharedMaterial) : new Material("Default");
                    sharedMaterial = _material;
                }
                return _material;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// Ignores rect, pivot and pixelsPerUnit, which Unity keeps on the sprite. Only the texture
        /// and the texture's name are stored.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, name = texture.name };
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Ignores textureFormat and mipChain, which Unity uses for the pixel layout and the
        /// mipmaps. Only the size is kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            name = "Texture2D";
        }

        /// <summary>
        /// The body is empty in this stub, so the texture is left unchanged. Unity's version copies
        /// pixels from the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Does nothing here. In Unity this uploads the texture's changed pixels to the graphics
        /// card.
        /// </summary>
        public void Apply() { }
    }

    public static class ImageConversion
    {
        /// <summary>A blank PNG of the texture's size.</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < tex.height; y++) raw.Write(new byte[1 + tex.width * 3]);
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            WriteInt(header, tex.width);
            WriteInt(header, tex.height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(Stream s, int v) => s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(s, (int)~crc);
        }
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public Color color { get; set; } = Color.white;

        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;

        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                    if (c is Camera cam && !c.destroyed && cam.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return cam;
                return null;
            }
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        /// <summary>
        /// Only appends the name to triggers, and nothing here clears that list. Unity sets a
        /// trigger parameter of the animation state machine instead, and the machine resets it once
        /// a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool colorOverLifetimeEnabled { get; internal set; }
        public MinMaxGradient colorOverLifetimeColor { get; internal set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        /// <summary>A handle: setting a property on a copy changes the system.</summary>
        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem system;

            internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.colorOverLifetimeEnabled; set => system.colorOverLifetimeEnabled = value; }

            public MinMaxGradient color { get => system.colorOverLifetimeColor; set => system.colorOverLifetimeColor = value; }
        }

        public struct MinMaxGradient
        {
            public Gradient gradientMin, gradientMax;

            public MinMaxGradient(Gradient min, Gradient max) { gradientMin = min; gradientMax = max; }

            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient, gradient);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(float length) { this.length = length; }

        /// <summary>The length a WAV header gives: data size over bytes a second.</summary>
        internal AudioClip(byte[] wav)
        {
            int byteRate = BitConverter.ToInt32(wav, 28);
            for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
                if (wav[i] == 'd' && wav[i + 1] == 'a' && wav[i + 2] == 't' && wav[i + 3] == 'a')
                    length = (float)BitConverter.ToInt32(wav, i + 4) / byteRate;
        }
    }

    public class AudioSource : Behaviour
    {
        bool paused;

        public AudioClip clip { get; set; }
        public float time { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            paused = false;
            isPlaying = clip != null;
        }

        public void Stop()
        {
            paused = false;
            isPlaying = false;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            if (paused) isPlaying = true;
            paused = false;
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying || clip == null) return;
            time += seconds;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else
            {
                Stop();
                time = 0;
            }
        }
    }

    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();

        /// <summary>
        /// Draws nothing and ignores position and style; it only appends the text to labels. Unity
        /// draws the label on screen.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }
}
