/*
 * Parses a link naming a map and an NPC template, then finds the NPC of that template nearest the
 * player on that map. It either walks there with AutoPath.CBNpc on arrival or returns that NPC's
 * world position.
 */
using System;
using UnityEngine;



public struct NpcPosInfo
{
    public string desc;
    public string varMap;
    public int npcTempId;
    public int serverId;
}


public class NpcPosLink
{

    /// <summary>
    /// "description,mapArea,npcTempId,serverId" 显示该地图上距离主角最近的指定模板npc位置， serverId可选
    /// </summary>
    /// <param name="link"></param>
    /// <returns></returns>
    public static NpcPosInfo ParseLink(string link)
    {
        // At least three fields are required. The server id is optional and defaults to 0.
        string[] ss = link.Split(',');
        NpcPosInfo posInfo = new NpcPosInfo();
        posInfo.desc = ss[0];
        posInfo.varMap = ss[1];
        posInfo.npcTempId = System.Convert.ToInt32(ss[2]);
        if (ss.Length > 3)
            posInfo.serverId = System.Convert.ToInt32(ss[3]);

        return posInfo;
    }

    /// <summary>
    /// "npcpos,description,mapArea,npcTempId,serverId" 显示该地图上距离主角最近的指定模板npc位置， serverId可选
    /// </summary>
    public static void OnClick(string link)
    {
        if (string.IsNullOrEmpty(link))
            return;

        NpcPosInfo posInfo = ParseLink(link);

        int mapTempId = AutoPath.GetCampMapId(posInfo.varMap);
        // The position from MapManager goes straight into the MapPos without EditToUnityPosition,
        // whereas ParsePos converts it.
        MapNpcPosInfo nearNpcPos = MapManager.Instance.GetNearestNpcPos(mapTempId, posInfo.npcTempId, AutoPath.GetMyPos().posX, AutoPath.GetMyPos().posY);

        MapPos pos = new MapPos();
        pos.mapId = mapTempId;
        pos.posX = nearNpcPos.posX;
        pos.posY = nearNpcPos.posY;
        AutoPath.GotoPos(pos, new AutoPathCallBack(new AutoPathCallBack.Callback_AutoPath(AutoPath.CBNpc), posInfo.npcTempId, eAutoPathTargetType.npc));
    }

    public static Vector3 ParsePos(string link)
    {
        NpcPosInfo posInfo = ParseLink(link);

        int mapTempId = AutoPath.GetCampMapId(posInfo.varMap);
        MapNpcPosInfo nearNpcPos = MapManager.Instance.GetNearestNpcPos(mapTempId, posInfo.npcTempId, AutoPath.GetMyPos().posX, AutoPath.GetMyPos().posY);
        // Coordinates are truncated before conversion, so 12.7 becomes 12.
        return GameUtils.EditToUnityPosition(mapTempId, (int)nearNpcPos.posX, (int)nearNpcPos.posY);
    }
}
