using UnityEngine;

/// <summary>
/// Marker of where the server places an NPC, shown when server positions are turned on; the
/// "NpcRes" prefab in Resources carries it and Npc moves it to each position the server sends.
/// </summary>
public class NpcRes : MonoBehaviour
{
}
