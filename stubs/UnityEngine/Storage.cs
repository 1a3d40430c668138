// Stand-in for Unity's storage: PlayerPrefs in a file of the data folder, JsonUtility over serialized fields, Resources from the folder beside the build, and the serializer's filling of fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Reset() => values = null;

        /// <summary>
        /// Writes the whole file on every change, here and in DeleteKey. Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset() => loaded.Clear();

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) && !path.StartsWith("/")
                    ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                    : null;
                if (file == null) return null;
                byte[] data = File.ReadAllBytes(file);
                // Only .wav files become AudioClips, and every other file becomes a TextAsset. So
                // a Load of a sprite, texture or prefab gives null here through the as cast below,
                // where Unity would load that asset. The wrong-typed TextAsset also stays cached
                // under that path.
                if (Path.GetExtension(file) == ".wav") asset = new AudioClip(data);
                else asset = new TextAsset { bytes = data };
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
            }
            return asset as T;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                WriteObject(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) where T : new()
        {
            var obj = new T();
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json ?? ""); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc) ReadObject(doc.RootElement, objectToOverwrite);
        }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Serializer.Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj));
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type type, object value)
        {
            if (type == typeof(string)) w.WriteStringValue((string)value ?? "");
            else if (type == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (type == typeof(float)) w.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type == typeof(double)) w.WriteRawValue(((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type.IsEnum) w.WriteNumberValue(Convert.ToInt64(value));
            else if (type.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(value));
            else if (Serializer.ElementType(type) is Type element)
            {
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value) WriteValue(w, element, item);
                w.WriteEndArray();
            }
            else if (value == null) WriteObject(w, Activator.CreateInstance(type));
            else WriteObject(w, value);
        }

        static void ReadObject(JsonElement e, object target)
        {
            if (e.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: an object was expected");
            foreach (FieldInfo f in Serializer.Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out JsonElement v))
                    f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target)));
        }

        static object ReadValue(JsonElement e, Type type, object current)
        {
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (type == typeof(float)) return e.GetSingle();
            if (type == typeof(double)) return e.GetDouble();
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(e.GetInt64(), type);
            if (Serializer.ElementType(type) is Type element)
            {
                var items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray()) items.Add(ReadValue(item, element, null));
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            object obj = current ?? Activator.CreateInstance(type);
            ReadObject(e, obj);
            return obj;
        }
    }

    /// <summary>What Unity's serializer sees of a type, and how it leaves fields after loading.</summary>
    internal static class Serializer
    {
        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
                        yield return f;
        }

        public static Type ElementType(Type type) =>
            type.IsArray ? type.GetElementType()
            : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0]
            : null;

        static bool IsSerializableClass(Type type) =>
            type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);

        /// <summary>Null serializable objects become new ones and null arrays and lists empty ones.</summary>
        public static void Fill(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                object value = f.GetValue(obj);
                if (value != null) continue;
                Type type = f.FieldType;
                if (type.IsArray) f.SetValue(obj, Array.CreateInstance(type.GetElementType(), 0));
                else if (ElementType(type) != null) f.SetValue(obj, Activator.CreateInstance(type));
                else if (IsSerializableClass(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(type);
                    Fill(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }
    }
}
