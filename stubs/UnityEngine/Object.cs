// Stand-in for Unity's object model: Object (with its fake null), GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Gives the bare name; Unity's Object.ToString appends the type in brackets, such as
        /// "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.Destroy(obj, false);

        public static void DestroyImmediate(Object obj) => Engine.Destroy(obj, true);

        [Obsolete("use Destroy")]
        public static void DestroyObject(Object obj) => Engine.Destroy(obj, false);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null && go.transform.parent == null) go.scene = null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.components)
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) return t;
            return null;
        }

        /// <summary>
        /// Only a GameObject original is cloned; for a component original Unity clones its whole
        /// GameObject and returns the matching component, while here original as GameObject is null
        /// and no GameObject clone casts to a component T.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject clone = Engine.Clone(original as GameObject, parent);
            Engine.ActivateClone(clone);
            return clone as T;
        }

        /// <summary>
        /// The rotation is set as local rotation; Unity applies it as world rotation, so results
        /// differ under a rotated parent.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject clone = Engine.Clone(original as GameObject, parent);
            clone.transform.position = position;
            clone.transform.localRotation = rotation;
            Engine.ActivateClone(clone);
            return clone as T;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal string scene;
        bool _active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            isPrefab = Engine.assetMode > 0;
            scene = Engine.SceneForNewObjects;
            AddTransform(new Transform());
            if (isPrefab) return;
            Engine.objects.Add(this);
            Engine.Created(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeSelf => _active;

        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        void AddTransform(Transform t)
        {
            t.go = this;
            components.Insert(0, t);
            transform = t;
        }

        // UI components live on a RectTransform, as Unity's RequireComponent gives them.
        internal void UseRectTransform()
        {
            if (transform is RectTransform) return;
            Transform old = transform;
            var rect = new RectTransform();
            rect.CopyFrom(old);
            components.Remove(old);
            AddTransform(rect);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) { UseRectTransform(); return transform; }
            if (typeof(UI.Graphic).IsAssignableFrom(type) || type == typeof(Canvas) || type == typeof(CanvasGroup)) UseRectTransform();
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            Serializer.Fill(c);
            if (!isPrefab)
            {
                Engine.components.Add(c);
                if (activeInHierarchy) Engine.Activate(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf) continue;
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (was != activeInHierarchy) Engine.HierarchyActiveChanged(this, !was);
        }

        /// <summary>
        /// A tag no object carries gives null; Unity throws when the tag is not defined in its tag
        /// list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && !go.destroyed && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, startQueued, enabledCalled;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public override string name { get => go.name; set => go.name = value; }

        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();

        public T[] GetComponents<T>() => go.GetComponents<T>();

        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (go == null || go.isPrefab || !go.activeInHierarchy) return;
                if (value) Engine.Activate(this); else Engine.Deactivate(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = Activator.CreateInstance<T>();
            // Names the instance after its type; in Unity a new ScriptableObject's name is empty.
            so.name = typeof(T).Name;
            Serializer.Fill(so);
            return so;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }
}
