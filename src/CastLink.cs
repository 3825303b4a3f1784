/*
 * Turns a comma-separated cast link into a skill, map area and editor position, then either walks
 * the player there and casts the skill, or just returns the world position. OnClick and ParsePos
 * both start from ParseLink, map the area to a map id and convert the position with
 * GameUtils.EditToUnityPosition.
 */
using UnityEngine;


public struct CastLinkInfo
{
    public int skillId;
    public string varMap;
    public int posX;
    public int posY;
}

public class CastLink {


    /// <summary>
    /// At least four fields are needed, or indexing throws. A skill id of 0 means the player's
    /// first normal skill: "0,area,10,20" with normal skills [7] yields skillId 7, and the id stays
    /// 0 when the list is empty.
    /// </summary>
    public static CastLinkInfo ParseLink(string link)
    {
        string[] ss = link.Split(',');
        CastLinkInfo castInfo = new CastLinkInfo();
        castInfo.skillId = System.Convert.ToInt32(ss[0]);
        castInfo.varMap = ss[1];
        castInfo.posX = System.Convert.ToInt32(ss[2]);
        castInfo.posY = System.Convert.ToInt32(ss[3]);
        if (castInfo.skillId == 0 && Player.me.normalSkills.Count > 0)
        {
            castInfo.skillId =  Player.me.normalSkills[0];
        }

        return castInfo;
    }

    public static void OnClick(string link)
    {
        CastLinkInfo castInfo = ParseLink(link);
        int mapId = AutoPath.GetCampMapId(castInfo.varMap);
        Vector3 v = GameUtils.EditToUnityPosition(mapId, castInfo.posX, castInfo.posY);
        MapPos pos = new MapPos()
        {
            mapId = mapId,
            posX = v.x,
            posY = v.z
        };

        AutoPathCallBack.Callback_AutoPath castSkill = delegate(int param)
        {
            Player.me.UseSkill(param);
        };

        AutoPath.GotoPos(pos, new AutoPathCallBack(castSkill, castInfo.skillId, eAutoPathTargetType.pos));
    }

    public static Vector3 ParsePos(string link)
    {
        CastLinkInfo castInfo = ParseLink(link);
        int mapId = AutoPath.GetCampMapId(castInfo.varMap);
        return GameUtils.EditToUnityPosition(mapId, castInfo.posX, castInfo.posY);
    }
}
