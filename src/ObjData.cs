/*
 * Value struct describing a scene object: its ObjKind, lifetime, class name, directions and effect
 * asset names.
 */
using UnityEngine;

public struct ObjData
{
    public string name;
    public ObjKind kind;
    public float lifeTime;
    public string className;
    public int totalDir;
    public int curDir;
    public string DropFile;
    public string effectAssetBundleName;
    public string effectName;
}
