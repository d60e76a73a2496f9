/// <summary>
/// Lazily builds one non-Unity instance of T with its parameterless constructor, under a lock so
/// that concurrent first calls share one object.
/// </summary>
public abstract class SingletonT<T> where T : new()
{
    private static readonly object padlock_ = new object();
    private static T instance_ = default(T);

    protected SingletonT()
    { }

    public static T Instance
    {
        get
        {
            lock (padlock_)
            {
                if(instance_ == null)
                {
                    instance_ = new T();
                }
                return instance_;
            }
        }
    }
}
