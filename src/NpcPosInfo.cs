using UnityEngine;

/// <summary>
/// Finds an NPC by template id and map, with no coordinates.
/// </summary>
public struct NpcPosInfo
{
    public string desc;     // NPC别名备注
    public string varMap;   // Player所在的map
    public int npcTempId;   // NPC的tableID
    public int serverId;    // NPC所在服务器ID
}
