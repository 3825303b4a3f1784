using UnityEngine;

/// <summary>
/// Like NpcPosInfo, but it also carries a map position for the NPC.
/// </summary>
public struct NpcPosExInfo
{
    public string desc;			// 谁知道这是什么东西
    public string varMap;		// 地图地址
    public int posX;		    // 坐标X
    public int posY;		    // 坐标Y
    public int npcTemplateId;	// NPCid
    public int serverId;		// 生成服务器
}
