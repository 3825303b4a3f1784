/*
 * Parses a link naming a map position and an NPC template. It then either walks the player there
 * and passes the template id to AutoPath.CBNpc on arrival, or returns the converted world
 * position. Both paths share ParseLink and the lookup from area to map id.
 */
using System;
using UnityEngine;



public struct NpcPosExInfo
{
    public string desc;
    public string varMap;
    public int posX;
    public int posY;
    public int npcTemplateId;
    public int serverId;
    
    
}


public class NpcPosExLink
{

    /// <summary>
    /// "description,mapArea,posx,posy,npcTemplateId,serverId"
    /// </summary>
    /// <param name="link"></param>
    /// <returns></returns>
    public static NpcPosExInfo ParseLink(string link)
    {
        // At least five fields are required. The server id is optional and stays 0 when absent.
        string[] ss = link.Split(',');
        NpcPosExInfo posExInfo = new NpcPosExInfo();
        posExInfo.desc = ss[0];
        posExInfo.varMap = ss[1];
        posExInfo.posX = System.Convert.ToInt32(ss[2]);
        posExInfo.posY = System.Convert.ToInt32(ss[3]);
        posExInfo.npcTemplateId = System.Convert.ToInt32(ss[4]);
        if(ss.Length > 5)
            posExInfo.serverId = System.Convert.ToInt32(ss[5]);
        return posExInfo;
    }

    /// <summary>
    /// "/description,mapArea,posx,posy,npcTemplateId,serverId"
    /// </summary>
    public static void OnClick(string link)
    {        
        // Empty links do nothing here, while ParsePos has no such check and throws on null.
        if (string.IsNullOrEmpty(link))
            return;

        NpcPosExInfo posExInfo = ParseLink(link);
        int mapTempId = AutoPath.GetCampMapId(posExInfo.varMap);
        Vector3 posTo = GameUtils.EditToUnityPosition(mapTempId, posExInfo.posX, posExInfo.posY);

        MapPos toPos = new MapPos();
        toPos.mapId = mapTempId;
        // The world z coordinate becomes MapPos.posY.
        toPos.posX = posTo.x;
        toPos.posY = posTo.z;
        AutoPath.GotoPos(toPos, new AutoPathCallBack(new AutoPathCallBack.Callback_AutoPath(AutoPath.CBNpc), posExInfo.npcTemplateId, eAutoPathTargetType.npc));
    }

    public static Vector3 ParsePos(string link)
    {
        NpcPosExInfo posExInfo = ParseLink(link);
        int mapTempId = AutoPath.GetCampMapId(posExInfo.varMap);
        Vector3 posTo = GameUtils.EditToUnityPosition(mapTempId, posExInfo.posX, posExInfo.posY);
        return posTo;
    }
}
