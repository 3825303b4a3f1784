using System;
using UnityEngine;

/// <summary>
/// Resources to trace while debugging loads: ResourceManager logs each step of a load whose
/// bundle (and asset, unless res is empty) is listed here.
/// </summary>
public class ResourceWatch : MonoBehaviour
{
    [Serializable]
    public class Watch
    {
        public string ab;
        public string res;
    }

    public static ResourceWatch instance;
    public Watch[] watches;

    void Awake()
    {
        instance = this;
    }
}
