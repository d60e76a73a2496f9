/*
 * Lazily creates a MonoBehaviour singleton on a new GameObject that survives scene loads. Instance
 * and Create share the same lock and null check, so Create only forces the creation to happen
 * early.
 */
using UnityEngine;

public abstract class SingletonC<T> : MonoBehaviour
    where T : MonoBehaviour
{
    private static readonly object padlock_ = new object();
    private static T instance_ = null;

    protected SingletonC()
    {
    }

    public static T Instance
    {
        get
        {
            lock (padlock_)
            {
                if (instance_ == null)
                {
                    // The GameObject is named after the type's full name.
                    GameObject obj = new GameObject(typeof(T).ToString());
                    instance_ = obj.AddComponent<T>();
                    DontDestroyOnLoad(obj);
                }
                return instance_;
            }
        }
    }

    public static void Create()
    {
        lock (padlock_)
        {
            if (instance_ == null)
            {
                GameObject obj = new GameObject(typeof(T).ToString());
                instance_ = obj.AddComponent<T>();
                DontDestroyOnLoad(obj);
            }
        }
    }
}
