// Plain stand-in for the Unity engine: Resources and TextAsset (registered prefabs, text files, blank placeholders).
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text)
        {
            m_Text = text;
        }

        public string text => m_Text;
    }

    public static class Resources
    {
        // A registered prefab first, then Resources/<path>.xml or .txt beside the program, else a blank placeholder
        // named after the path: an AudioClip under Sound/, a Texture2D under Texture(s)/, else a GameObject prefab.
        public static Object Load(string path)
        {
            if (EngineCore.ResourceCache.TryGetValue(path, out Object cached) && cached != null)
            {
                return cached;
            }
            Object loaded = LoadUncached(path);
            EngineCore.ResourceCache[path] = loaded;
            return loaded;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        private static Object LoadUncached(string path)
        {
            string assetName = Path.GetFileName(path);
            if (EngineCore.PrefabBuilders.TryGetValue(path, out Func<GameObject> build))
            {
                EngineCore.AssetDepth++;
                try
                {
                    return build();
                }
                finally
                {
                    EngineCore.AssetDepth--;
                }
            }
            foreach (string ext in new[] { ".xml", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = assetName };
                }
            }
            string top = path.Split('/')[0];
            if (top == "Sound")
            {
                return new AudioClip(assetName, 1f);
            }
            if (top == "Texture" || top == "Textures")
            {
                return new Texture2D { name = assetName };
            }
            EngineCore.AssetDepth++;
            try
            {
                return new GameObject(assetName) { m_Placeholder = true };
            }
            finally
            {
                EngineCore.AssetDepth--;
            }
        }
    }
}
