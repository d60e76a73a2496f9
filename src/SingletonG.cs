using UnityEngine;

/// <summary>
/// Caches the first object of type T found in the scene. While none is found, each access searches
/// again and returns null.
/// </summary>
public abstract class SingletonG <T> : MonoBehaviour
    where T : SingletonG<T> 
{
    private static T instance_ = null;

    protected SingletonG()
    {
    }

    public static T Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = FindObjectOfType(typeof(T)) as T;
            }
            return instance_;
        }
    }
}
