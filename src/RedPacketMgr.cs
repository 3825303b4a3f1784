using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Red packets: the send settings of the "redpacket" table, the queue of packets received and
/// waiting for the player (UIRedPacketTips walks it), the results of opening one
/// (UIRedPacketEffect shows them), the packets of the world and the player's family that the server
/// lists (UIRedPacket shows them) and the requests to the server's script to send, open and list them.
/// </summary>
public class RedPacketMgr : Singleton<RedPacketMgr>
{
    /// <summary>A plain packet carries a wish; a password packet is opened by typing its password.</summary>
    public enum eRedPacketType
    {
        Normal = 0,
        Password = 1,
    }

    /// <summary>Where a packet goes (the send window's tabs, in this order).</summary>
    public enum eCustomRedPacketType
    {
        World = 0,
        Family = 1,
        System = 2,
        None = 3,
    }

    public enum eRedPacketState
    {
        /// <summary>A system packet given to the player and not sent on yet.</summary>
        UnSend,
        UnGet,
        Get,
        GetOver,
    }

    public enum eRedPacketFrom
    {
        Player,
        System,
    }

    /// <summary>What the chat shows of a packet.</summary>
    public class RedPacketDataBase
    {
        public int key;
        public string playerName;
        public int playerLvl;
        public int abTitleLvl;
        public int faction;
        public int familyPos;
        public eCustomRedPacketType redPacketCustomType;
        public eRedPacketFrom redPacketFrom;
        public string redPacketContent;
    }

    public class PlayerRedPacketInfoData
    {
        public string playerName;
        public int faction;
        public int level;
        public eCurrencyType currency;
        public int money;
    }

    public class RedPacketData : RedPacketDataBase
    {
        public eRedPacketType redPacketType;
        public eRedPacketState redPacketState;
        public eCurrencyType currency;
        public int packetCount;
        public int gotCount;
        public int totalMoney;
        public int gotMoney;
        public List<PlayerRedPacketInfoData> getList = new List<PlayerRedPacketInfoData>();
        /// <summary>Whether the packet is first shown closed (the player clicks to open it).</summary>
        public bool mShowRedPacketUI;
        /// <summary>Time.time when it arrived; it waits ConstDefineMgr.mRedPacketTipsDisplayTime.</summary>
        public float mReceiveTime;
    }

    /// <summary>The result of opening a packet.</summary>
    public class RedPacketGotData
    {
        public int errorCode;
        public int gotMoney;
        public eCurrencyType currencyType;
        /// <summary>Time.realtimeSinceStartup when the result came.</summary>
        public float gotTime;
    }

    /// <summary>The limits of sending one kind of packet.</summary>
    public class RedPacketInputInfo
    {
        public eCurrencyType currencyType;
        public ItemSetting.BPT_RANGE sendCountRange;
        public ItemSetting.BPT_RANGE sendTotalRange;
        public int numEveChange;
        public int currencyEveChange;
        public int sendMinLvl;
    }

    /// <summary>The server's script that handles red packets.</summary>
    const string ServerScript = "RedPacketCmd";

    readonly Dictionary<int, RedPacketInputInfo> mInputInfos = new Dictionary<int, RedPacketInputInfo>();
    readonly Queue<RedPacketData> mReceivePackets = new Queue<RedPacketData>();
    readonly Queue<RedPacketGotData> mGotDatas = new Queue<RedPacketGotData>();
    readonly List<RedPacketData> mPacketList = new List<RedPacketData>();

    /// <summary>Time.realtimeSinceStartup from which another packet may be sent.</summary>
    public float NextCanSendPacketTime { get; private set; }

    /// <summary>Whether a system packet waits to be sent on (the role window's tab shows a tip).</summary>
    public bool RedPacketTipsState
    {
        get
        {
            foreach (RedPacketData data in mReceivePackets)
            {
                if (data.redPacketState == eRedPacketState.UnSend) return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The "redpacket" table: one row a kind of packet, its Type being the id the server knows
    /// (custom type * 2 + packet type + 1).
    /// </summary>
    public void Load(byte[] data)
    {
        mInputInfos.Clear();
        TabFileEx file = new TabFileEx(data);
        int height = file.GetHeight();
        // Data rows start at row 3 and the height is inclusive, as in the other tables.
        for (int i = 3; i <= height; i++)
        {
            RedPacketInputInfo info = new RedPacketInputInfo();
            info.currencyType = (eCurrencyType)file.GetInteger(i, "CurrencyType", 0);
            info.sendCountRange.nMin = file.GetInteger(i, "MinCount", 1);
            info.sendCountRange.nMax = file.GetInteger(i, "MaxCount", 1);
            info.sendTotalRange.nMin = file.GetInteger(i, "MinMoney", 1);
            info.sendTotalRange.nMax = file.GetInteger(i, "MaxMoney", 1);
            info.numEveChange = file.GetInteger(i, "NumEveChange", 1);
            info.currencyEveChange = file.GetInteger(i, "CurrencyEveChange", 1);
            info.sendMinLvl = file.GetInteger(i, "SendMinLvl", 0);
            mInputInfos[file.GetInteger(i, "Type", 0)] = info;
        }
    }

    static int TypeId(eCustomRedPacketType custom, eRedPacketType type)
    {
        return (int)custom * 2 + (int)type + 1;
    }

    public RedPacketInputInfo GetRedPacketInputSetInfo(eCustomRedPacketType custom, eRedPacketType type)
    {
        RedPacketInputInfo info;
        mInputInfos.TryGetValue(TypeId(custom, type), out info);
        return info;
    }

    /// <summary>The first packet waiting for the player (taken out of the queue with remove), or null.</summary>
    public RedPacketData GetNextReceiveRedPacket(bool remove)
    {
        if (mReceivePackets.Count == 0) return null;
        return remove ? mReceivePackets.Dequeue() : mReceivePackets.Peek();
    }

    /// <summary>The first result of opening a packet (taken out with remove), or null.</summary>
    public RedPacketGotData GetPacketGotData(bool remove)
    {
        if (mGotDatas.Count == 0) return null;
        return remove ? mGotDatas.Dequeue() : mGotDatas.Peek();
    }

    /// <summary>
    /// The server's word of a packet sent to the player (its script calls RedPacketMgr.Instance.S2CNewRedPacket):
    /// queued for UIRedPacketTips, which is told it arrived, and shown in the chat.
    /// </summary>
    public void S2CNewRedPacket(int key, string playerName, int playerLvl, int faction, int familyPos, int customType, int packetType, int currency, int packetCount, int totalMoney, string content)
    {
        RedPacketData data = new RedPacketData();
        data.key = key;
        data.playerName = playerName;
        data.playerLvl = playerLvl;
        data.faction = faction;
        data.familyPos = familyPos;
        data.redPacketCustomType = (eCustomRedPacketType)customType;
        data.redPacketFrom = data.redPacketCustomType == eCustomRedPacketType.System ? eRedPacketFrom.System : eRedPacketFrom.Player;
        data.redPacketType = (eRedPacketType)packetType;
        data.redPacketState = eRedPacketState.UnGet;
        data.currency = (eCurrencyType)currency;
        data.packetCount = packetCount;
        data.totalMoney = totalMoney;
        data.redPacketContent = content;
        data.mShowRedPacketUI = true;
        data.mReceiveTime = Time.time;
        mReceivePackets.Enqueue(data);
        ChatManager.instance.AddChat(data);
        Messenger.Broadcast("Key_NewRedPacketArrived");
    }

    /// <summary>The server's answer to opening a packet (RedPacketMgr.Instance.S2CRedPacketGot): queued for UIRedPacketEffect.</summary>
    public void S2CRedPacketGot(int errorCode, int gotMoney, int currency)
    {
        RedPacketGotData data = new RedPacketGotData();
        data.errorCode = errorCode;
        data.gotMoney = gotMoney;
        data.currencyType = (eCurrencyType)currency;
        data.gotTime = Time.realtimeSinceStartup;
        mGotDatas.Enqueue(data);
        Messenger.Broadcast("Key_RedPacketGotInfo", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>The packets of the server's last list, newest first.</summary>
    public List<RedPacketData> GetRedPacketList()
    {
        return mPacketList;
    }

    /// <summary>
    /// The server's list of the packets the player may see (RedPacketMgr.Instance.S2CRedPacketList): one table
    /// a packet, {Key, Name, Level, Faction, FamilyPos, CustomType, PacketType, Currency, Count, Total,
    /// Content, State (eRedPacketState for the player), GetList = {{Name, Faction, Level, Money}, ...}}.
    /// </summary>
    public void S2CRedPacketList(LuaTable list)
    {
        mPacketList.Clear();
        foreach (DictionaryEntry entry in list)
        {
            LuaTable t = (LuaTable)entry.Value;
            RedPacketData data = new RedPacketData();
            data.key = Number(t["Key"]);
            data.playerName = t["Name"] as string;
            data.playerLvl = Number(t["Level"]);
            data.faction = Number(t["Faction"]);
            data.familyPos = Number(t["FamilyPos"]);
            data.redPacketCustomType = (eCustomRedPacketType)Number(t["CustomType"]);
            data.redPacketFrom = data.redPacketCustomType == eCustomRedPacketType.System ? eRedPacketFrom.System : eRedPacketFrom.Player;
            data.redPacketType = (eRedPacketType)Number(t["PacketType"]);
            data.redPacketState = (eRedPacketState)Number(t["State"]);
            data.currency = (eCurrencyType)Number(t["Currency"]);
            data.packetCount = Number(t["Count"]);
            data.totalMoney = Number(t["Total"]);
            data.redPacketContent = t["Content"] as string;
            foreach (DictionaryEntry got in (LuaTable)t["GetList"])
            {
                LuaTable g = (LuaTable)got.Value;
                PlayerRedPacketInfoData info = new PlayerRedPacketInfoData();
                info.playerName = g["Name"] as string;
                info.faction = Number(g["Faction"]);
                info.level = Number(g["Level"]);
                info.currency = data.currency;
                info.money = Number(g["Money"]);
                data.getList.Add(info);
                data.gotCount++;
                data.gotMoney += info.money;
            }
            mPacketList.Add(data);
        }
        mPacketList.Sort((a, b) => b.key.CompareTo(a.key));
        Messenger.Broadcast("Key_RefreshPacketList", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    static int Number(object value)
    {
        return value == null ? 0 : (int)(double)value;
    }

    public void C2SApplyRedPacketList()
    {
        Networking.RemoteProcedureCall.CallServerScript(ServerScript, "ApplyRedPacketList");
    }

    /// <summary>Sends a packet of kind type (see Load) and starts the wait before the next one.</summary>
    public void C2SSendRedPacket(int type, string content, int count, int totalMoney)
    {
        Networking.RemoteProcedureCall.CallServerScript(ServerScript, "SendRedPacket", type, content, count, totalMoney);
        NextCanSendPacketTime = Time.realtimeSinceStartup + ConstDefineMgr.Instance.RedPacketSendIntervalTime;
    }

    public void C2SOpenRedPacket(int key)
    {
        Networking.RemoteProcedureCall.CallServerScript(ServerScript, "OpenRedPacket", key);
    }

    /// <summary>Sends on a system packet the player was given.</summary>
    public void C2SSendSystemPacket(int key)
    {
        Networking.RemoteProcedureCall.CallServerScript(ServerScript, "SendSystemPacket", key);
    }
}
