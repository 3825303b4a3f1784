using UnityEngine;

/// <summary>
/// The client's lasting state on the boot object (kept across scenes): the app version, the
/// channel and session of the sign-in, the channel sign-in and payment module, and a few flags the
/// game reads everywhere. Created on first use when the boot scene does not hold it.
/// </summary>
public class GameData : MonoBehaviour
{
    static GameData mInstance;
    public static GameData Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("GameData");
                DontDestroyOnLoad(go);
                mInstance = go.AddComponent<GameData>();
            }
            return mInstance;
        }
    }

    public string mVersion;             // 程序版本号，默认取应用的版本
    public string channelCode;          // 渠道标识
    public string identifyCode;         // 登录会话 "用户ID|...|渠道"
    public string accountType;          // 登录模块类型 (AT_xxx)
    public NtModule ntModule;           // 渠道登录与支付模块
    public string mMessagePush;         // message_push.json 的内容
    public float leaveFightTime = 5f;   // 非玩家脱离战斗所需的秒数
    public bool isDungeonLoading;
    public bool mIsReconnecting;

    /// <summary>
    /// Whether the player flies (light skill); Lua sets it on the player's Npc.
    /// </summary>
    public bool playerInFlyState
    {
        get
        {
            Npc npc = Player.me == null ? null : Player.me.GetNpc();
            return npc != null && npc.playerInFlyState;
        }
    }

    void Awake()
    {
        if (mInstance == null)
            mInstance = this;
        if (string.IsNullOrEmpty(mVersion))
            mVersion = Application.version;
    }
}
