// Helpers the scene builders use to lay out objects and set inspector values, as a scene file would hold them.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    static class Build
    {
        /// <summary>
        /// Parents with worldPositionStays false, so the child keeps its local transform values
        /// instead of being moved to hold its world position; an inactive object is deactivated
        /// only after it is parented.
        /// </summary>
        public static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Sets the local position, so coordinates are relative to the parent. It returns the same
        /// object so calls chain, as in Obj(...).At(x, y).Add&lt;T&gt;().
        /// </summary>
        public static GameObject At(this GameObject go, float x, float y, float z = 0)
        {
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// The init callback runs on the new component before Add returns, so builders can fill its
        /// fields in one expression; with no callback, the component is returned just as it was
        /// added.
        /// </summary>
        public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
        {
            T c = go.AddComponent<T>();
            init?.Invoke(c);
            return c;
        }

        /// <summary>Sets a private serialized field, as the inspector does.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        public static Canvas Canvas(string name, GameObject parent = null, bool active = true) => Obj(name, parent, active).Add<Canvas>();

        /// <summary>A panel that opens and closes by scaling and fading.</summary>
        public static PanelInOutAnimation Panel(string name, GameObject parent)
        {
            GameObject go = Obj(name, parent);
            go.Add<CanvasGroup>();
            return go.Add<PanelInOutAnimation>();
        }

        public static TextMeshProUGUI Text(string name, GameObject parent, string text = "", bool active = true) =>
            Obj(name, parent, active).Add<TextMeshProUGUI>(t => t.text = text);

        public static Image Image(string name, GameObject parent, Sprite sprite = null, bool active = true) =>
            Obj(name, parent, active).Add<Image>(i => i.sprite = sprite);

        public static Button Button(string name, GameObject parent, params UnityAction[] onClick)
        {
            GameObject go = Obj(name, parent);
            // The Image is added before the Button. Listeners are added in argument order, so a
            // click runs them in that order, as when SkinsBack calls the shop's Back before the
            // menu's OpenBack.
            go.Add<Image>();
            Button button = go.Add<Button>();
            foreach (UnityAction call in onClick) button.onClick.AddListener(call);
            return button;
        }

        /// <summary>
        /// Each sprite covers the whole of a new 1x1 texture with a centred pivot at 100 pixels per
        /// unit, so it is 0.01 units on a side.
        /// </summary>
        public static Sprite Sprite(string name) =>
            UnityEngine.Sprite.Create(new Texture2D(1, 1, TextureFormat.RGBA32, false) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100);
    }
}
