// Stands in for UnityEngine.Resources: text assets and ScriptableObjects from <DataPath>/Resources, host-registered prefabs, placeholder art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Converters = { new JsonStringEnumConverter() }
        };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // Null for a missing path, except Sprite and AudioClip, which get a placeholder named after the path's last part.
        public static Object Load(string path, Type type)
        {
            // Unlike Unity, which gives null for a missing asset, any path yields a placeholder
            // here, cached per type and path so repeated loads return the same object.
            if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                string key = type.Name + ":" + path;
                if (!cache.TryGetValue(key, out Object o))
                {
                    o = (Object)Activator.CreateInstance(type);
                    o.name = Path.GetFileName(path);
                    cache[key] = o;
                }
                return o;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string f = File(path, ".json");
                if (f == null) return null;
                // Each call deserializes a fresh object from the JSON file, so two loads of one
                // path give separate instances, unlike Unity, which returns the same loaded asset.
                Object so = (Object)JsonSerializer.Deserialize(System.IO.File.ReadAllText(f), type, json);
                so.name = Path.GetFileName(path);
                return so;
            }
            if (type == typeof(TextAsset)) return Text(path);
            GameObject t = Engine.Template(path);
            if (t != null)
            {
                if (type.IsInstanceOfType(t)) return t;
                if (typeof(Component).IsAssignableFrom(type)) return t.GetComponent(type);
                return null;
            }
            return type == typeof(Object) ? Text(path) : null;
        }

        static string File(string path, params string[] exts)
        {
            foreach (string e in exts)
            {
                string f = Path.Combine(Engine.DataPath, "Resources", path + e);
                if (System.IO.File.Exists(f)) return f;
            }
            return null;
        }

        static TextAsset Text(string path)
        {
            string f = File(path, ".json", ".txt", ".bytes");
            if (f == null) return null;
            return new TextAsset(System.IO.File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }

        // Registered prefabs under the folder, and the folder's placeholder sprites (RegisterSprites) when sprites are asked for.
        public static Object[] LoadAll(string path, Type type)
        {
            List<Object> r = new List<Object>();
            string folder = path.TrimEnd('/');
            // Unlike Unity, files in the folder are not read here: only registered prefabs and
            // counted placeholder sprites come back.
            if (type.IsAssignableFrom(typeof(Sprite)) && Engine.spriteCounts.TryGetValue(folder, out int n))
                for (int i = 0; i < n; i++) r.Add(Load(folder + "/" + Path.GetFileName(folder) + "_" + i, typeof(Sprite)));
            if (type.IsAssignableFrom(typeof(GameObject)))
                foreach (string p in new List<string>(Engine.prefabs.Keys))
                    if (p.StartsWith(folder + "/")) r.Add(Engine.Template(p));
            return r.ToArray();
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public byte[] bytes { get { return data; } }
        // UTF-8 without a byte-order mark.
        public string text { get { return new StreamReader(new MemoryStream(data), System.Text.Encoding.UTF8, true).ReadToEnd(); } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    // Placeholder art: a sprite with no pixels unless given a rect.
    public class Sprite : Object
    {
        public Rect rect;
        public float pixelsPerUnit = 100;
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }
}
