using System;
using UnityEngine;

/// <summary>
/// An object an avatar part carries, and the bone it hangs on.
/// </summary>
[Serializable]
public class BindObject
{
    public string boneName;
    public GameObject bindObject;
}
