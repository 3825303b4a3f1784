using UnityEngine;

/// <summary>
/// The player's map, position and server.
/// </summary>
public struct PosInfo
{
    public string desc;     // NPC别名备注
    public string varMap;   // Player所在的map
    public int posX;        // player位置X
    public int posY;        // player位置Y
    public int serverId;    // Player所在服务器ID
}
