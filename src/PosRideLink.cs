/*
 * Parses a ride link made of a description, an area, editor coordinates and a fly mode. OnClick
 * walks there with an area mask chosen by the fly mode, and ParsePos returns the world position.
 */
using System;
using UnityEngine;


public struct PosRideInfo
{
    public string desc;
    public string varMap;
    public int posX;
    public int posY;
    public int mFlyMode;
}

public class PosRideLink
{


    /// <summary>
    /// "description,mapArea,posx,posy,flyMode"
    /// </summary>
    /// <param name="link"></param>
    /// <returns></returns>
    public static PosRideInfo ParseLink(string link)
    {
        // All five fields are required, so a link without a fly mode throws.
        string[] ss = link.Split(',');
        PosRideInfo posInfo = new PosRideInfo();
        posInfo.desc = ss[0];
        posInfo.varMap = ss[1];
        posInfo.posX = System.Convert.ToInt32(ss[2]);
        posInfo.posY = System.Convert.ToInt32(ss[3]);
        posInfo.mFlyMode = System.Convert.ToInt32(ss[4]);
        return posInfo;
    }

    /// <summary>
    /// "/description,mapArea,posx,posy,flyMode"
    /// </summary>
    public static void OnClick(string link)
    {
        PosRideInfo posInfo = ParseLink(link);
        int mapTempId = AutoPath.GetCampMapId(posInfo.varMap);
        Vector3 posTo = GameUtils.EditToUnityPosition(mapTempId, posInfo.posX, posInfo.posY);

        // A fly mode above 0 selects mask 8 and anything else selects 1: 1 gives 8, and -1 gives
        // 1.
        int areaMask = posInfo.mFlyMode > 0 ? 8 : 1;
        MapPos toPos = new MapPos();
        toPos.mapId = mapTempId;
        toPos.posX = posTo.x;
        toPos.posY = posTo.z;
        toPos.areaMask = areaMask;
        AutoPath.GotoPos(toPos);
    }

    public static Vector3 ParsePos(string link)
    {
        // The fly mode is parsed but does not affect the returned position.
        PosRideInfo posInfo = ParseLink(link);
        int mapTempId = AutoPath.GetCampMapId(posInfo.varMap);
        Vector3 posTo = GameUtils.EditToUnityPosition(mapTempId, posInfo.posX, posInfo.posY);
        return posTo;
    }
}
