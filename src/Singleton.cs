/*
 * Two lazy singleton holders: Singleton<T> builds T with new T() on first access and can be
 * replaced or cleared, while Module<T> builds T by reflection and disposes it on Destroy.
 */
using System;
using System.Reflection;

public class Singleton<T> where T:class ,new ()
{
    protected static T mInstance = null;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new T();
            }

            return mInstance;
        }
        set { mInstance = value; }
    }

    public virtual void Release()
    {
        mInstance = null;
    }
}
public static class Module<T> where T : class,IDisposable
{
    private static T _instance;
    public static T Instance
    {
        get { return _instance != null ? _instance : Create(); }
    }
    public static T Create()
    {
        if (_instance != null)
            return _instance;
        Type type = typeof(T);
        // Finds a parameterless constructor even if it is non-public, so T can keep its
        // constructor private; without one, ci is null and Invoke throws.
        ConstructorInfo ci = type.GetConstructor(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[0], new ParameterModifier[0]); 
        _instance = (T)ci.Invoke(new object[0]); 
        return _instance;
    }
    public static void Destroy()
    {
        if (_instance != null)
        {
            _instance.Dispose();
            _instance = default(T);
        }
    }
}
