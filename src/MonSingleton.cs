/*
 * Base for MonoBehaviour singletons: each Awake sets the static instance to the newest object and
 * destroys the previous instance's whole GameObject.
 */
using System;
using UnityEngine;

public class MonSingleton<T> : MonoBehaviour where T :MonoBehaviour
{
    public static T instance { get; private set; }

    protected virtual void Awake()
    {
        if (instance != null)
        {
            T obj = instance;
            UnityEngine.Object.Destroy(obj.gameObject);

            Debug.LogWarning(string.Format("Duplicated {0} instance. Destroy the old class.", typeof(T)));
        }
        instance = this as T;
    }
}
