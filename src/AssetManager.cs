using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serves assets by Resources path, synchronously, so the table managers can read their XML from a
/// static initialiser. Each asset is loaded once and kept; a path with no asset returns null and is
/// tried again on the next call. The implicit public constructor serves SingletonT's new().
/// </summary>
public class AssetManager : SingletonT<AssetManager>
{
    private Dictionary<string, UnityEngine.Object> mCache = new Dictionary<string, UnityEngine.Object>();

    public UnityEngine.Object GetObject(string path)
    {
        UnityEngine.Object asset;
        if (mCache.TryGetValue(path, out asset))
        {
            return asset;
        }

        asset = Resources.Load(path);
        if (asset != null)
        {
            mCache.Add(path, asset);
        }
        return asset;
    }
}
