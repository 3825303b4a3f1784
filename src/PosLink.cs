/*
 * Parses a position link into a map area, editor coordinates and an optional server id, then walks
 * the player there or returns the world position. OnClick can attach a fight or collect callback
 * to the path. Both entry points fall back to the player's own position when the converted
 * position is at the origin.
 */
using System;
using UnityEngine;


public struct PosInfo
{
    public string desc;
    public string varMap;
    public int posX;
    public int posY;
    public int serverId;
}

public class PosLink
{


    /// <summary>
    /// "description,mapArea,posx,posy,serverId"
    /// </summary>
    /// <param name="link"></param>
    /// <returns></returns>
    public static PosInfo ParseLink(string link)
    {
        // At least four fields are needed. A fifth sets the server id, which otherwise stays 0.
        string[] ss = link.Split(',');
        PosInfo posInfo = new PosInfo();
        posInfo.desc = ss[0];
        posInfo.varMap = ss[1];
        posInfo.posX = System.Convert.ToInt32(ss[2]);
        posInfo.posY = System.Convert.ToInt32(ss[3]);
        if (ss.Length > 4)
            posInfo.serverId = System.Convert.ToInt32(ss[4]);
        return posInfo;
    }

    /// <summary>
    /// "/description,mapArea,posx,posy,serverId"
    /// </summary>
    public static void OnClick(string link, bool autoFight = false, bool autoCollect = false)
    {
        if (string.IsNullOrEmpty(link))
            return;

        PosInfo posInfo = ParseLink(link);
        int mapTempId = AutoPath.GetCampMapId(posInfo.varMap);
        Vector3 posTo = GameUtils.EditToUnityPosition(mapTempId, posInfo.posX, posInfo.posY);

        // 如果模板表里未配置位置
        if (posTo.magnitude <= 0.01)
        {
            // A converted vector within 0.01 of the origin counts as unset. The player's own NPC
            // position replaces it, or the origin is kept if there is no NPC.
            Npc npc = Player.me.GetNpc();
            if (npc != null)
                posTo =  npc.GetPosition();
        }

        MapPos toPos = new MapPos();
        toPos.mapId = mapTempId;
        toPos.posX = posTo.x;
        toPos.posY = posTo.z;

        // Fight wins: with both flags true only the fight callback is attached, and with neither
        // flag the path has no callback.
        if (autoFight)
        {
            AutoPath.GotoPos(toPos, new AutoPathCallBack(new AutoPathCallBack.Callback_AutoPath(AutoPath.CBFight), 0, eAutoPathTargetType.pos));           
        }
        else if (autoCollect)
        {
            AutoPath.GotoPos(toPos, new AutoPathCallBack(new AutoPathCallBack.Callback_AutoPath(AutoPath.CBCollect), 0, eAutoPathTargetType.pos));            
        }
        else
        {
            AutoPath.GotoPos(toPos);
        }
    }

    public static Vector3 ParsePos(string link)
    {
        PosInfo posInfo = ParseLink(link);
        int mapTempId = AutoPath.GetCampMapId(posInfo.varMap);
        Vector3 posTo = GameUtils.EditToUnityPosition(mapTempId, posInfo.posX, posInfo.posY);

        // 如果模板表里未配置位置
        if (posTo.magnitude <= 0.01)
        {
            Npc npc = Player.me.GetNpc();
            if (npc != null)
                posTo = npc.GetPosition();
        }
        return posTo;
    }
}
