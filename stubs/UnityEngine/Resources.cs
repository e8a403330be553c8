// Stand-in for the Unity engine (UnityEngine): Resources.Load and the asset types it returns (TextAsset, Sprite, AudioClip).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        // TextAsset: the file Resources/<path>.<any extension> beside the program. GameObject: the prefab the host
        // registered (Engine.RegisterPrefab). Any other asset (art, sound): a blank placeholder named after the path's
        // last part, the same object for the same path. A blank path gives null.
        public static T Load<T>(string path) where T : Object
        {
            if (string.IsNullOrWhiteSpace(path)) return null;
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object) && Engine.prefabs.ContainsKey(path))
                return Engine.prefabs.TryGetValue(path, out GameObject prefab) ? (T)(Object)prefab : null;
            if (typeof(Component).IsAssignableFrom(typeof(T)))
                return Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab.GetComponent<T>() : null;
            if (cache.TryGetValue((path, typeof(T)), out Object cached) && cached != null) return (T)cached;
            Object asset;
            if (typeof(T) == typeof(TextAsset) || typeof(T) == typeof(Object))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir)
                    ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault()
                    : null;
                if (file == null) return null;
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (typeof(T).IsAbstract) return null;
            else asset = (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            cache[(path, typeof(T))] = asset;
            return (T)asset;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] data) { this.data = data; }
        public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
        public byte[] bytes => data;
    }

    public sealed class Sprite : Object
    {
        // Local bounds of the sprite; a unit square unless the host sets it.
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
    }

    public sealed class AudioClip : Object { }
}
