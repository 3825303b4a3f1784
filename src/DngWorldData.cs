using UnityEngine;

/// <summary>
/// The asset type that DngWorldManager loads: a dungeon's world data.
/// </summary>
public class DngWorldData : ScriptableObject
{
}
