/*
 * Payload structs passed as game messages: grid map and level loading, asset bundle load edges,
 * rank menus and data, player buttons and joystick axes, skill guide state, the activity score,
 * cutscenes, item drops, special state locks, camera shake, clan join and invites, NPC creation,
 * and progress tips.
 */
using UnityEngine;


public struct MSG_CanLoadGridMap
{
    public string mLevelName;
}

public struct MSG_AllowLoad
{
    public bool mCanLoad;
}

public struct MSG_AssetBundleLoadCount
{
    public ChangeType mType;

    public enum ChangeType
    {
        Begin,
        End,
    }
}

/// <summary>
/// The outer struct has no fields; it only groups the two nested rank message types.
/// </summary>
public struct MSG_RANK
{
    public struct SELECT_MENU
    {
        public RankMenuTemplate menuItem;
    }

    public struct DATA_RESP
    {
        public RankDataCache rankdata;
    }
}

public struct MSG_RankFirstEnter
{
    public RankMenuTemplate mMenu;
}

public struct MSG_PlayerBtnInput
{
    public ePlayerInputType inputType;
}

public struct MSG_PlayerJoinStick
{
    public Vector2 axis0;
    public Vector2 axis1;
    public float axis2;
}

public struct MSG_SkillGuiderJoystic
{
    public Vector2 pos;
    public Transform cam;
    public float ratio;
} 

public struct MSG_SklGuiderState
{
    public bool valid;
}

public struct MSG_ActivityWuHuiGu
{
    public WuHuiGuProxy.RealTimeScore score;
}

public struct MSG_DGameMessage
{
    public string msgType;
    public string[] msgParams;
}

public struct MSG_StartPlayCutScene
{
    public bool bStart;
}

public struct MSG_ObjDrop
{
    public enum DropType
    {
        addDrop = 0,
        removeDrop,
    }

    /// <summary>
    /// addDrop is 0 and removeDrop is 1, and they use the same fields.
    /// </summary>
    public DropType dropType;

    public Vector3 dropPos;

    public Actor actorPickup;
    public int itemDefId;
    public int itemServerId;
    public string displayName;
    public uint displayColor;

    public int nBelongPlayer;	// 拾取权 -1：都可以拾取，否则只有掉落时周围的玩家可以拾取
};

public struct MSG_SpecialStateLockItem
{
    public Npc Npc;
    public SpecialState SpecialState;
    public bool Lock;
};

/// <summary>
/// This has the same fields as the item lock message, but as a separate type it can be told apart
/// by type.
/// </summary>
public struct MSG_SpecialStateLockSkill
{
    public Npc Npc;
    public SpecialState SpecialState;
    public bool Lock;
};

public struct MSG_SkillReqCamShake
{
    public float shakeMag;
    public float shakeDuration;
    public int shakeCnt;
	
	public Actor actor;
}

public struct MSG_JoinClan
{
    public bool bJoin;
}

public struct MSG_ClanInvited
{
    public uint nKinId;
    public uint nPlayerId;

    public string szKinName;
    public string szPlayerName;
}


public struct MSG_NpcCreated
{
    public bool created;
    public Npc npc;
}


public struct MSG_LevelLoaded
{
    public bool isDungeonMap;
};

public struct MSG_LevelLoad
{
    /// <summary>
    /// Begin and End mark the two edges of a load; progress travels with them.
    /// </summary>
    public enum OperaType
    {
        Begin,
        End,
    }

    public string levelName;
    public ManyMgrs.LevelManagerLoadProgress progress;
    public OperaType operaType;
};

public struct MSG_ProgressTips
{
    /// <summary>
    /// begin and end bracket one tip, which has a title and a total time.
    /// </summary>
    public enum ProgressType
    {
        begin,
        end,
    }

    public ProgressType type;
    public string tipsTitle;
    public float totalTime;

}
