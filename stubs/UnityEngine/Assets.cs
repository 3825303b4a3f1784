// Stands in for the Unity engine (no Unity here): TextAsset, Resources and AssetBundle reading files under res/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Assets.DecodeText(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object result;
        public Object asset { get { return result; } }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance) { return Assets.LoadUnder(EngineLoop.ResourceRoot, path, systemTypeInstance); }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset is loaded at once, before the request is returned, so asset is already
            // set; Unity loads in the background and fills it in when done.
            var r = new ResourceRequest { result = Load(path, type) };
            EngineLoop.AddPending(r);
            return r;
        }
        public static void UnloadAsset(Object assetToUnload) { Assets.Forget(assetToUnload); }
        /// <summary>
        /// Nothing is unloaded here, unlike Unity, which frees assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); EngineLoop.AddPending(op); return op; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object result;
        public Object asset { get { return result; } }
        internal Object[] all;
        public Object[] allAssets { get { return all ?? (result == null ? new Object[0] : new[] { result }); } }
    }

    public class AssetBundleCreateRequest : AsyncOperation { }

    // A bundle is a folder (or a file whose name, less its extension, is a folder) under res/; its assets load like Resources.
    public class AssetBundle : Object
    {
        string folder, file;
        byte[] content;

        public static AssetBundle LoadFromFile(string path) { return Open(path); }
        /// <summary>
        /// The bytes are kept as they are and served only as a TextAsset main asset; Unity parses
        /// them as bundle data and returns null when they are not a bundle.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : new AssetBundle { content = binary, name = "memory" }; }


        static AssetBundle Open(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (path.StartsWith("file://")) path = path.Substring(7);
            if (!Path.IsPathRooted(path)) path = Path.Combine(EngineLoop.ResourceRoot, path);
            string dir = Directory.Exists(path) ? path : Assets.StripExtension(path);
            if (Directory.Exists(dir)) return new AssetBundle { folder = dir, name = Path.GetFileName(path) };
            if (File.Exists(path)) return new AssetBundle { content = File.ReadAllBytes(path), name = Path.GetFileName(path), folder = Path.GetDirectoryName(path), file = path };
            return null;
        }

        public Object mainAsset { get { return content != null ? new TextAsset(content) { name = name } : null; } }

        public bool Contains(string assetName) { return LoadAsset(assetName, typeof(Object)) != null; }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(AssetBundleManifest) && file != null && File.Exists(file + ".manifest")) return AssetBundleManifest.Parse(File.ReadAllLines(file + ".manifest"));
            if (folder == null) return content != null && typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object) ? mainAsset : null;
            return Assets.LoadUnder(folder, Assets.StripExtension(name), type);
        }
        [Obsolete] public Object Load(string name) { return LoadAsset(name); }
        [Obsolete] public Object Load(string name, Type type) { return LoadAsset(name, type); }
        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { var r = new AssetBundleRequest { result = LoadAsset(name, type) }; EngineLoop.AddPending(r); return r; }
        public AssetBundleRequest LoadAllAssetsAsync() { return LoadAllAssetsAsync(typeof(Object)); }
        public AssetBundleRequest LoadAllAssetsAsync(Type type) { var r = new AssetBundleRequest { all = LoadAllAssets(type) }; r.result = r.all.Length > 0 ? r.all[0] : null; EngineLoop.AddPending(r); return r; }
        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
        public T[] LoadAllAssets<T>() where T : Object { return Array.ConvertAll(LoadAllAssets(typeof(T)), o => (T)o); }
        public Object[] LoadAllAssets(Type type)
        {
            var l = new List<Object>();
            foreach (string n in GetAllAssetNames()) { Object o = LoadAsset(n, type); if (o != null) l.Add(o); }
            return l.ToArray();
        }
        public string[] GetAllAssetNames()
        {
            if (folder == null || !Directory.Exists(folder)) return new string[0];
            return Array.ConvertAll(Directory.GetFiles(folder, "*", SearchOption.AllDirectories), f => Path.GetRelativePath(folder, f).Replace('\\', '/'));
        }
        /// <summary>
        /// The flag is ignored and assets already loaded from the bundle stay alive; Unity destroys
        /// them when the flag is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { DestroyNow(); }
    }

    // Read from Unity's own text manifest (<bundle>.manifest: "Name: x" entries, each with "Dependency_N: y" lines).
    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, List<string>> deps = new Dictionary<string, List<string>>();
        internal static AssetBundleManifest Parse(string[] lines)
        {
            var m = new AssetBundleManifest { name = "AssetBundleManifest" };
            List<string> current = null;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string key = line.Substring(0, colon).Trim(), val = line.Substring(colon + 1).Trim();
                if (key == "Name" && val.Length > 0) m.deps[val] = current = new List<string>();
                else if (key.StartsWith("Dependency_") && current != null) current.Add(val);
            }
            return m;
        }
        public string[] GetAllAssetBundles() { return new List<string>(deps.Keys).ToArray(); }
        public string[] GetDirectDependencies(string assetBundleName) { return deps.TryGetValue(assetBundleName, out var l) ? l.ToArray() : new string[0]; }
        public string[] GetAllDependencies(string assetBundleName)
        {
            var all = new List<string>();
            var todo = new Stack<string>(GetDirectDependencies(assetBundleName));
            while (todo.Count > 0) { string d = todo.Pop(); if (all.Contains(d)) continue; all.Add(d); foreach (string x in GetDirectDependencies(d)) todo.Push(x); }
            return all.ToArray();
        }
    }

    static class Assets
    {
        static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".lua", ".tsv", ".html", ".htm", ".yaml", ".fnt" };

        internal static string StripExtension(string p)
        {
            string ext = Path.GetExtension(p);
            return ext.Length > 0 ? p.Substring(0, p.Length - ext.Length) : p;
        }

        internal static string DecodeText(byte[] data)
        {
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, skip, data.Length - skip);
        }

        internal static string FindFile(string root, string path, string[] exts)
        {
            string basePath = Path.Combine(root, path);
            foreach (string e in exts) if (File.Exists(basePath + e)) return basePath + e;
            if (File.Exists(basePath)) return basePath;
            return null;
        }

        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The same path and type give back the same asset while it lives, as the engine does.
        internal static Object LoadUnder(string root, string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (type == null) type = typeof(Object);
            string key = root + "|" + path + "|" + type.FullName;
            lock (loaded)
            {
                if (loaded.TryGetValue(key, out Object o) && o) return o;
                o = LoadFresh(root, path.Replace('\\', '/'), type);
                if (o != null) loaded[key] = o;
                return o;
            }
        }

        internal static void Forget(Object asset)
        {
            lock (loaded) foreach (var kv in new List<KeyValuePair<string, Object>>(loaded)) if (ReferenceEquals(kv.Value, asset)) loaded.Remove(kv.Key);
        }

        static Object LoadFresh(string root, string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type))
            {
                string f = FindFile(root, path, textExtensions);
                if (f != null) return new TextAsset(File.ReadAllBytes(f)) { name = name };
                if (type != typeof(Object)) return null;
            }
            if (type == typeof(AssetBundleManifest))
            {
                string f = FindFile(root, path, new[] { ".manifest" });
                return f == null ? null : AssetBundleManifest.Parse(File.ReadAllLines(f));
            }
            bool component = typeof(Component).IsAssignableFrom(type);
            if (type == typeof(Object) || type == typeof(GameObject) || component)
            {
                string f = FindFile(root, path, new[] { ".prefab.json" });
                if (f != null) { GameObject go = Prefabs.Load(f); return component ? go.GetComponent(type) : go; }
                if (type != typeof(Object)) return null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var so = ScriptableObject.CreateInstance(type);
                so.name = name;
                string f = FindFile(root, path, new[] { ".asset.json" });
                if (f != null) Prefabs.FillFromFile(so, f);
                // An instance is returned even when no .asset.json file exists; Unity's
                // Resources.Load gives null for a missing path.
                return so;
            }
            // Any other type gives a placeholder even when no file exists at the path, where Unity
            // would return null.
            if (type != typeof(Object)) return Placeholder(type, name);
            string any = FindFile(root, path, new[] { ".png", ".jpg", ".tga", ".mat", ".wav", ".ogg", ".mp3", ".anim", ".shader" });
            return any == null ? null : Placeholder(TypeForExtension(Path.GetExtension(any)), name);
        }

        static Type TypeForExtension(string ext)
        {
            switch (ext)
            {
                case ".png": case ".jpg": case ".tga": return typeof(Texture2D);
                case ".mat": return typeof(Material);
                case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
                case ".anim": return typeof(AnimationClip);
                default: return typeof(Shader);
            }
        }

        /// <summary>
        /// Placeholders carry no data from disk: textures are 1x1, materials have no shader, and
        /// other types are bare new instances, unlike the real assets Unity loads.
        /// </summary>
        static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(Font)) return new Font(name);
            if (typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(GameObject)) return null;
            var o = (Object)Cloner.New(type);
            o.name = name;
            return o;
        }
    }
}
