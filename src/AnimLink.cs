/*
 * Parses a comma-separated link into an animation id, map key and edit-space X/Y, converts that
 * point to a Unity position on the resolved map, and then either starts auto-pathing there with an
 * animation callback (OnClick) or just returns the position (ParsePos).
 */
using System;
using UnityEngine;


public class AnimLink
{
    public static AnimInfo ParseLink(string link)
    {
        // Needs at least four fields in the order animation id, map key, X, Y; for example
        // "5,k,120,80" gives animId 5 at (120, 80).
        string[] arrLinks = link.Split(',');
        return new AnimInfo
        {
            animId = Convert.ToInt32(arrLinks[0]),//动画id
            varMap = arrLinks[1], //地图Key
            posX = Convert.ToInt32(arrLinks[2]), //目的地X轴坐标
            posY = Convert.ToInt32(arrLinks[3]),//目的地Y轴坐标
        };
    }

    public static void OnClick(string link)
    {
        AnimInfo animInfo = ParseLink(link);
        int mapId = AutoPath.GetCampMapId(animInfo.varMap);
        // A map id of zero or less means the key did not resolve, so only an error is logged.
        if (mapId > 0)
        {
            Vector3 unityPos = GameUtils.EditToUnityPosition(mapId, animInfo.posX, animInfo.posY);
            MapPos target = new MapPos()
            {
                mapId = mapId,
                posX = unityPos.x,
                posY = unityPos.z,
            };
            AutoPath.GotoPos(target, new AutoPathCallBack(AutoPath.CBAnim, animInfo.animId, eAutoPathTargetType.pos));
        }
        else
        {
            Debug.LogError(string.Format("AutoPath can't found map: {0}.", link));
        }
    }

    public static Vector3 ParsePos(string link)
    {
        AnimInfo animInfo = ParseLink(link);
        int mapId = AutoPath.GetCampMapId(animInfo.varMap);
        Vector3 unityPos = GameUtils.EditToUnityPosition(mapId, animInfo.posX, animInfo.posY);
        return unityPos; //unityPosition
    }
}
