using UnityEngine;
using LuaInterface;

/// <summary>
/// The Tianfang Yetan result panel: the result comes from the Lua scripts as a list of the team's
/// members, each a table of name, level and job, one UITianFangYeTanTeam row each. The scripts
/// reach the panel through Instance, which is the one awake.
/// </summary>
public class UITianFangYeTanManager : MonoBehaviour
{
    public static UITianFangYeTanManager Instance { get; private set; }

    public UITianFangYeTanTeam[] mTeamRows;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    /// <summary>
    /// Fills a row for each member in the list's order; rows past the list are hidden.
    /// </summary>
    public void OnResultData(LuaTable data)
    {
        gameObject.SetActive(true);
        int count = data != null ? data.Count : 0;
        for (int i = 0; i < mTeamRows.Length; i++)
        {
            LuaTable entry = i < count ? data[i + 1] as LuaTable : null;
            mTeamRows[i].gameObject.SetActive(entry != null);
            if (entry == null)
                continue;
            UITianFangyeTanTeamMember member = new UITianFangyeTanTeamMember();
            member.name = (string)entry["name"];
            member.level = System.Convert.ToInt32(entry["level"]);
            member.job = System.Convert.ToInt32(entry["job"]);
            mTeamRows[i].SetData(member);
        }
    }
}
