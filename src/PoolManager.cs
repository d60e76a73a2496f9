using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses objects made from Resources prefabs. Pop and the Get methods return active objects;
/// Push deactivates an object and keeps it for the next request of the same path. One lives in
/// the Lobby scene and one in the Stage scene.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager Instance = null;

    private Dictionary<string, GameObject> mPrefabDic = new Dictionary<string, GameObject>();
    // Inactive objects waiting for reuse, per Resources path.
    private Dictionary<string, List<GameObject>> mPoolDic = new Dictionary<string, List<GameObject>>();
    // Resources path of every object this pool made.
    private Dictionary<GameObject, string> mPathDic = new Dictionary<GameObject, string>();

    void Awake()
    {
        Instance = this;
    }

    public GameObject Pop(string _resourcePath, Transform _parent)
    {
        List<GameObject> pool;
        if (mPoolDic.TryGetValue(_resourcePath, out pool))
        {
            while (pool.Count > 0)
            {
                GameObject reuse = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
                // Objects destroyed while pooled (e.g. with their parent) compare equal to null.
                if (reuse == null)
                {
                    mPathDic.Remove(reuse);
                    continue;
                }
                reuse.transform.SetParent(_parent, false);
                reuse.SetActive(true);
                return reuse;
            }
        }

        GameObject prefab;
        if (!mPrefabDic.TryGetValue(_resourcePath, out prefab))
        {
            prefab = Resources.Load<GameObject>(_resourcePath);
            mPrefabDic.Add(_resourcePath, prefab);
        }

        GameObject clone = _parent == null ? Instantiate(prefab) : Instantiate(prefab, _parent);
        clone.name = prefab.name;
        clone.SetActive(true);
        mPathDic.Add(clone, _resourcePath);
        return clone;
    }

    /// <summary>
    /// An object this pool did not make is only deactivated.
    /// </summary>
    public void Push(GameObject _obj)
    {
        if (_obj == null)
        {
            return;
        }
        _obj.SetActive(false);

        string path;
        if (!mPathDic.TryGetValue(_obj, out path))
        {
            return;
        }
        List<GameObject> pool;
        if (!mPoolDic.TryGetValue(path, out pool))
        {
            pool = new List<GameObject>();
            mPoolDic.Add(path, pool);
        }
        if (!pool.Contains(_obj))
        {
            pool.Add(_obj);
        }
    }

    public Vehicle GetVehicle(string _prefabName)
    {
        return Pop(PathDef.MODEL + _prefabName, null).GetComponent<Vehicle>();
    }

    public Passenger GetPassenger(string _prefabName, Transform _parent)
    {
        return Pop(PathDef.MODEL + _prefabName, _parent).GetComponent<Passenger>();
    }

    public GameObject GetControlBus(string _prefabName)
    {
        return Pop(PathDef.MODEL + _prefabName, null);
    }
}
