using LuaInterface;
using UnityEngine;

/// <summary>
/// What the dungeon scripts (Lua, through DngProxyWrap) tell the client: the dungeon panel of the
/// main window (timer, objectives, auto fight), battle keywords for the newbie guides, the boss's
/// lines, the rank list, kill combos, the mission the team is in, the barrier walls and scene
/// animations.
/// </summary>
public class DngProxy
{
    static UIMainTaskTeam TaskTeam
    {
        get
        {
            UIMain main = UIManager.Instance != null ? UIManager.Instance.mUIMain : null;
            return main != null ? main.mTaskAndTeam : null;
        }
    }

    public static void OnSetBattleTimer(string title, int leftTime)
    {
        if (TaskTeam != null)
            TaskTeam.OnSetBattleTimer(title, leftTime);
    }

    public static void OnSetBattleMsg(string content, string link)
    {
        if (TaskTeam != null)
            TaskTeam.OnSetBattleMsg(content, link);
    }

    public static void OnSetBattleMsgEx(LuaTable param)
    {
        if (TaskTeam != null)
            TaskTeam.OnSetBattleMsgEx(param);
    }

    /// <summary>
    /// "1" shows the dungeon objectives in the main window, anything else the normal tasks.
    /// </summary>
    public static void OnShowBattleMsg(string show)
    {
        if (TaskTeam != null)
            TaskTeam.OnShowBattleMsg(show);
    }

    /// <summary>
    /// A battle keyword: the newbie guides and the scripted newbie jumps listen for it.
    /// </summary>
    public static void OnShowBattleNewBieGuid(string keyWord)
    {
        Messenger<string>.Broadcast("Key_BattleNewBieGuid", keyWord);
    }

    /// <summary>
    /// A monster's line in the battle talk box: portrait, name, text and the voice to play.
    /// </summary>
    public static void OnShowBattleSay(string monsterName, string monsterDesc, string monsterPic, string monsterSay)
    {
        UIManager.Instance.PushBattleSay(monsterPic, monsterName, monsterDesc, monsterSay);
    }

    public static void OnSetAutoFight(int autoBattle)
    {
        if (TaskTeam != null)
            TaskTeam.OnSetAutoFight(autoBattle);
    }

    /// <summary>
    /// The mission the team is in, which following the captain into the dungeon goes by.
    /// </summary>
    public static void OnSetTeamInMissionName(string missionName)
    {
        TeamFollowBattle.Instance.OnSyncMissionName(missionName);
    }

    public static void OnShowDngRankData(object rankData)
    {
        UIManager.Instance.RefreshRankUI(rankData);
    }

    public static void OnComboKill(int killCount)
    {
        UIManager.Instance.PushMultiKillTip(killCount);
    }

    /// <summary>
    /// The script's notice that the mission's battle is about to begin; no part of the client
    /// waits for it.
    /// </summary>
    public static void OnBefroeTheBattle(string missionId)
    {
    }

    /// <summary>
    /// "name|&lt;x,y&gt;&lt;x,y&gt;..." raises the barrier wall of that name along those points;
    /// "name" alone takes it down.
    /// </summary>
    public static void OnReceiveAreaCollision(string areaParam)
    {
        string[] parts = areaParam.Split('|');
        if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
            Singleton<DngAreaCollisionMgr>.Instance.LoadAreaCollision(parts[0], parts[1]);
        else
            Singleton<DngAreaCollisionMgr>.Instance.CloseAreaCollision(parts[0]);
    }

    /// <summary>
    /// Plays the clip on the scene object of that name (the dungeon's doors, traps and the like).
    /// </summary>
    public static void OnPlayCutSceneAni(string gameObjName, string clipName)
    {
        GameObject obj = GameObject.Find(gameObjName);
        if (obj == null)
            return;
        Animation anim = obj.GetComponent<Animation>();
        if (anim != null)
            anim.Play(clipName);
    }
}
