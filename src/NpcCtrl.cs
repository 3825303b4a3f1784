/*
 * Holds per-NPC runtime data shapes and loads per-resource animation timing. NpcCtrlManager is a
 * singleton created on first use. StartLoad walks the NpcResType column of the "npc" table and
 * twelve fixed player resource names, parses each matching JSON asset once into NpcCtrlData keyed
 * by action name, and GetData later looks an entry up by resource and action. NpcAttribGroupState
 * pairs a countdown timer with additive counters, and the structs below are value records whose
 * ResetAll methods return them to defaults.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Engine;

/// <summary>
/// The Add methods accumulate into their counters and can take negative amounts. Nothing in this
/// class sets the counters back to zero.
/// </summary>
public class NpcAttribGroupState
{
    public void AddResistTime(int nAdd)
    {
        mResistTime += nAdd;
    }
    public void AddResistRate(int nAdd)
    {
        mResistRate += nAdd;
    }
    public void AddAttackTime(int nAdd)
    {
        mAttackTime += nAdd;
    }
    public void AddAttackRate(int nAdd)
    {
        mAttackRate += nAdd;
    }
    public void AddIgnore(int nAdd)
    {
        mIgnore += nAdd;
    }
    /// <summary>
    /// Advances the countdown by deltaTime and reports whether time remains. Once it reaches or
    /// passes zero it is clamped to 0 and false is returned: rest 0.5 with delta 0.2 gives 0.3 and
    /// true, then rest 0.1 with delta 0.2 gives 0 and false.
    /// </summary>
    public bool NextTime(float deltaTime)
    {
        mRestTime -= deltaTime;
        if (mRestTime > 0)
            return true;
        mRestTime = 0;
        return false;
    }
    /// <summary>
    /// Starts a new countdown and records its full length, so the starting value stays available
    /// through GetTotalTime while the rest time counts down.
    /// </summary>
    public void SetRestTime(float restTime)
    {
        mRestTime = restTime;
        mTotoalTime = mRestTime;
    }
    /// <summary>
    /// ClearState and ClearAll both clear only the remaining time. The total length and the
    /// accumulated counters keep their values.
    /// </summary>
    public void ClearState()
    {
        mRestTime = 0;
    }
    public void ClearAll()
    {
        mRestTime = 0;
    }

    public float GetRestTime()
    {
        return mRestTime;
    }
    public float GetTotalTime()
    {
        return mTotoalTime;
    }

    public int GetResistTime()
    {
        return mResistTime;
    }

    public int GetResistRate()
    {
        return mResistRate;
    }

    public int GetAttackTime()
    {
        return mAttackTime;
    }

    public int GetAttackRate()
    {
        return mAttackRate;
    }

    public int GetIgnore()
    {
        return mIgnore;
    }

    float mRestTime;
    float mTotoalTime;
    int mResistTime;
    int mResistRate;
    int mAttackTime;
    int mAttackRate;
    int mIgnore;

    public float m_nParam;
    public float m_nParam2;
}

public class NpcCtrlManager
{
    /// <summary>
    /// The outer key is the resource name and the inner key is the action name. An outer entry
    /// exists once a resource's asset has been parsed, and LoadCtrlData relies on that to skip
    /// repeats.
    /// </summary>
    protected Dictionary<string, Dictionary<string, NpcCtrlData>> mDicNpcCtrlDatas = new Dictionary<string, Dictionary<string, NpcCtrlData>>();
    protected static NpcCtrlManager mInstance = null;

    public static NpcCtrlManager Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new NpcCtrlManager();
            return mInstance;
        }
    }

    public void StartLoad(Dictionary<string, TextAsset> dataDic)
    {
        // load npc files
        TextAsset file;

        // The npc table is optional; without it only the player resources below are loaded.
        if (dataDic.TryGetValue("npc", out file))
        {
            TabFileEx tabFile = new TabFileEx(file.bytes);
            int recordCount = tabFile.GetHeight();
            // Rows 0 and 1 are skipped, so records start at index 2. A repeated NpcResType value
            // is parsed only once, because LoadCtrlData ignores names that are already loaded.
            for (int i = 2; i < recordCount; i++)
            {
                string resName = tabFile.GetString(i, "NpcResType", "");
                LoadCtrlData(dataDic, resName);
            }
        }

        // Builds the names player01 to player12: i = 0 gives "player01" and i = 11 gives
        // "player12".
        for (int i = 0; i < 12; i++)
        {
            string resName = string.Format("player{0:D2}", i + 1);
            LoadCtrlData(dataDic, resName);
        }
    }

    public bool GetData(string resName, string actionName, out NpcCtrlData data)
    {
        // Both keys must exist; a known resource without the requested action still fails.
        if (mDicNpcCtrlDatas.ContainsKey(resName) && mDicNpcCtrlDatas[resName].ContainsKey(actionName))
        {
            data = mDicNpcCtrlDatas[resName][actionName];
            return true;
        }

        // On a miss, data holds the default value and false is returned, so callers must check the
        // result before using data.
        data = default(NpcCtrlData);
        return false;
    }

    protected void LoadCtrlData(Dictionary<string, TextAsset> dataDic, string resName)
    {
        // Names that are already loaded return early, and names with no asset in dataDic are
        // skipped without error.
        if (mDicNpcCtrlDatas.ContainsKey(resName))
            return;

        TextAsset file;
        if (!dataDic.TryGetValue(resName, out file))
            return;

        LoadCtrlData(resName, file.bytes);
    }

    protected void LoadCtrlData(string resName, byte[] data)
    {
        // Each asset is UTF-8 JSON. Its top-level keys are action names, and each value is an
        // array of at least three numbers: total frames, idle frame and hit frame.
        string stringdata = System.Text.Encoding.UTF8.GetString(data);
        JSONObject json = JSONObject.Create(stringdata, -2, false, false);

        // The inner table is created before any action is read, so a resource whose JSON has no
        // keys still counts as loaded.
        mDicNpcCtrlDatas[resName] = new Dictionary<string, NpcCtrlData>();

        foreach (string actionName in json.keys)
        {
            JSONObject group = json[actionName];
            float total = group[0].f;
            // Idle and hit points are stored as fractions of the total: [30, 6, 15] yields
            // totalFrame 30, framePercentIdle 0.2 and framePercentHit 0.5. A total of 0 makes
            // these float divisions give infinity or NaN rather than throw.
            float percentIdle = group[1].f / group[0].f;
            float percentHit = group[2].f / group[0].f;

            mDicNpcCtrlDatas[resName].Add(actionName, new NpcCtrlData() { totalFrame = total, framePercentHit = percentHit, framePercentIdle = percentIdle });
        }
    }
}


public struct KNPC_IGNORERESIST
{
    public int ignoreResistV;				//直接穿透
    public int ignoreResistP;				//按百分比穿透
    public int ignorePercent;				//穿透几率
    public int maxIgnoreResist;				//最大穿透数值
    public int nIgnore;						//真实穿透
    public void ResetAll()
    {
        ignoreResistV = 0;
        ignoreResistP = 0;
        ignorePercent = 0;
        maxIgnoreResist = 0;
        nIgnore = 0;
    }
}

public struct KNPC_AMPLIFYDAMAGE
{
    public int amplifyDamageP;				// 增伤百分比
    public int seriesLimit;				// 收连击造成的增伤百分比限制
    public void ResetAll()
    {
        amplifyDamageP = 0;
        seriesLimit = 0;
    }
}

public struct KNPC_ADDEDWITHENEMY
{
    public int nSkillId;					//技能Id
    public int nMaxCount;					//作用目标的最大数量
    public int nRange;						//作用目标的半径
    public int nLevel;						//技能等级
    public void ResetAll()
    {
        nSkillId = 0;
        nMaxCount = 0;
        nRange = 0;
        nLevel = 0;
    }
}

public struct KNPC_DEADLYSTRIKE
{
    public int nCurrentDeadlyStrike;		// 致命
    public int nCurrentDeadlyStrikeP;		// 致命一击率
    public int nDeadlystrikeDamagePercent;	// 致命造成伤害加成
    public int nDeadlystrikeDamage;			// 致命伤害

    public int nDefenceDeadlyStrikeDamageTrim;	// 被致命降低伤害 钢筋铁骨
    public int nDefenceDeadlyStrikeDamageTrimP; // 被致命伤害降低（百分比）

    public int nDefenceDeadlyStrike;		// 被致命一击
    public int nDefenceDeadlyStrikeP;		// 被致命一击率
    public void ResetAll()
    {
        nCurrentDeadlyStrike = 0;
        nCurrentDeadlyStrikeP = 0;
        nDeadlystrikeDamagePercent = 0;
        nDeadlystrikeDamage = 0;
        nDefenceDeadlyStrikeDamageTrim = 0;
        nDefenceDeadlyStrikeDamageTrimP = 0;
        nDefenceDeadlyStrike = 0;
        nDefenceDeadlyStrikeP = 0;
    }
}

public struct CMD_PARAM
{
    public int type;
    public int x;
    public int y;
    public int z;

    public Vector3 pos;

    /// <summary>
    /// The id form sets type -1 and carries the id in x. The position form sets type 0 and carries
    /// the point in pos.
    /// </summary>
    public CMD_PARAM(int id)
    {
        type = -1;
        x = id;
        y = z = 0;
        pos = Vector3.zero;
    }
    public CMD_PARAM(Vector3 p)
    {
        type = 0;
        x = y = z = 0;
        pos = p;
    }

    /// <summary>
    /// Resetting gives type 0, the same marker the position constructor uses, not the -1 of the id
    /// constructor.
    /// </summary>
    public void ResetAll()
    {
        type = 0;
        x = 0;
        y = 0;
        z = 0;
        pos = Vector3.zero;
    }
}

public struct NPC_COMMAND
{
    public NPC_DOING CmdKind;			// 基本动作
    public int Param_X;					// 基本动作
    public int Param_Y;					// 基本动作
    public int Param_Z;					// 基本动作
    public Vector3 pos;					// 基本动作
    public bool bAICmd;					// 是否是AI命令
    public string szParam;				// 脚本指令
    public void ResetAll()
    {
        CmdKind = NPC_DOING.do_none;
        Param_X = 0;
        Param_Y = 0;
        Param_Z = 0;
        pos = Vector3.zero;
        bAICmd = false;
        szParam = String.Empty;
    }
}


public struct NPC_MultiRideData
{
    public byte byPos;
    public uint dwDriverPlayerId;
    public void ResetAll()
    {
        byPos = 0;
        dwDriverPlayerId = 0;
    }
}

public struct DOING_FRAME
{
    public float nTotalFrame;			// 动作总帧长
    public float nCurrentFrame;			// 动作当前帧
    /// <summary>
    /// Keeps the total strictly positive: SetFrame(0) or SetFrame(-5) stores 0.1, and SetFrame(24)
    /// stores 24. The current frame restarts at 0 in every case.
    /// </summary>
    public void SetFrame(float nTotal)
    {
        if (nTotal <= 0)
        {
            nTotalFrame = 0.1f;
        }
        else
        {
            nTotalFrame = nTotal;
        }
        nCurrentFrame = 0;
    }
    /// <summary>
    /// Unlike SetFrame, this leaves the total at 0.
    /// </summary>
    public void ResetAll()
    {
        nTotalFrame = 0;
        nCurrentFrame = 0;
    }
}
