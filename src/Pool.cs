using System.Collections.Generic;

#if DUPLICATE_DEFINITION // the same interface stands in Interfaces.cs
/// <summary>
/// 对象池接口
/// </summary>
public interface IPoolObjectInterface
{
    void Destroy();
    void ClearAllData();
}
#endif

/// <summary>
/// There is one shared pool per T, reached through GetInstance, because the constructor is private.
/// </summary>
public class CSPool<T> where T : IPoolObjectInterface, new()
{
    Queue<T> queue_ = new Queue<T>();

    int useCount_ = 0;
    int poolCount_ = 0;

    CSPool()
    {
    }

    public T Spawn()
    {
        T t;
        if (queue_.Count > 0)
        {
            poolCount_--;
            t = queue_.Dequeue();
        }
        else
        {
            t = new T();
        }
        useCount_++;
        return t;
    }

    public void Despawn(T arg)
    {
        poolCount_++;
        // Objects are cleared before queuing, so Spawn hands them out already reset. Nothing
        // checks for repeats, so despawning an object twice queues it twice.
        arg.ClearAllData();
        queue_.Enqueue(arg);
    }

    /// <summary>
    /// Destroys the oldest queued objects until only `above` remain. For example, 10 queued with
    /// above 3 destroys 7. Nothing happens if above is at least the count.
    /// </summary>
    public void ClearPool(int above)
    {
        for (int i = queue_.Count; i > above; i--)
        {
            T t = queue_.Dequeue();
            t.Destroy();
        }
    }

    public int GetUseCount()
    {
        return useCount_;
    }

    public int GetPoolCount()
    {
        return poolCount_;
    }

    public int GetAllInstanceCount()
    {
        return useCount_ + poolCount_;
    }

    private static CSPool<T> instance_ = new CSPool<T>();

    public static CSPool<T> GetInstance()
    {
        return instance_;
    }
}
