// Stand-in for Unity's engine: asset bundles (a zip file whose entries are the assets) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] content;
        public TextAsset(string text) { content = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { content = bytes; }

        public string text => Encoding.UTF8.GetString(content);
        public byte[] bytes => content;
    }

    /// <summary>A zip archive: each file entry is an asset, its name the entry path lower-cased.</summary>
    public class AssetBundle : Object
    {
        ZipArchive archive;
        readonly Dictionary<string, ZipArchiveEntry> entries = new Dictionary<string, ZipArchiveEntry>();
        readonly List<Object> loaded = new List<Object>();

        /// <summary>Null, with an error logged, when the file is missing or not a bundle.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            try
            {
                var zip = ZipFile.OpenRead(path);
                var ab = new AssetBundle { archive = zip, name = Path.GetFileName(path).ToLowerInvariant() };
                foreach (var e in zip.Entries)
                    if (!e.FullName.EndsWith("/")) ab.entries[e.FullName.Replace('\\', '/').ToLowerInvariant()] = e;
                return ab;
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
            {
                Debug.LogError($"Unable to open archive file: {path}");
                return null;
            }
        }

        public string[] GetAllAssetNames() => new List<string>(entries.Keys).ToArray();

        /// <summary>The name matches an asset's path, its file name, or its file name without extension.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            if (archive == null || string.IsNullOrEmpty(name) || !typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            string n = name.Replace('\\', '/').ToLowerInvariant();
            foreach (var pair in entries)
            {
                string file = Path.GetFileName(pair.Key);
                if (pair.Key != n && file != n && Path.GetFileNameWithoutExtension(file) != n) continue;
                using var s = pair.Value.Open();
                var ms = new MemoryStream();
                s.CopyTo(ms);
                var asset = new TextAsset(ms.ToArray()) { name = Path.GetFileNameWithoutExtension(file) };
                loaded.Add(asset);
                return asset as T;
            }
            return null;
        }

        /// <summary>Closes the bundle (it then compares equal to null); with true, the assets loaded from it go too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            archive?.Dispose();
            archive = null;
            if (unloadAllLoadedObjects) foreach (var o in loaded) o.destroyed = true;
            loaded.Clear();
            destroyed = true;
        }
    }
}
