using UnityEngine;

/// <summary>
/// A cut scene trigger box of a map (the map list's CSTrigger column): its name, centre and size.
/// </summary>
public struct MapTriggerInfo
{
    public string name;
    public Vector3 pos;
    public Vector3 scale;

    public MapTriggerInfo(string name, Vector3 pos, Vector3 scale)
    {
        this.name = name;
        this.pos = pos;
        this.scale = scale;
    }
}
