/*
 * Asset holding a named array of sound effect definitions.
 */
using UnityEngine;

public class SfxDefCollection : ScriptableObject
{
    public SfxDefine[] allDefines;
    public string name;
}
