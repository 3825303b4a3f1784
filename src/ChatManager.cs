/*
 * Keeps the client's chat state and converts chat messages between packed bytes and display text.
 * Server packets, IM callbacks and red packets become pooled ChatInfo records through the public
 * AddChat overloads. All of them end in the private AddChat, which drops empty or blacklisted
 * lines and files the rest into capped queues, one per channel or one per private partner.
 * SendChat checks channel rules and cost, then packs text and links with GetChatData and
 * GetLinkData into the layout that ParseChatData reads back. Records are recycled through
 * GetChatInfo and Release. Private history persists through Serialize, CreateChatInfo and the disk
 * methods.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using FendeDex;
using Relations;

/// <summary>
/// Used through the static instance. Each construction registers the message listeners again, so
/// only the one instance is expected to exist.
/// </summary>
public class ChatManager
{
    /// <summary>
    /// Payload broadcast as Key_SetTitelCharText after every stored message that is not a red
    /// packet. emoticonId and expressionId stay 0 unless the message carried an expression link
    /// whose data was resolved.
    /// </summary>
    public class TitelCharText
    {
        public string name;

        public string text;

        public int emoticonId;

        public int expressionId;
    }

    /// <summary>
    /// Channel numbering used on the wire. ChannelType2ChatChannel and ChatChannel2ChannelType
    /// translate between it and the client's ChannelType. Only System and Screen have explicit
    /// values; Team through Recruit follow as 2 to 5, and ChatChannelCount comes after the last
    /// real channel.
    /// </summary>
    public enum ChatChannel
    {
        System = 0,
        Screen = 1,
        Team,
        World,
        Family,
        Recruit,

        ChatChannelCount,
    }

    /// <summary>
    /// Direction of a message. OneToSelf marks a received private message, SelfToOne a private
    /// message the player sent (from the feedback packet), and OneSay a line in a public channel.
    /// Only OneToSelf raises a partner's unread count.
    /// </summary>
    public enum ChatType
    {
        None,
        OneToSelf,
        SelfToOne,
        OneSay
    }

    /// <summary>
    /// Speaker entries come from AddAds and RedPacket entries from the red packet overload.
    /// RedPacket entries skip the bubble broadcast in AddChat.
    /// </summary>
    public enum eChatMsgType
    {
        Normal,
        Speaker,
        RedPacket,
    }

    /// <summary>
    /// Pooled record for one chat line. Obtain it through ChatManager.GetChatInfo and return it
    /// through Release, which calls Reset. Only the fields written by Serialize survive a save and
    /// load cycle.
    /// </summary>
    public class ChatInfo
    {
        /// <summary>
        /// 频道类型
        /// </summary>
        public ChannelType mChannelType = 0;

        public ChatType mChatType = ChatType.None;

        /// <summary>
        /// Name of the other party: the sender for received and channel messages, the recipient for
        /// SelfToOne. It is also the key into the private chat dictionary and into the unread
        /// counter.
        /// </summary>
        public string mTarget;

        public string mChatContent;

        /// <summary>
        /// Ordering key assigned by AddChat from a running counter that starts at 0. History loaded
        /// from disk gets negative values starting at -1001, so it sorts before this session's
        /// messages.
        /// </summary>
        public int mChatIndex;

        /// <summary>
        /// Starts true for voice messages the player sent and false for voice decoded from an im
        /// link.
        /// </summary>
        public bool mIMIsRead = false;

        /// <summary>
        /// Marks a voice message. AddChat keeps such records even when their text is empty.
        /// </summary>
        public bool mIsIM = false;

        public int mIMLength = 0;

        public ulong mIMiD = 0;

        public string mIMUrl;

        /// <summary>
        /// Realtime seconds at which auto-play started the clip; 0 when auto-play never played it.
        /// </summary>
        public float mLastPalyTime = 0;

        public DateTime mCreateTime;

        public eChatMsgType mChatMsgType = eChatMsgType.Normal;

        public bool mIsExpression = false;

        public int mEmoticonId = 0;

        public ChatExpressionMgr.ChatExpressionData mExpressionData = null;

        /// <summary>
        /// Display text for the sender's family rank. It is filled only for Family channel
        /// messages, and only when a description is found.
        /// </summary>
        public string mFamilyPostion;

        /// <summary>
        /// Holds the red packet text for red packet entries and the server area prefix for chat
        /// room messages.
        /// </summary>
        public string mParam;

        public int mFaction = 1;

        public int mLvl = 1;

        /// <summary>
        /// Until a message assigns it, this is a random value from 0 to 2, because the int overload
        /// of Random.Range excludes the upper bound. Reset leaves it, mFaction and mLvl alone, so a
        /// recycled record carries over these values.
        /// </summary>
        public int mABLvl = UnityEngine.Random.Range(0, 3);

        public int mVipLvl = 0;

        /// <summary>
        /// VIP level shown with the line. AddChat copies it from mVipLvl on every channel except
        /// system, so system lines keep the 0 set by Reset.
        /// </summary>
        public byte mDisplayVipLvl = 0;

        /// <summary>
        /// Items decoded from item links by ParseChatData. The number inside an OnItemClick tag is
        /// the index into this list.
        /// </summary>
        public List<Item> mViewItem = new List<Item>();

        /// <summary>
        /// Set only when ParseChatData meets a serverIndex link.
        /// </summary>
        public int mServerIndex;

        /// <summary>
        /// Copies only channel, chat type, target, message type, content, param and display VIP
        /// level into info. Levels, IM data, items and the index of info keep whatever they held
        /// before.
        /// </summary>
        public void Clone(ref ChatInfo info)
        {
            info.mChannelType = this.mChannelType;
            info.mChatType = this.mChatType;
            info.mTarget = this.mTarget;
            info.mChatMsgType = this.mChatMsgType;
            info.mChatContent = this.mChatContent;
            info.mParam = this.mParam;
            info.mDisplayVipLvl = this.mDisplayVipLvl;
        }

        /// <summary>
        /// Clears the record before it goes back into the pool. mFaction, mLvl and mABLvl are not
        /// cleared, so every producer that cares about them has to assign them.
        /// </summary>
        public void Reset()
        {
            mChannelType = 0;
            mChatType = ChatType.None;
            mChatIndex = -1;
            mTarget = string.Empty;
            mChatContent = string.Empty;
            mIMIsRead = false;
            mIsIM = false;
            mIMiD = 0;
            mIMUrl = string.Empty;
            mIMLength = 0;
            mLastPalyTime = 0;
            mViewItem.Clear();
            mCreateTime = DateTime.MinValue;
            mChatMsgType = eChatMsgType.Normal;
            mIsExpression = false;
            mEmoticonId = 0;
            mExpressionData = null;
            mFamilyPostion = string.Empty;
            mParam = string.Empty;
            mVipLvl = 0;
            mDisplayVipLvl = 0;
            mServerIndex = 0;
        }

        /// <summary>
        /// 数据序列化
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            //长度
            List<byte> datas = new List<byte>();
            // Writes one record as: total length byte, name length, name, faction, level length
            // (4), level, title level, chat type, 8 tick bytes, content length, content. Example:
            // name "Bo" and content "hi" give 1+1+2+1+1+4+1+1+8+1+2 = 23 bytes. This first byte is
            // a placeholder that is patched at the end.
            datas.Add(0);

            //玩家名称
            byte[] byName = Encoding.UTF8.GetBytes(mTarget);
            // The length is stored in one byte, and the cast keeps only the low 8 bits of the
            // name's UTF-8 byte count.
            datas.Add((byte)byName.Length);
            datas.AddRange(byName);

            //门派
            datas.Add((byte)mFaction);

            //门派等级
            byte[] bylvl = BitConverter.GetBytes(mLvl);
            // BitConverter.GetBytes of an int always yields 4 bytes, so this byte is always 4.
            // CreateChatInfo uses it to skip the level.
            datas.Add((byte)bylvl.Length);
            datas.AddRange(bylvl);

            //称号等级
            datas.Add((byte)mABLvl);

            //聊天类型
            datas.Add((byte)mChatType);

            //创建时间
            datas.AddRange(BitConverter.GetBytes(mCreateTime.Ticks));

            //聊天内容
            byte[] content = Encoding.UTF8.GetBytes(mChatContent);
            // Content is capped at 255 bytes so its length fits the single length byte.
            int contentLen = Math.Min(content.Length, 255);
            while (contentLen > 0 && contentLen < content.Length && (content[contentLen] & 0xC0) == 0x80) --contentLen;
            Array.Resize(ref content, contentLen);
            datas.Add((byte)content.Length);
            datas.AddRange(content);

            // The prefix counts every byte after itself. In the "Bo"/"hi" example the record is 23
            // bytes long and this byte is 22.
            datas[0] = (byte)(datas.Count - 1);

            return datas.ToArray();
        }
    }

    public const int channelsResourceNum = 18;

    /// <summary>
    /// The single shared manager; its constructor runs at type initialization and registers the
    /// listeners.
    /// </summary>
    public static readonly ChatManager instance = new ChatManager();

    public static bool UseIM = true;

    /// <summary>
    /// Maximum number of messages kept in each public channel queue. AddChat releases the oldest
    /// one once a queue grows past this.
    /// </summary>
    public static int ChannelChatItemCount = 30;

    /// <summary>
    /// Running counter that gives each stored message its mChatIndex. Clear resets it to 0.
    /// </summary>
    int mIndex = 0;

    /// <summary>
    /// Sensitive words grouped by their first character and filled by LoadTable. At each text
    /// position, getFilterString and stringIsInFilter scan only the list for that character.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<char, System.Collections.Generic.List<string>> chatFilter = new System.Collections.Generic.Dictionary<char, System.Collections.Generic.List<string>>();

    /// <summary>
    /// Queues of stored messages for each public channel, oldest first.
    /// </summary>
    readonly System.Collections.Generic.Dictionary<ChannelType, System.Collections.Generic.Queue<ChatInfo>> mChats = new System.Collections.Generic.Dictionary<ChannelType, System.Collections.Generic.Queue<ChatInfo>>();

    /// <summary>
    /// Pool of reset ChatInfo records that GetChatInfo hands out again.
    /// </summary>
    readonly System.Collections.Generic.Queue<ChatInfo> mChacheChatInfo = new System.Collections.Generic.Queue<ChatInfo>();

    /// <summary>
    /// Recently sent inputs, at most 10, with the most recent last.
    /// </summary>
    readonly System.Collections.Generic.List<ChatInputHistory> mChatHistory = new System.Collections.Generic.List<ChatInputHistory>();

    /// <summary>
    /// Private conversations keyed by partner name. Each queue is capped at 100 messages, and this
    /// is the data SaveDataToDisk writes.
    /// </summary>
    readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.Queue<ChatInfo>> mPrivateChat =
        new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Queue<ChatInfo>>();

    /// <summary>
    /// Unread counts per private partner. Entries are set to zero, never removed.
    /// </summary>
    readonly System.Collections.Generic.Dictionary<string, int> mUnReadMsgDic = new System.Collections.Generic.Dictionary<string, int>();

    /// <summary>
    /// Set whenever private data changes. SaveDataToDisk writes only while it is set.
    /// </summary>
    private bool mNeedSavePrivateChatData = false;

    /// <summary>
    /// Registers the listener for make-point item use, and joins the IM rooms once PlayerLoginEnd
    /// is broadcast.
    /// </summary>
    public ChatManager()
    {
        LastChatInfo = null;

        Messenger<uint>.AddListener("Key_MakePointItemIdForUse", OnMakePointAddItem);
        Messenger.AddListener("PlayerLoginEnd", JoinIMRoom);
    }

    /// <summary>
    /// 创建聊天数据
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static ChatInfo CreateChatInfo(byte[] data, ref int offset)
    {
        // Reads one record written by ChatInfo.Serialize at offset and advances offset past it,
        // returning a pooled ChatInfo in the private channel. Returns null when offset is at the
        // end, or when the length prefix claims more bytes than remain; in that second case offset
        // has already moved by one. Fields inside the record are read without further bounds
        // checks, so the prefix is relied on.
        if (data.Length > offset)
        {
            // bylen is the count of record bytes after the length byte, as Serialize patched it.
            int bylen = data[offset];
            offset += 1;
            // The whole record has to be present before any field is read.
            if (data.Length >= offset + bylen)
            {
                ChatInfo mChatInfo = instance.GetChatInfo();

                // Saved history only holds private messages, so the channel is fixed here.
                mChatInfo.mChannelType = ChannelType.Private;

                int templen = data[offset];
                offset += 1;
                mChatInfo.mTarget = Encoding.UTF8.GetString(data, offset, templen);
                offset += templen;

                mChatInfo.mFaction = data[offset];
                offset += 1;

                templen = data[offset];
                offset += 1;
                // ToInt32 always reads 4 bytes; the stored length byte only decides how far to
                // skip.
                mChatInfo.mLvl = BitConverter.ToInt32(data, offset);
                offset += templen;

                mChatInfo.mABLvl = data[offset];
                offset += 1;

                mChatInfo.mChatType = (ChatType)data[offset];
                offset += 1;

                // Ticks are read back in the byte order BitConverter wrote them, so saving and
                // loading on the same machine round-trips the time.
                long lTime = BitConverter.ToInt64(data, offset);
                offset += 8;
                mChatInfo.mCreateTime = new DateTime(lTime);

                templen = data[offset];
                offset += 1;

                mChatInfo.mChatContent = Encoding.UTF8.GetString(data, offset, templen);
                offset += templen;

                // offset now points at the next record's length byte. mChatIndex is left for the
                // caller to assign.
                return mChatInfo;
            }
        }

        return null;
    }

    //保存聊天数据到硬盘
    public void SaveDataToDisk()
    {
        // Gathers all private conversations and orders them by mChatIndex, so the file is
        // chronological across partners. It keeps the newest 1000 and writes them as concatenated
        // Serialize records. The flag is cleared before writing, so this call writes at most once
        // per change. Nothing is written while no current server is known.
        if (mNeedSavePrivateChatData)
        {
            mNeedSavePrivateChatData = false;

            List<ChatInfo> chats = new List<ChatInfo>();
            Dictionary<string, Queue<ChatInfo>>.Enumerator it = mPrivateChat.GetEnumerator();
            while (it.MoveNext())
            {
                chats.AddRange(it.Current.Value);
            }

            // Sorting by mChatIndex interleaves partners correctly, because every stored message
            // got a unique, increasing index.
            chats.Sort((ChatInfo x, ChatInfo y) =>
            {
                return x.mChatIndex.CompareTo(y.mChatIndex);
            });

            List<byte> datalist = new List<byte>();

            // Starts late enough to keep only the newest 1000. Example: with 1200 messages the
            // loop begins at index 200.
            for (int i = chats.Count > 1000 ? chats.Count - 1000 : 0; i < chats.Count; ++i)
            {
                datalist.AddRange(chats[i].Serialize());
            }

            string filename;
            if (ServerLstMgr.Instance.mCurServerInfo != null)
            {
                // The file name is the MD5 of "account_serverId_factionId", so each character on
                // each server has its own history file.
                filename = HttpDownLoad.CalcFileMD5(Encoding.UTF8.GetBytes(
                    string.Format("{0}_{1}_{2}", GameClient.Instance.gameLogin.MyAccount, ServerLstMgr.Instance.mCurServerInfo.nSvrId, Player.me.GetFactionId())));

                Utils.WriteFile(string.Format("{0}/chatrecord/{1}", Utils.GetDocumentPath(), filename), datalist.ToArray());
            }
        }
    }

    //读取聊天数据到到内存
    public void LoadHistoryChatData()
    {
        // Restores private history from the file SaveDataToDisk wrote, but only while no private
        // conversation is in memory, so messages already received are not duplicated. Records are
        // appended per partner in file order. A record that cannot be parsed ends the load, and
        // what was read so far is kept.
        if (ServerLstMgr.Instance.mCurServerInfo != null && mPrivateChat.Count == 0)
        {
            string filename = HttpDownLoad.CalcFileMD5(Encoding.UTF8.GetBytes(
                string.Format("{0}_{1}_{2}", GameClient.Instance.gameLogin.MyAccount, ServerLstMgr.Instance.mCurServerInfo.nSvrId, Player.me.GetFactionId())));

            byte[] data = Utils.ReadFile(string.Format("{0}/chatrecord/{1}", Utils.GetDocumentPath(), filename));

            if (data != null)
            {
                int offset = 0;
                ChatInfo info = null;
                // Files hold at most 1000 records, so indexes from -1001 upward stay negative (the
                // last one is -2). All of them sort before live messages, which start at 0.
                int increaseIndex = -1001;

                while (offset < data.Length)
                {
                    info = CreateChatInfo(data, ref offset);

                    if(info == null)
                    {
                        return;
                    }

                    Queue<ChatInfo> infos = null;

                    if (!mPrivateChat.TryGetValue(info.mTarget, out infos))
                    {
                        infos = new Queue<ChatInfo>();
                        mPrivateChat[info.mTarget] = infos;
                    }

                    info.mChatIndex = increaseIndex++;

                    infos.Enqueue(info);

                    // Creates the unread entry with count 0, so loaded history counts as read.
                    AddUnReadMsg(info.mTarget, false);

                    // The first loaded record becomes LastChatInfo only if no message was stored
                    // earlier.
                    if (LastChatInfo == null)
                    {
                        LastChatInfo = info;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Most recently stored message across all channels, or null after Clear. The record is pooled,
    /// so it is reset and reused once its queue releases it.
    /// </summary>
    public ChatInfo LastChatInfo { get; private set; }

    /// <summary>
    /// Stores a local line in the system channel; with isImportant it is also shown as a screen
    /// tip. Its target stays empty, and system lines skip the blacklist check in AddChat.
    /// </summary>
    public void SysMsg(string msg, bool isImportant = false)
    {
        ChatInfo chat = GetChatInfo();

        chat.mChatContent = msg;

        chat.mChatType = ChatType.OneSay;

        chat.mChannelType = ChannelType.Systerm;
        if (isImportant)
        {
            UIManager.Instance.PushScreenTip(chat.mChatContent);
        }
        AddChat(chat);
    }

    /// <summary>
    /// Checks in order whether the chat UI allows the channel, then the level rule, then the
    /// make-point cost, then the rules of CheckChannelCanUse. Each failure shows its own prompt and
    /// returns false.
    /// </summary>
    public bool CanSend(ChannelType channel = ChannelType.Current, string target = "")
    {
        UIChat chatUI = UIManager.Instance.mUIMain.mChat;
        if (chatUI == null || chatUI.CanSend(channel) == false)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_UiChatPhrase_12"));
            return false;
        }

        int cost = GetChatCostInfo(channel);
        // A negative cost stands for the level the channel requires. Mathf.Abs turns -49 into 49
        // for the message.
        if (cost < 0)
        {
            UIManager.Instance.PushScreenTip(string.Format(StringsMgr.GetString("ChatManager_0"), Mathf.Abs(cost)));
            return false;
        }
        // When the cost exceeds the current make points, the energy prompt from LifeSkillItem is
        // shown instead of a tip.
        if (cost > Player.me.GetCurMakePoint())
        {
            LifeSkillItem.AddEnergy(false);
            return false;
        }

        return CheckChannelCanUse(channel, target);
    }

    /// <summary>
    /// Private needs a target that is not blacklisted. Family needs a family id, Team needs team
    /// membership, and ChatRoom needs the anchor panel open with a current anchor id. Say is always
    /// refused; every other channel passes.
    /// </summary>
    public bool CheckChannelCanUse(ChannelType channel = ChannelType.Current, string target = "")
    {
        switch (channel)
        {
            case ChannelType.Private:
                if (string.IsNullOrEmpty(target))
                {
                    UIManager.Instance.ShowMessageBox(StringsMgr.GetString("G_UiChatPhrase_13"), "");
                    return false;
                }
                if (KRelationList.Instance.HasRelation(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST, target))
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("ChatManager_1"));
                    return false;
                }
                break;
            case ChannelType.Family:
                if (Player.me.GetNpc().FamilyId == 0)
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_UiChatPhrase_15"));
                    return false;
                }
                break;
            case ChannelType.Team:
                if (TeamMgr.Instance.IsInTheTeam() == false)
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_UiChatPhrase_14"));
                    return false;
                }
                break;
            case ChannelType.ChatRoom:
                if (!UIManager.Instance.mUIMain.openAnchor || string.IsNullOrEmpty(IMManager.Instance.GetCurAnchorId()))
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("ChatManager_2"));
                    return false;
                }

                break;
            case ChannelType.Say:
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_NO_OPEN"));
                return false;
        }
        return true;
    }

    /// <summary>
    /// Runs on PlayerLoginEnd. World and Screen rooms are always joined; the family and team rooms
    /// only when the player has them, and they are identified by family id and team id.
    /// </summary>
    public void JoinIMRoom()
    {
        IMManager.Instance.JoinChatRoom(ChannelType.World);

        IMManager.Instance.JoinChatRoom(ChannelType.Screen);

        if (Player.me.GetNpc().FamilyId > 0)
            IMManager.Instance.JoinChatRoom(ChannelType.Family, (int)Player.me.GetNpc().FamilyId);

        if (TeamMgr.Instance.IsInTheTeam())
            IMManager.Instance.JoinChatRoom(ChannelType.Team, (int)TeamMgr.Instance.TeamID);
    }

    /// <summary>
    /// Only the first send-limit entry for ct is looked at. Its lastTime is returned when its time
    /// is positive; otherwise, or when the main UI or the list is missing, the result is 0.
    /// </summary>
    public float GetChatCoolDownTime(ChannelType ct)
    {
        if (UIManager.Instance.mUIMain)
        {
            List<ChatSendTimeLimit> limits = UIManager.Instance.mUIMain.mChat.mSendTimeLimit;
            if (limits != null)
            {
                ChatSendTimeLimit limit = null;
                for (int i = 0; i < limits.Count; i++)
                {
                    if (limits[i].type == ct)
                    {
                        limit = limits[i];
                        break;
                    }
                }
                if (limit != null && limit.time > 0)
                    return limit.lastTime;
            }
        }
        return 0;
    }

    /// <summary>
    /// Private messages go to IM and, packed, to the server. Chat room messages go only to IM.
    /// Other channels go to the server by channel number and to IM. Every send records the input
    /// history and the send time that drives the cooldown. Returns true only when something was
    /// sent.
    /// </summary>
    public bool SendChat(ChannelType channel, string target, string text, List<ChatInputLinkInfo> list)
    {
        bool ret = instance.CanSend(channel, target);

        // Trimming happens after CanSend, so a whitespace-only message still runs the checks and
        // shows their prompts, then returns false.
        text = text.TrimEnd();

        if (ret && !string.IsNullOrEmpty(text))
        {
            byte[] array = null;

            if (!string.IsNullOrEmpty(text))
            {
                // A null list becomes an empty one, so GetChatData takes its plain text branch and
                // the history gets an empty link array.
                if (list == null)
                {
                    list = new List<ChatInputLinkInfo>();
                }

                switch(channel)
                {
                    case ChannelType.Private:
                        array = GetChatData(text, ref list);
                        // Drops one trailing colon from the target name, e.g. "Ann:" becomes
                        // "Ann".
                        target = target.EndsWith(":") ? target.Substring(0, target.Length - 1) : target;

                        IMManager.Instance.ChatToMsg((int)channel, text, target);

                        ProtocolFuns.SomeoneChat(target, array);

                        instance.AddInputHistory(text, list.ToArray());

                        SetSendTime(channel);
                        break;
                    case ChannelType.ChatRoom:
                        GetChatData(text, ref list);
                        IMManager.Instance.ChatToAnchorRoom(text);
                        instance.AddInputHistory(text, list.ToArray());
                        SetSendTime(channel);
                        break;
                    default:
                        array = GetChatData(text, ref list);
                        // The server gets its own channel numbering; ChannelType2ChatChannel maps
                        // anything it does not know to Screen.
                        ProtocolFuns.SendToChannel(array, ChannelType2ChatChannel(channel));
                        IMManager.Instance.ChatToMsg((int)channel, text, null);
                        instance.AddInputHistory(text, list.ToArray());
                        SetSendTime(channel);
                        break;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sends a familyinfo link for the player's own family, then confirms with a tip naming the
    /// channel. Nothing happens when the family Id is 0 or CanSend fails. GetLinkData reads the
    /// family from FamilyManager itself, so the objects passed here are not what gets encoded.
    /// </summary>
    public void SendFamilyInfo(ChannelType channel = ChannelType.World)
    {
        FendeDex.Family myFamily = FamilyManager.Instance.SelfFamily;

        if (myFamily.Id > 0)
        {
            byte[] array = GetLinkData(eChatLinkType.familyinfo, new object[] { myFamily.Id, myFamily.Name });

            if (CanSend(channel))
            {
                string channelStr = "";
                UIChat.getChannelInfo(channel, out channelStr);

                ProtocolFuns.SendToChannel(array, ChannelType2ChatChannel(channel));
                SetSendTime(channel);

                UIManager.Instance.PushScreenTip(string.Format(StringsMgr.GetString("ChatManager_3"), channelStr));
            }
        }
    }

    /// <summary>
    /// Packs a familySeekHelp link made of six 16-bit values: help id, count, then genre, detail
    /// type, particular and level of the item index. It sends the link to channel and returns
    /// whether CanSend allowed it.
    /// </summary>
    public bool SendFamilyHelpInfo(ChannelType channel, Item item, int helpId, int count)
    {
        if (CanSend(channel, ""))
        {
            byte[] helpdata = GetLinkData(eChatLinkType.familySeekHelp, new object[] 
            {helpId, count, item.index.nGenre, item.index.nDetailType, item.index.nParticular,item.index.nLevel});

            byte[] array = new byte[helpdata.Length];
            helpdata.CopyTo(array, 0);

            ProtocolFuns.SendToChannel(array, ChannelType2ChatChannel(channel));
            SetSendTime(channel);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows a scrolling notice with the boss name and a clickable rolePos link built by
    /// GetLinkDes. Nothing is stored in any queue.
    /// </summary>
    public void WorldBossNotice(string bossName, string mapName, int mapId, int posx, int posy)
    {
        string msg = string.Format(StringsMgr.GetString("WorldBossNotice"),
            bossName, GetLinkDes(eChatLinkType.rolePos, new object[] { mapName, mapId, posx, posy }));
        UIManager.Instance.ShowHorseMsg(msg);
    }

    /// <summary>
    /// Incoming private message, stored as OneToSelf so the partner's unread count grows. Plain
    /// text from the packet wins; otherwise the packed data is decoded by ParseChatData, which can
    /// also set link fields on info.
    /// </summary>
    public void AddChat(Networking.PrivateChat chat)
    {
        ChatInfo info = GetChatInfo();
        info.mChatType = ChatType.OneToSelf;
        info.mChannelType = ChannelType.Private;
        info.mTarget = chat.mChatData.someone;
        info.mABLvl = chat.mChatData.byTitle;
        info.mFaction = chat.mChatData.byFuction;
        info.mLvl = chat.mChatData.nLevel;
        info.mChatContent = string.IsNullOrEmpty(chat.mChatData.chatConent) ? ParseChatData(chat.mChatData.data, info) : chat.mChatData.chatConent;
        info.mVipLvl = chat.mChatData.nVipLevel;
        AddChat(info);
    }

    /// <summary>
    /// Incoming channel message. Messages containing any entry of the main UI's font list are
    /// dropped. System channel messages are also shown as a screen tip and stored without a target,
    /// while others keep the sender name. itemid is only forwarded to that screen tip.
    /// </summary>
    public void AddChat(Networking.SCHAT_CHANNELCHAT_SYNC chat,uint itemid = 0)
    {
        ChatInfo info = GetChatInfo();
        info.mTarget = chat.someone;
        info.mLvl = chat.nLevel;
        info.mABLvl = chat.byTitle;
        info.mFaction = chat.byFaction;
        info.mChatType = ChatType.OneSay;
        info.mChannelType = ChatChannel2ChannelType((ChatChannel)chat.channelType);
        info.mVipLvl = chat.nVipLevel;
        info.mFamilyPostion = string.Empty;

        // Family messages without plain text carry the sender's family position in their first
        // data byte, ahead of the packed chat data.
        if(info.mChannelType == ChannelType.Family && string.IsNullOrEmpty(chat.msg))
        {
            // Strips the position byte by shifting the rest down by one; e.g. data [3, a, b]
            // becomes [a, b], with position 3.
            FendeDex.FamilyPosition pos = (FendeDex.FamilyPosition)chat.data[0];
            byte[] newdata = chat.data;
            chat.data = new byte[newdata.Length - 1];
            for (int i = 0; i < chat.data.Length; ++i)
            {
                chat.data[i] = newdata[i + 1];
            }

            string posDesc = FamilyHelper.GetFamilyPostionDesc(pos);
            if (!string.IsNullOrEmpty(posDesc))
            {
                info.mFamilyPostion = posDesc;
            }
        }
        // ParseChatData reads info.mChannelType to decide on word filtering, so the channel has to
        // be set before this call.
        info.mChatContent = string.IsNullOrEmpty(chat.msg) ? ParseChatData(chat.data, info) : chat.msg;

        if (UIMain.Instance != null)
        {
            for (int i = 0; i < UIMain.Instance.mFontLstArray.Length; ++i)
            {
                string fontText = UIMain.Instance.mFontLstArray[i];

                // A match recycles the record and returns, so nothing is stored or shown.
                if (!string.IsNullOrEmpty(fontText) && info.mChatContent.Contains(fontText))
                {
                    Release(info);
                    return;
                }
            }
        }

        if ((ChatChannel)chat.channelType == ChatChannel.System)
        {
            info.mTarget = string.Empty;
            UIManager.Instance.PushScreenTip(info.mChatContent,itemid);
        }
        else
        {
            info.mTarget = chat.someone;
        }

        AddChat(info);
    }

    /// <summary>
    /// Stores a red packet line in the world channel or, for any other packet type, in the family
    /// channel. mParam holds the filtered packet text, or the default text when there is none, with
    /// an extra format around it for system packets. After storing, the same text is shown in the
    /// speaker bar with the sender name in blue.
    /// </summary>
    public void AddChat(RedPacketMgr.RedPacketDataBase data)
    {
        ChatInfo info = GetChatInfo();
        info.mTarget = data.playerName;
        info.mLvl = data.playerLvl;
        info.mABLvl = data.abTitleLvl;
        info.mFaction = data.faction;
        info.mChatType = ChatType.OneSay;
        info.mFamilyPostion = string.Empty;

        if (data.redPacketCustomType == RedPacketMgr.eCustomRedPacketType.World)
            info.mChannelType = ChannelType.World;
        else
        {
            info.mChannelType = ChannelType.Family;

            FendeDex.FamilyPosition pos = (FendeDex.FamilyPosition)data.familyPos;

            string posDesc = FamilyHelper.GetFamilyPostionDesc(pos);

            if (!string.IsNullOrEmpty(posDesc))
            {
                info.mFamilyPostion = posDesc;
            }
        }

        info.mChatMsgType = eChatMsgType.RedPacket;

        info.mParam = string.IsNullOrEmpty(data.redPacketContent) ? StringsMgr.GetString("RedPacketDefaultContent") : getFilterString(data.redPacketContent);

        if(data.redPacketFrom == RedPacketMgr.eRedPacketFrom.System)
        {
            info.mParam = string.Format(StringsMgr.GetString("ChatManager_4"), info.mParam);
        }

        // The content string is built from mParam, the packet key and the Red1 colour, so red
        // packet lines are never passed through ParseChatData.
        info.mChatContent = string.Format(StringsMgr.GetString("ChatManager_5"), info.mParam, data.key, ItemManager.GetColorStr(PropQuality.Red1));

        AddChat(info);

        UIManager.Instance.ShowSpeakerMsg(
            string.Format("[0000ff][{0}][-]{1}", info.mTarget, info.mParam)
            , 1, (int)uiSpeakerMsgUI.SpeakerType.redpacket);
    }

    /// <summary>
    /// Stores a message as said by the local player on the given channel number, using the player's
    /// own level, title, faction and VIP level. Nothing happens without a player or without text.
    /// </summary>
    public void AddChat(int channel,string msg)
    {
        Npc player = Player.me.GetNpc();
        if(player != null && !string.IsNullOrEmpty(msg))
        {
            ChatInfo info = GetChatInfo();
            info.mTarget = player.name;
            info.mLvl = player.level;
            info.mABLvl = player.GetCurABTitleLevel();
            info.mFaction = player.factionId;
            info.mChatType = ChatType.OneSay;
            info.mChannelType = (ChannelType)channel;
            info.mChatMsgType = eChatMsgType.Normal;
            info.mVipLvl = Player.me.curVipLevel;

            info.mChatContent = msg;

            AddChat(info);
        }
    }

    /// <summary>
    /// Server echo of a private message the player sent. It is stored as SelfToOne under the
    /// recipient's name, and because only OneToSelf counts, that partner's unread count is reset to
    /// 0.
    /// </summary>
    public void AddChat(Networking.ChatFeedBack chat)
    {
        ChatInfo info = GetChatInfo();
        info.mChatType = ChatType.SelfToOne;
        info.mChannelType = ChannelType.Private;
        info.mTarget = chat.mChatData.szDstName;
        info.mLvl = chat.mChatData.nLevel;
        info.mFaction = chat.mChatData.byFaction;
        info.mABLvl = chat.mChatData.byTitle;
        info.mVipLvl = chat.mChatData.nVipLevel;
        info.mChatContent = string.IsNullOrEmpty(chat.mChatData.szChatContent) ? ParseChatData(chat.mChatData.data, info) : chat.mChatData.szChatContent;
        AddChat(info);
    }

    /// <summary>
    /// Speaker message: shown at once in the speaker bar, then stored in the world channel as a
    /// Speaker entry.
    /// </summary>
    public void AddAds(Networking.PrivateChat chat)
    {
        ChatInfo info = GetChatInfo();
        info.mTarget = chat.mChatData.someone;
        info.mABLvl = chat.mChatData.byTitle;
        info.mFaction = chat.mChatData.byFuction;
        info.mLvl = chat.mChatData.nLevel;
        info.mChannelType = ChannelType.World;
        info.mChatMsgType = eChatMsgType.Speaker;
        info.mVipLvl = chat.mChatData.nVipLevel;

        info.mChatContent = string.IsNullOrEmpty(chat.mChatData.chatConent) ? ParseChatData(chat.mChatData.data, info) : chat.mChatData.chatConent;

        UIManager.Instance.ShowSpeakerMsg(
            string.Format("[0000ff][{0}][-]{1}", info.mTarget, info.mChatContent)
            , 1, (int)uiSpeakerMsgUI.SpeakerType.normal);

        AddChat(info);
    }

    /// <summary>
    /// Stores an IM voice message. Screen channel messages are kept only when their sender's name
    /// matches an entry in NpcSet; otherwise the record is recycled.
    /// </summary>
    public void AddChat(IMInfo im)
    {
        if (string.IsNullOrEmpty(im.target))
            return;

        // A message under the player's own name restarts that channel's send cooldown.
        if (Player.me.GetNpc() != null && im.target.Equals(Player.me.GetNpc().name))
        {
            SetSendTime(im.channel);
        }

        bool isSelfSend = Player.me.GetNpc() != null ? Player.me.GetNpc().name.Equals(im.target) : false;

        ChatInfo chat = GetChatInfo();
        chat.mChannelType = im.channel;
        chat.mIMiD = im.audioId;
        chat.mIMLength = im.voiceLength;
        chat.mIsIM = true;
        chat.mIMIsRead = isSelfSend;
        chat.mIMUrl = im.audioPath;
        chat.mChatType = im.chatType;
        // im.target holds fields separated by '#': name, level, faction, title level, VIP level,
        // family position. Example: "Ann#45#3#2#5#1" gives Ann, level 45, faction 3, title level
        // 2, VIP 5 and position 1. A missing field keeps the current value; an unparsable one
        // becomes 0 through TryParse.
        string[] names = im.target.Split('#');
        chat.mTarget = names[0];
        // For a bare name from someone else, level, faction, title and VIP are copied from the
        // newest private message from that name, if there is one.
        if (!isSelfSend && names.Length == 1)
        {
            Queue<ChatInfo> privateData;
            if (mPrivateChat.TryGetValue(chat.mTarget, out privateData))
            {
                ChatInfo info = null;
                // Walks to the end of the queue to reach the newest message.
                Queue<ChatInfo>.Enumerator it = privateData.GetEnumerator();
                while (it.MoveNext()) info = it.Current;
                if (info != null)
                {
                    chat.mFaction = info.mFaction;
                    chat.mLvl = info.mLvl;
                    chat.mABLvl = info.mABLvl;
                    chat.mVipLvl = info.mVipLvl;
                }
            }
        }
        else
        {
            if (names.Length > 1)
            {
                int.TryParse(names[1], out chat.mLvl);
            }

            if (names.Length > 2)
            {
                int.TryParse(names[2], out chat.mFaction);
            }

            if (names.Length > 3)
            {
                int.TryParse(names[3], out chat.mABLvl);
            }

            if (names.Length > 4)
            {
                int.TryParse(names[4], out chat.mVipLvl);
            }
        }

        chat.mFamilyPostion = string.Empty;

        // The family position comes from the sixth field when it is present. Otherwise the
        // player's own position is used when the sender is the player.
        if (chat.mChannelType == ChannelType.Family)
        {
            if (names.Length > 5)
            {
                int position = 0;
                int.TryParse(names[5], out position);

                string posDesc = FamilyHelper.GetFamilyPostionDesc((FendeDex.FamilyPosition)position);

                if (!string.IsNullOrEmpty(posDesc))
                {
                    chat.mFamilyPostion = posDesc;
                }
            }
            else if (Player.me.GetPlayerName().Equals(chat.mTarget))
            {
                FendeDex.FamilyPosition pos = FendeDex.FamilyManager.Instance.SelfPosition;
                string posDesc = FamilyHelper.GetFamilyPostionDesc(pos);
                if (!string.IsNullOrEmpty(posDesc))
                {
                    chat.mFamilyPostion = posDesc;
                }
            }
        }

        // Voice text is passed through the sensitive word filter, whatever the channel.
        chat.mChatContent = getFilterString(im.content);
        
        if (chat.mChannelType == ChannelType.Screen)
        {
            bool bFind = false;
            var it = NpcSet.instance.Npcs.GetEnumerator();
            while (it.MoveNext())
                if (it.Current.Value.name.Equals(chat.mTarget))
                {
                    bFind = true;
                    break;
                }

            if (bFind)
                AddChat(chat);
            else
                Release(chat);
        }
        else
        {
            AddChat(chat);
        }
    }

    /// <summary>
    /// Chat room text arrives as JSON. server_area is cut at its first space and kept in mParam,
    /// e.g. "S12 East" becomes "S12". The other keys fill the sender fields and the filtered text.
    /// Any exception while reading is logged and the record is recycled.
    /// </summary>
    public void AddChat(IMTextInfo im)
    {
        ChatInfo chat = GetChatInfo();

        try
        {
            YouMe.JsonData json = YouMe.JsonMapper.ToObject(im.content);
            chat.mParam = (string)json["server_area"];
            chat.mParam = string.IsNullOrEmpty(chat.mParam) ? "" : chat.mParam.Split(' ')[0];
            chat.mTarget = (string)json["nickname"];
            chat.mLvl = (int)json["level"];
            chat.mFaction = (int)json["job"];
            chat.mABLvl = (int)json["abTitle_level"];
            chat.mVipLvl = (int)json["vip_level"];
            chat.mChatContent = getFilterString((string)json["text"]);
            chat.mChatType = im.chatType;
            chat.mChannelType = ChannelType.ChatRoom;

            AddChat(chat);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            Release(chat);
        }
    }

    /// <summary>
    /// Common sink for every producer. A stored record gets the next index and the current time and
    /// becomes LastChatInfo. It then goes into the partner's private queue (unread count,
    /// Key_UpdateChatChannel) or into its channel queue (Key_NewChatMsg). Lines that are not red
    /// packets are also broadcast as a bubble.
    /// </summary>
    void AddChat(ChatInfo chat)
    {
        // && binds tighter than ||, so the record is dropped when it is not voice and has no text,
        // or when it is not a system line and its sender is blacklisted.
        if (!chat.mIsIM && string.IsNullOrEmpty(chat.mChatContent) == true ||
            chat.mChannelType != ChannelType.Systerm && KRelationList.Instance.HasRelation(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST, chat.mTarget))
        {
            Release(chat);
            return;
        }

        chat.mChatIndex = mIndex++;
        chat.mCreateTime = DateTime.Now;

        if (chat.mChannelType != ChannelType.Systerm)
        {
            chat.mDisplayVipLvl = (byte)chat.mVipLvl;
        }

        // Voice records without a URL consult the channel's auto-play setting; when it is on,
        // playback starts and the record is marked read. Voice records with a URL add their text
        // to the input history and are marked read.
        if (chat.mIsIM)
        {
            if (string.IsNullOrEmpty(chat.mIMUrl))
            {
                bool autoPlay = UIManager.Instance.mUIMain.mChat.mChatSet.AutoPlayIM(chat.mChannelType);
                if (autoPlay)
                {
                    IMManager.Instance.IMPlayRecord(chat.mIMiD, chat.mIMUrl);
                    chat.mLastPalyTime = Time.realtimeSinceStartup;
                    chat.mIMIsRead = true;
                }
            }
            else
            {
                AddInputHistory(chat.mChatContent, null);
                chat.mIMIsRead = true;
            }
        }

        LastChatInfo = chat;

        if (chat.mChannelType == ChannelType.Private)
        {
            Queue<ChatInfo> privateData = null;
            if (!mPrivateChat.TryGetValue(chat.mTarget, out privateData))
            {
                privateData = new Queue<ChatInfo>();
                mPrivateChat[chat.mTarget] = privateData;
            }
            privateData.Enqueue(chat);

            mNeedSavePrivateChatData = true;
            
            // Private queues keep the newest 100. The dropped record goes back to the pool, so the
            // UI must not hold it.
            if (privateData.Count > 100)
            {
                Release(privateData.Dequeue());
            }

            // Only received messages (OneToSelf) increase the count; any other private message
            // sets it to 0.
            AddUnReadMsg(chat.mTarget, chat.mChatType == ChatType.OneToSelf);

            Messenger<ChannelType, string>.Broadcast("Key_UpdateChatChannel", ChannelType.Private, chat.mTarget);
        }
        else
        {
            Queue<ChatInfo> datas = null;
            // A new channel queue starts with this message; trimming applies from the next message
            // on.
            if (mChats.TryGetValue(chat.mChannelType, out datas))
            {
                datas.Enqueue(chat);

                if (datas.Count > ChannelChatItemCount)
                {
                    Release(datas.Dequeue());
                }
            }
            else
            {
                datas = new Queue<ChatInfo>();
                datas.Enqueue(chat);
                mChats[chat.mChannelType] = datas;
            }

            Messenger<ChannelType>.Broadcast("Key_NewChatMsg", chat.mChannelType);
        }

        if (chat.mChatMsgType != eChatMsgType.RedPacket)
        {
            TitelCharText bubble = new TitelCharText();
            bubble.name = chat.mTarget;
            bubble.text = chat.mChatContent;
            // Expression ids are sent only when ParseChatData resolved the expression data. A
            // flagged record without data leaves both ids at 0.
            if (!chat.mIsExpression)
            {
                bubble.emoticonId = 0;
                bubble.expressionId = 0;
            }
            else if (chat.mExpressionData != null)
            {
                bubble.emoticonId = chat.mEmoticonId;
                bubble.expressionId = chat.mExpressionData.mExpId;
            }

            Messenger<TitelCharText>.Broadcast("Key_SetTitelCharText", bubble);
        }
    }

    /// <summary>
    /// add true increases the partner's count, starting at 1 for a new entry. add false sets it to
    /// 0 and creates the entry if missing. Example: three received messages give 3, and opening the
    /// conversation through GetPrivateChatData sets it back to 0.
    /// </summary>
    void AddUnReadMsg(string target, bool add)
    {
        if (mUnReadMsgDic.ContainsKey(target))
        {
            if (add)
            {
                mUnReadMsgDic[target] = mUnReadMsgDic[target] + 1;
            }
            else
            {
                mUnReadMsgDic[target] = 0;
            }
        }
        else
        {
            mUnReadMsgDic[target] = add ? 1 : 0;
        }
    }

    /// <summary>
    /// Reuses a pooled record when one is available. Pooled records were Reset, but their level,
    /// faction and title level still hold earlier values.
    /// </summary>
    public ChatInfo GetChatInfo()
    {
        if (mChacheChatInfo.Count > 0)
        {
            return mChacheChatInfo.Dequeue();
        }
        return new ChatInfo();
    }

    /// <summary>
    /// Resets info and queues it for reuse. The caller must have removed it from every queue, since
    /// a later GetChatInfo hands it out again.
    /// </summary>
    void Release(ChatInfo info)
    {
        info.Reset();
        mChacheChatInfo.Enqueue(info);
    }

    /// <summary>
    /// Returns a new list holding the channel queue oldest first, so callers can iterate while
    /// messages arrive. The records themselves are shared and pooled.
    /// </summary>
    public List<ChatInfo> GetChat(ChannelType type)
    {
        if (mChats.ContainsKey(type))
            return new List<ChatInfo>(mChats[type]);
        return new List<ChatInfo>();
    }

    /// <summary>
    /// Returns the live unread dictionary, not a copy.
    /// </summary>
    public Dictionary<string, int> GetPrivateChatReview()
    {
        return mUnReadMsgDic;
    }

    /// <summary>
    /// Returns the newest message with target by walking to the end of its queue, or null when
    /// there is none. The unread count is not touched.
    /// </summary>
    public ChatInfo GetLastPrivateChatData(string target)
    {
        if (!string.IsNullOrEmpty(target) && mPrivateChat.ContainsKey(target))
        {
            Queue<ChatInfo> data = mPrivateChat[target];

            int count = 0;
            foreach (ChatInfo item in data)
            {
                if (++count == data.Count)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the live queue for target and marks the conversation read. Empty or unknown targets
    /// get a new empty queue that is not stored.
    /// </summary>
    public Queue<ChatInfo> GetPrivateChatData(string target)
    {
        if (!string.IsNullOrEmpty(target) && mPrivateChat.ContainsKey(target))
        {
            AddUnReadMsg(target, false);
            return mPrivateChat[target];
        }
        return new Queue<ChatInfo>();
    }

    /// <summary>
    /// Same lookup as GetPrivateChatData without resetting the unread count.
    /// </summary>
    public Queue<ChatInfo> GetPrivateChatOriginalData(string target)
    {
        if (!string.IsNullOrEmpty(target) && mPrivateChat.ContainsKey(target))
        {
            return mPrivateChat[target];
        }
        return new Queue<ChatInfo>();
    }

    /// <summary>
    /// Releases every private and channel message, restarts indexing at 0 and sets every unread
    /// count to 0. ClearChatData(0) means all channels.
    /// </summary>
    public void Clear()
    {
        ClearPrivateChatData("");
        ClearChatData(0);

        mIndex = 0;
        LastChatInfo = null;

        List<string> keys = new List<string>(mUnReadMsgDic.Keys);
        foreach (string key in keys)
        {
            mUnReadMsgDic[key] = 0;
        }
    }

    /// <summary>
    /// An empty target releases every conversation; otherwise only that partner's is released. When
    /// something was removed, a save is requested and Key_UpdateChatChannel is broadcast with the
    /// target. The single-target branch zeroes that partner's unread count even when no
    /// conversation existed.
    /// </summary>
    public void ClearPrivateChatData(string target)
    {
        bool isOk = false;
        if (string.IsNullOrEmpty(target))
        {
            Dictionary<string, Queue<ChatInfo>>.Enumerator it = mPrivateChat.GetEnumerator();
            while (it.MoveNext())
            {
                Queue<ChatInfo>.Enumerator queueIt = it.Current.Value.GetEnumerator();
                while (queueIt.MoveNext())
                {
                    Release(queueIt.Current);
                }
            }
            if (mPrivateChat.Count > 0)
            {
                isOk = true;
            }
            mPrivateChat.Clear();

            List<string> keys = new List<string>(mUnReadMsgDic.Keys);
            foreach (string key in keys)
            {
                mUnReadMsgDic[key] = 0;
            }
        }
        else
        {
            Queue<ChatInfo> data = null;
            if (mPrivateChat.TryGetValue(target, out data))
            {
                Queue<ChatInfo>.Enumerator it = data.GetEnumerator();
                while (it.MoveNext())
                {
                    Release(it.Current);
                }
                isOk = true;
                mPrivateChat.Remove(target);
            }

            AddUnReadMsg(target, false);
        }

        if (isOk)
        {
            mNeedSavePrivateChatData = true;
            Messenger<ChannelType, string>.Broadcast("Key_UpdateChatChannel", ChannelType.Private, target);
        }
    }

    /// <summary>
    /// Channel 0 clears every public queue; any other value clears only that channel. Passing
    /// ChannelType.Private also zeroes every unread count, while the private queues in mPrivateChat
    /// stay as they are. When something was removed, the update is broadcast for the private
    /// channel.
    /// </summary>
    public void ClearChatData(ChannelType channel)
    {
        bool isOk = false;

        if (channel == 0)
        {
            Dictionary<ChannelType, Queue<ChatInfo>>.Enumerator it = mChats.GetEnumerator();
            while (it.MoveNext())
            {
                Queue<ChatInfo>.Enumerator queueIt = it.Current.Value.GetEnumerator();
                while (queueIt.MoveNext())
                {
                    Release(queueIt.Current);
                }
            }
            if (mChats.Count > 0)
            {
                isOk = true;
            }
            mChats.Clear();
        }
        else
        {
            Queue<ChatInfo> data = null;
            if (mChats.TryGetValue(channel, out data))
            {
                Queue<ChatInfo>.Enumerator it = data.GetEnumerator();
                while (it.MoveNext())
                {
                    Release(it.Current);
                }
                isOk = true;
                mChats.Remove(channel);
            }
        }

        if (channel == ChannelType.Private)
        {
            List<string> keys = new List<string>(mUnReadMsgDic.Keys);
            foreach (string key in keys)
            {
                mUnReadMsgDic[key] = 0;
            }
        }

        if (isOk)
        {
            Messenger<ChannelType, string>.Broadcast("Key_UpdateChatChannel", ChannelType.Private, "");
        }
    }

    /// <summary>
    /// Finds the newest private message over all partners by comparing the last entry of each queue
    /// by mChatIndex; null when there are no conversations. Queues are never empty, because each is
    /// created together with its first message, trimming only starts above 100, and clearing
    /// removes whole queues.
    /// </summary>
    public ChatInfo GetLastPrivateInfo()
    {
        Dictionary<string, Queue<ChatInfo>>.Enumerator it = mPrivateChat.GetEnumerator();
        ChatInfo info = null;
        while (it.MoveNext())
        {
            ChatInfo[] chats = it.Current.Value.ToArray();
            ChatInfo resultChat = chats[chats.Length - 1];
            if(info == null || resultChat.mChatIndex > info.mChatIndex)
            {
                info = resultChat;
            }
        }
        return info;
    }

    /// <summary>
    /// Live list used by the input UI, most recent last.
    /// </summary>
    public List<ChatInputHistory> HistoryInput
    {
        get
        {
            return mChatHistory;
        }
    }

    /// <summary>
    /// Keeps up to 10 distinct inputs, most recent last. A repeated input moves the existing entry
    /// to the end and keeps that entry's link data. A new input beyond 10 drops entry 0.
    /// NewHistoryInput is broadcast either way.
    /// </summary>
    public void AddInputHistory(string str, ChatInputLinkInfo[] data)
    {
        ChatInputHistory history = new ChatInputHistory();
        history.mDisplayStr = str;
        history.mData = data;
        bool exist = false;
        for (int i = 0; i < mChatHistory.Count; ++i)
        {
            if (ChatInputHistory.IsSameHistoryInput(mChatHistory[i], history))
            {
                exist = true;
                ChatInputHistory backup = mChatHistory[i];
                mChatHistory.RemoveAt(i);
                mChatHistory.Add(backup);
                break;
            }
        }

        if (!exist)
        {
            mChatHistory.Add(history);
            if (mChatHistory.Count > 10)
            {
                mChatHistory.RemoveAt(0);
            }
        }

        Messenger.Broadcast("NewHistoryInput");
    }

    /// <summary>
    /// Forwards to the chat UI, which tracks the cooldowns. Does nothing while the main UI is
    /// absent.
    /// </summary>
    public void SetSendTime(ChannelType type)
    {
        if ((bool)UIManager.Instance.mUIMain)
        {
            UIManager.Instance.mUIMain.mChat.SetSendTime(type);
        }
    }
    /// <summary>
    /// Rebuilds the sensitive word index from table rows. Every cell that is not blank after
    /// trimming is appended under its first character. Duplicates are kept, and the table order
    /// decides which word of a character's list is tried first.
    /// </summary>
    public static void LoadTable(System.Collections.Generic.List<string[]> lines)
    {
        chatFilter.Clear();

        for (int i = 0; i < lines.Count; ++i)
        {
            foreach (string word in lines[i])
            {
                string trimmed = word.Trim();
                if (!string.IsNullOrEmpty(trimmed))
                {
                    if (!chatFilter.ContainsKey(trimmed[0]))
                    {
                        chatFilter[trimmed[0]] = new System.Collections.Generic.List<string>();
                    }
                    chatFilter[trimmed[0]].Add(trimmed);
                }
            }
        }
    }

    /// <summary>
    /// 是否是推广
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool isAddPrompt(string str)
    {
        // Returns true when, after symbol stripping, some five consecutive characters are all
        // ASCII letters, digits or dots with at most two dots. Example: "a.b.c.d" matches at
        // "a.b.c", while "a...b" has three dots and does not. Input shorter than five characters
        // returns false before stripping.
        if (str.Length < 5)
        {
            return false;
        }

        str = NGUIText.StripSymbols(str);

        for (int i = 0; i < str.Length; ++i)
        {
            // j is the last index of the five-character window that starts at i.
            int j = i + 4;
            if (j < str.Length)
            {
                bool onlyLettersDigitsDots = true;
                int dotCount = 0;
                for (int k = i; k <= j; ++k)
                {
                    if (str[k] < '0' || str[k] > '9')
                    {
                        if (str[k] < 'A' || str[k] > 'Z')
                        {
                            if (str[k] < 'a' || str[k] > 'z')
                            {
                                if (str[k] == '.')
                                {
                                    ++dotCount;
                                }
                                else
                                {
                                    onlyLettersDigitsDots = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (onlyLettersDigitsDots && dotCount <= 2)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Scans from the left; the first word in the character's list that matches is recorded and
    /// skipped, otherwise the scan moves one character. Each recorded word is then replaced
    /// everywhere, with "*" for one character and "**" for longer words. Example: words "ab" and
    /// "c" turn "xabyc" into "x**y*". With an empty table the text comes back unchanged.
    /// </summary>
    public static string getFilterString(string text)
    {
        System.Collections.Generic.List<string> change = new System.Collections.Generic.List<string>();
        int offsetlen = 0;
        while (offsetlen < text.Length)
        {
            char word = text[offsetlen];
            int matchedLen = 1;
            if (chatFilter.ContainsKey(word))
            {
                System.Collections.Generic.List<string> sensitiveWords = chatFilter[word];
                for (int i = 0; i < sensitiveWords.Count; ++i)
                {
                    if (offsetlen + sensitiveWords[i].Length <= text.Length)
                    {
                        if (text.Substring(offsetlen, sensitiveWords[i].Length).Equals(sensitiveWords[i]))
                        {
                            matchedLen = sensitiveWords[i].Length;
                            if (!change.Contains(sensitiveWords[i]))
                            {
                                change.Add(sensitiveWords[i]);
                            }
                            break;
                        }
                    }
                }
            }

            offsetlen += matchedLen;
        }

        for (int i = 0; i < change.Count; ++i)
        {
            text = text.Replace(change[i], change[i].Length > 1 ? "**" : "*");
        }

        return text;
    }

    /// <summary>
    /// Returns true at the first character outside the allowed ranges or the first sensitive word.
    /// Null, tab, newline and carriage return are allowed. Other characters must lie in
    /// space..U+D7FF or U+E000..U+FFFD, so surrogate code units (U+D800..U+DFFF, which characters
    /// such as emoji use) make it return true. Unlike getFilterString it never skips past a matched
    /// word.
    /// </summary>
    public static bool stringIsInFilter(string text)
    {
        int offsetlen = 0;
        while (offsetlen < text.Length)
        {
            char word = text[offsetlen];
            switch (word)
            {
                case '\0':
                case '\t':
                case '\n':
                case '\r':
                    break;
                default:
                    if (!((word >= ' ' && word <= '\ud7ff') || (word >= '\ue000' && word <= '\ufffd') || (word >= 0x10000 && word <= 0x10ffff)))
                    {
                        return true;
                    }
                    break;
            }

            int matchedLen = 1;
            if (chatFilter.ContainsKey(word))
            {
                System.Collections.Generic.List<string> sensitiveWords = chatFilter[word];
                for (int i = 0; i < sensitiveWords.Count; ++i)
                {
                    if (offsetlen + sensitiveWords[i].Length <= text.Length)
                    {
                        if (text.Substring(offsetlen, sensitiveWords[i].Length).Equals(sensitiveWords[i]))
                        {
                            return true;
                        }
                    }
                }
            }

            offsetlen += matchedLen;
        }

        return false;
    }
    /// <summary>
    /// The first pass cuts plain text at each link marker (three 255 bytes plus a type byte) and at
    /// a terminating 0. It records each segment's offset, whether it is a link, and its type. The
    /// second pass decodes, trims and word-filters plain segments and turns links into tags, which
    /// may set fields on info. A truncated or unknown link makes the whole result empty.
    /// </summary>
    public static string ParseChatData(byte[] data, ChatInfo info)
    {
        List<Item> itemlist = info.mViewItem;
        itemlist.Clear();
        // Filtering is off for system messages, and a teamInfo link turns it off for the rest of
        // the message.
        bool needFilter = info.mChannelType != ChannelType.Systerm;
        string text = string.Empty;
        //为分割字符串准备(分割位置和分割出来的字符串是否要拼接链接信息), 其中分割位置为前一部分的结尾与后一部分的开头的中间位置
        List<int> cfsplit = new List<int>();
        List<bool> ishrefstr = new List<bool>();
        List<eChatLinkType> hrefType = new List<eChatLinkType>();
        // lastStartPos is where the current plain segment began, so a 0 or a marker right there
        // adds no empty text segment.
        int lastStartPos = 0;
        for (int i = 0; i < data.Length;)
        {
            // GetChatData always ends the payload with a 0; the text before it is recorded as the
            // last plain segment.
            if (data[i] == 0)
            {
                if (i == lastStartPos)
                {
                    break;
                }
                cfsplit.Add(i);
                ishrefstr.Add(false);
                hrefType.Add(eChatLinkType.none);
                break;
            }
            else if (i + 2 < data.Length && data[i] == 255 && data[i + 1] == 255 && data[i + 2] == 255)
            {
                // At a marker, text since lastStartPos (if any) is closed as a plain segment. The
                // link is then recorded with its payload starting 4 bytes after the marker.
                if (i != lastStartPos)
                {
                    cfsplit.Add(i);
                    ishrefstr.Add(false);
                    hrefType.Add(eChatLinkType.none);
                }
                eChatLinkType linkType = (eChatLinkType)data[i + 3];
                hrefType.Add(linkType);
                cfsplit.Add(i + 4);
                ishrefstr.Add(true);
                // linkLen is the fixed payload size from GetLinkLength; the branches below add the
                // 4 marker bytes to it.
                int linkLen = GetLinkLength(linkType);
                if (linkType == eChatLinkType.item)
                {
                    i += linkLen + 4;
                }
                else if (linkType == eChatLinkType.rolePos)
                {
                    i += linkLen + 4;
                }
                else if (linkType == eChatLinkType.roleInfo)
                {
                    // A roleInfo payload is a length byte followed by that many name bytes, so the
                    // step is 4 + 1 + length.
                    if (i + 4 >= data.Length) return "";
                    i += data[i + 4] + 4 + 1;
                }
                else if (linkType == eChatLinkType.im)
                {
                    // An im payload carries two length bytes of its own, the URL length and the
                    // text length. Each is bounds-checked before it is read.
                    int length = 4;

                    if (i + length >= data.Length) return "";
                    length += 2 + data[i + length];

                    if (length + i >= data.Length) return "";
                    length += data[length + i];

                    i += length + 4 + 1;
                }
                else if (linkType == eChatLinkType.teamInfo)
                {
                    i += linkLen + 4;
                    // A team link turns off word filtering for every plain segment of this
                    // message.
                    needFilter = false;
                }
                else if (linkType == eChatLinkType.followBattle)
                {
                    i += linkLen + 5;
                }
                else if (linkType == eChatLinkType.guessGameHelpReq)
                {
                    i += linkLen + 4;
                }
                else if (linkType == eChatLinkType.guessGameHelpResp)
                {
                    i += linkLen + 4;
                }
                else if (linkType == eChatLinkType.expression)
                {
                    i += linkLen + 4;
                }
                else if (linkType == eChatLinkType.familyinfo)
                {
                    // familyinfo carries 4 id bytes, a name length byte and the name, so data[i +
                    // 8] is the name length. Example: a 6-byte name advances i by 9 + 6 = 15.
                    int length = 9;

                    if (i + length >= data.Length)
                    {
                        return "";
                    }
                    length += data[i + length - 1];

                    i += length;
                }
                else if (linkType == eChatLinkType.wardrobe)
                {
                    i += linkLen + 4;
                }
                else if (linkType == eChatLinkType.pet)
                {
                    i += linkLen + 4;
                }
                else if (linkType == eChatLinkType.exchangesell)
                {
                    i += linkLen + 4;
                }
                else if (linkType == eChatLinkType.familySeekHelp)
                {
                    i += linkLen + 4;
                }
                else if (linkType == eChatLinkType.serverIndex)
                {
                    i += linkLen + 4;
                }
                else
                    return string.Empty;

                // The next plain segment starts right after this link.
                lastStartPos = i;
            }
            else
            {
                ++i;
            }
        }

        // No segment was recorded, because there was no marker and no text before a 0. The whole
        // buffer is decoded as one string and trimmed, without word filtering.
        if (cfsplit.Count == 0)
        {
            text = Encoding.UTF8.GetString(data);
            text = Utils.Trim(text);
            return text;
        }

        text = string.Empty;
        List<Item> itemlists = itemlist;
        int listpos = 0;
        // listpos is where the next segment's bytes begin. Link entries jump to their payload
        // start, and plain entries read from listpos up to their recorded end.
        for (int i = 0; i < ishrefstr.Count; ++i)
        {
            if (ishrefstr[i])
            {
                listpos = cfsplit[i];
                int length = GetLinkLength(hrefType[i]);
                if (hrefType[i] == eChatLinkType.item)
                {
                    if (listpos + length > data.Length)
                    {
                        return "";
                    }
                    Item item = new Item(data, listpos);
                    if (item.info == null) return "";
                    // The number in the OnItemClick tag is this item's index in info.mViewItem,
                    // added right after.
                    text = string.Format("{0}[url=OnItemClick,{1}]{2}[{3}][-][/url]", text, itemlists.Count, ItemManager.GetColorStr(item.info.mPropQuality), item.info.szName);
                    itemlists.Add(item);
                    listpos += length;
                }
                else if (hrefType[i] == eChatLinkType.rolePos)
                {
                    if (listpos + length > data.Length)
                    {
                        return "";
                    }
                    // rolePos carries map id, x and y as three 16-bit values. An unknown map id
                    // empties the result.
                    int mapid = BitConverter.ToInt16(data, listpos);
                    int posx = BitConverter.ToInt16(data, listpos + 2);
                    int posy = BitConverter.ToInt16(data, listpos + 4);
                    if (!MapManager.Instance.dicMapList.ContainsKey(mapid))
                    {
                        return "";
                    }
                    string mapName = MapManager.Instance.dicMapList[mapid].name;
                    string posInfo = GetLinkDes(eChatLinkType.rolePos, new object[] { mapName, mapid, posx, posy });
                    text = string.Format("{0}{1}", text, posInfo);

                    listpos += length;
                }
                else if (hrefType[i] == eChatLinkType.roleInfo)
                {
                    if (listpos + 1 > data.Length || listpos + 1 + data[listpos] > data.Length)
                    {
                        return "";
                    }
                    // The roleInfo name is read from its own length byte, so the GetLinkLength
                    // value is not used here.
                    int nameLen = data[listpos];
                    string name = Encoding.UTF8.GetString(data, listpos + 1, nameLen);
                    text = string.Format("{0}[url=OnRoleInfoClick,{1}]{2}[{1}][-][/url]", text, name, ItemManager.GetColorStr(PropQuality.Blue));

                    listpos += nameLen + 1;
                }
                else if (hrefType[i] == eChatLinkType.im)
                {
                    if (listpos + 3 > data.Length || listpos + 3 + data[listpos] > data.Length || listpos + 3 + data[listpos] + data[listpos + 2 + data[listpos]] > data.Length)
                    {
                        return "";
                    }
                    int len = data[listpos];
                    ++listpos;

                    info.mIMUrl = Encoding.UTF8.GetString(data, listpos, len);

                    //播放长度
                    listpos += len;
                    info.mIMLength = data[listpos];
                    ++listpos;
                    len = data[listpos];
                    ++listpos;
                    // The IM text replaces everything decoded so far instead of being appended,
                    // and marks info as an unread voice message.
                    text = Encoding.UTF8.GetString(data, listpos, len);
                    listpos += len;

                    info.mIsIM = true;
                    info.mIMIsRead = false;
                }
                else if (hrefType[i] == eChatLinkType.teamInfo)
                {
                    // The team link becomes a join-team tag in green around the text decoded so
                    // far, and the message moves into the Recruit channel.
                    text = string.Format("[url=OnTeamInfoClick,{1}]{0}{2}[{1}][-][/url]", text, "申請入隊", ItemManager.GetColorStr(PropQuality.Green));
                    info.mChannelType = ChannelType.Recruit;
                }
                else if (hrefType[i] == eChatLinkType.followBattle)
                {
                    if (listpos + length > data.Length)
                    {
                        return "";
                    }
                    // The followBattle fields are read, then the method returns an empty string,
                    // so such messages have no text.
                    byte statu = data[listpos];
                    ++listpos;
                    int mapId = BitConverter.ToInt16(data, listpos);
                    listpos += 2;
                    int posX = BitConverter.ToInt16(data, listpos);
                    listpos += 2;
                    int posY = BitConverter.ToInt16(data, listpos);
                    listpos += 2;
                    int mobID = BitConverter.ToInt16(data, listpos);
                    listpos += 2;

                    return "";
                }
                else if (hrefType[i] == eChatLinkType.guessGameHelpReq)
                {
                    if (listpos + length > data.Length)
                    {
                        return "";
                    }
                    // Replaces the text with the question and four clickable options. Each
                    // OnGuessGameClick tag carries the question id and an option index from 0 to
                    // 3. Unknown ids leave the text unchanged.
                    int id = BitConverter.ToInt16(data, listpos);
                    GuessGameSetting.Question question = GuessGameSetting.Get(id);
                    if (question != null)
                    {
                        text = question.question;
                        string fullAnswer = StringsMgr.GetString("GuessGame_HelpQuestion");
                        text = string.Format(fullAnswer, question.question
                            , string.Format("[url=OnGuessGameClick,{1},{2}]{3}[/url]", text, id, 0, question.options[0])
                            , string.Format("[url=OnGuessGameClick,{1},{2}]{3}[/url]", text, id, 1, question.options[1])
                            , string.Format("[url=OnGuessGameClick,{1},{2}]{3}[/url]", text, id, 2, question.options[2])
                            , string.Format("[url=OnGuessGameClick,{1},{2}]{3}[/url]", text, id, 3, question.options[3]));
                    }
                    listpos += length;
                }
                else if (hrefType[i] == eChatLinkType.guessGameHelpResp)
                {
                    if (listpos + length > data.Length)
                    {
                        return "";
                    }
                    int id = BitConverter.ToInt16(data, listpos);
                    // op indexes question.options directly, so it has to be one of the encoded
                    // option indexes.
                    int op = BitConverter.ToInt16(data, listpos + 2);
                    GuessGameSetting.Question question = GuessGameSetting.Get(id);
                    if (question != null)
                    {
                        text = string.Format(StringsMgr.GetString("GuessGame_HelpOption"), question.question, question.options[op]);
                        Debug.Log(text);
                    }
                    listpos += length;
                }
                else if (hrefType[i] == eChatLinkType.expression)
                {
                    if (listpos + length > data.Length)
                    {
                        return "";
                    }
                    // Two 16-bit ids select the expression. Unknown expressions empty the result;
                    // known ones append their name in brackets and flag info.
                    info.mEmoticonId = BitConverter.ToInt16(data, listpos);
                    int emoteId = BitConverter.ToInt16(data, listpos + 2);
                    info.mExpressionData = Singleton<ChatExpressionMgr>.Instance.GetExpressionData(info.mEmoticonId, emoteId);
                    if(info.mExpressionData != null)
                    {
                        text = string.Format("{0}[{1}]", text, info.mExpressionData.mExpName);
                        info.mIsExpression = true;
                    }
                    else
                    {
                        return "";
                    }
                    listpos += length;
                }
                else if (hrefType[i] == eChatLinkType.familyinfo)
                {
                    // The check covers the 4 id bytes, the length byte and the name bytes that
                    // length announces.
                    if (listpos + 4 + 1 > data.Length || listpos + 5 + data[listpos + 4] > data.Length)
                    {
                        return "";
                    }
                    uint familyid = BitConverter.ToUInt32(data, listpos);
                    listpos += 4;
                    int familynamelen = data[listpos];
                    listpos ++;
                    string familyName = Encoding.UTF8.GetString(data, listpos, familynamelen);
                    listpos += familynamelen;

                    text = string.Format(StringsMgr.GetString("ChatManager_6"), text, familyName, familyid, StringsMgr.GetString("ChatManager_7"), ItemManager.GetColorStr(PropQuality.Green), ItemManager.GetColorStr(PropQuality.Blue));
                    // A family link moves the message into the Recruit channel, like the team
                    // link.
                    info.mChannelType = ChannelType.Recruit;
                }else if(hrefType[i] == eChatLinkType.wardrobe)
                {
                    if(listpos + length > data.Length)
                    {
                        return "";
                    }

                    // The wardrobe payload is a 4-byte id followed by a 4-byte type. Unknown
                    // entries add no text.
                    uint wardrobeId = BitConverter.ToUInt32(data, listpos);
                    listpos += 4;

                    int wardTp = BitConverter.ToInt32(data, listpos);
                    listpos += 4;

                    WardrobeSetting.KWardrobeData wardrobeData = WardrobeSetting.GetData((KE_WardrobeType)wardTp, wardrobeId);

                    if(wardrobeData != null)
                    {
                        text = string.Format(StringsMgr.GetString("ChatManager_8"), text, wardrobeData.strName, wardrobeId, wardTp, ItemManager.GetColorStr(wardrobeData.mQlt));
                    }
                }
                else if (hrefType[i] == eChatLinkType.pet)
                {
                    if(listpos + length > data.Length)
                    {
                        return "";
                    }

                    // The pet payload is a 4-byte index and a 4-byte pet id. The OnPetClick tag
                    // carries both.
                    int petIdx = BitConverter.ToInt32(data, listpos);
                    listpos += 4;
                    uint petId = BitConverter.ToUInt32(data, listpos);
                    listpos += 4;

                    PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById(petId);

                    if (petData != null)
                    {
                        text = string.Format("{0}[url=OnPetClick,{1},{2}]{3}[{4}][-][/url]", text, petIdx, petId, ItemManager.GetColorStr(petData.qlt), petData.petName);
                    }
                }
                else if(hrefType[i] == eChatLinkType.exchangesell)
                {
                    if(listpos + length > data.Length)
                    {
                        return "";
                    }

                    // The payload holds an 8-byte commodity id, 4-byte remain, a 1-byte quick flag
                    // and a 4-byte price: 17 bytes, matching GetLinkLength.
                    ulong id = BitConverter.ToUInt64(data, listpos);
                    listpos += 8;
                    int vremain = BitConverter.ToInt32(data, listpos);
                    listpos += 4;
                    byte isQuick = data[listpos++];
                    int price = BitConverter.ToInt32(data, listpos);
                    listpos += 4;

                    Mall.ExchangeCommodityData item = Singleton<ExchangeMgr>.Instance.GetCommodityData(id);

                    if(item != null)
                    {
                        text = string.Format(StringsMgr.GetString("ChatManager_9"), text, item.Name, vremain, isQuick, price, ItemManager.GetColorStr(item.PQuality));
                    }
                }
                else if(hrefType[i] == eChatLinkType.familySeekHelp)
                {
                    if(listpos + length > data.Length)
                    {
                        return "";
                    }
                    // Six 16-bit values (12 bytes): help id, count and four item index parts, in
                    // the order SendFamilyHelpInfo wrote them.
                    int helpId = BitConverter.ToInt16(data, listpos);
                    listpos += 2;
                    int count = BitConverter.ToInt16(data, listpos);
                    listpos += 2;
                    ItemIndex index = new ItemIndex();
                    index.nGenre = BitConverter.ToInt16(data, listpos);
                    listpos += 2;
                    index.nDetailType = BitConverter.ToInt16(data, listpos);
                    listpos += 2;
                    index.nParticular = BitConverter.ToInt16(data, listpos);
                    listpos += 2;
                    index.nLevel = BitConverter.ToInt16(data, listpos);
                    listpos += 2;

                    // A missing item gives an empty item string, but the help tag is still built.
                    Item item = Item.CreateItem(index);
                    string strItem = item == null?"":ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality);
                    string helpText = string.Format(StringsMgr.GetString("ChatManager_10"), info.mTarget, strItem);

                    text = string.Format("[url=OnFamilySeekHelp,{1}]{4}{0}*{5}{2}[{3}][-][/url]", text, helpId, ItemManager.GetColorStr(PropQuality.Green), StringsMgr.GetString("ChatManager_11"), helpText, count);
                }else if(hrefType[i] == eChatLinkType.serverIndex)
                {
                    if(listpos + length > data.Length)
                    {
                        return "";
                    }

                    // Sets only info.mServerIndex and adds no text.
                    info.mServerIndex = BitConverter.ToInt16(data, listpos);
                    listpos += 2;
                }
            }
            else
            {
                // A plain segment runs from listpos up to its recorded end offset.
                string newtext = Encoding.UTF8.GetString(data, listpos, cfsplit[i] - listpos);
                newtext = Utils.Trim(newtext);

                if (needFilter)
                {
                    newtext = getFilterString(newtext);
                }

                text = string.Format("{0}{1}", text, newtext);
                listpos = cfsplit[i];
            }
        }
        return text;
    }

    /// <summary>
    /// Only rolePos has a description: "Map(x,y)" in the Red1 colour, inside an OnPosClick tag that
    /// carries map id and coordinates. Other types return empty. args must be a string and three
    /// ints for the casts to succeed.
    /// </summary>
    public static string GetLinkDes(eChatLinkType type, params object[] args)
    {
        if (type == eChatLinkType.rolePos)
        {
            string mapName = (string)args[0];
            int mapId = (int)args[1];
            int posx = (int)args[2];
            int posy = (int)args[3];
            mapName = string.Format("{3}[{0}({1},{2})][-]", mapName, posx, posy, ItemManager.GetColorStr(PropQuality.Red1));
            return string.Format("[url=OnPosClick,{0},{1},{2}]{3}[/url]", mapId, posx, posy, mapName);
        }
        return string.Empty;
    }

    /// <summary>
    /// Fixed payload size in bytes after the four marker bytes, matching what GetLinkData writes.
    /// roleInfo depends on the local player's name. familyinfo and teamInfo return 0, and
    /// ParseChatData reads their real size from the data.
    /// </summary>
    public static int GetLinkLength(eChatLinkType type)
    {
        switch (type)
        {
            case eChatLinkType.item:
                return 102;
            case eChatLinkType.rolePos:
                return 6;
            case eChatLinkType.roleInfo:
                if (Player.me.GetNpc() != null)
                    return Encoding.UTF8.GetBytes(Player.me.GetNpc().name).Length;
                return 0;
            case eChatLinkType.teamInfo:
                return 0;
            case eChatLinkType.followBattle:
                return 9;
            case eChatLinkType.guessGameHelpReq:
                return 2;
            case eChatLinkType.guessGameHelpResp:
                return 4;
            case eChatLinkType.expression:
                return 4;
            case eChatLinkType.familyinfo:
                return 0;
            case eChatLinkType.wardrobe:
                return 8;
            case eChatLinkType.exchangesell:
                // 8 + 4 + 1 + 4 = 17 bytes of exchangesell fields.
                return (11 + 4 + 2);
            case eChatLinkType.familySeekHelp:
                return 12;
            case eChatLinkType.pet:
                return 8;
            case eChatLinkType.serverIndex:
                return 2;
        }
        return 0;
    }

    /// <summary>
    /// Encodes one link as 255, 255, 255, type, then the payload. Returns null for none, for
    /// unhandled types and for item links without an Item. Each case writes the layout
    /// ParseChatData reads back, so the two must change together. Multi-byte values use
    /// BitConverter in the machine's byte order.
    /// </summary>
    public static byte[] GetLinkData(eChatLinkType type, object[] obj)
    {
        byte[] array = null;
        if (type == eChatLinkType.none)
        {
            return array;
        }
        switch (type)
        {
            case eChatLinkType.item:
                {
                    Item item = obj[0] as Item;
                    if (item != null)
                    {
                        array = item.GetData();
                    }
                    break;
                }
            case eChatLinkType.roleInfo:
                {
                    // roleInfo always encodes the local player's name after its one-byte length,
                    // ignoring obj.
                    array = Encoding.UTF8.GetBytes(Player.me.GetNpc().name);
                    byte[] datas = new byte[array.Length + 1];
                    array.CopyTo(datas, 1);
                    datas[0] = (byte)array.Length;
                    array = datas;
                    break;
                }
            case eChatLinkType.rolePos:
                {
                    array = new byte[6];
                    int offset = 0;
                    // Each int is truncated to 16 bits. Three values fill the 6 bytes; e.g. (12,
                    // 300, 45) becomes 12,0 44,1 45,0 on a little-endian machine.
                    for (int i = 0; i < obj.Length; ++i)
                    {
                        int num = (int)obj[i];
                        byte[] bytes = BitConverter.GetBytes((short)num);
                        bytes.CopyTo(array, offset);
                        offset += bytes.Length;
                    }
                    break;
                }
            case eChatLinkType.teamInfo:
                {
                    array = new byte[0];

                    break;
                }
            case eChatLinkType.im:
                {
                    string url = (string)obj[0];

                    byte playTimeBytes = (byte)obj[1];

                    string singer = (string)obj[2];

                    // The singer is cut to 50 characters before encoding. The layout is URL
                    // length, URL, play time byte, singer length, singer.
                    if (singer.Length > 50)
                    {
                        singer = singer.Substring(0, 50);
                    }

                    byte[] nameArray = Encoding.UTF8.GetBytes(url);
                    byte[] singerArray = Encoding.UTF8.GetBytes(singer);
                    array = new byte[nameArray.Length + singerArray.Length + 3];
                    int offset = 0;
                    array[offset] = (byte)nameArray.Length;
                    offset++;
                    nameArray.CopyTo(array, offset);
                    offset += nameArray.Length;
                    array[offset] = playTimeBytes;
                    offset++;
                    array[offset] = (byte)singerArray.Length;
                    offset++;
                    singerArray.CopyTo(array, offset);
                    offset += singerArray.Length;
                    break;
                }
            case eChatLinkType.followBattle:
                {
                    eFBState state = (eFBState)obj[0];
                    array = new byte[9];
                    int offset = 0;
                    // One state byte, followed by the remaining values as 16-bit numbers.
                    array[offset++] = (byte)(int)state;
                    for (int i = 1; i < obj.Length; ++i)
                    {
                        int num = (int)obj[i];
                        byte[] bytes = BitConverter.GetBytes((short)num);
                        bytes.CopyTo(array, offset);
                        offset += bytes.Length;
                    }
                    break;
                }
            case eChatLinkType.guessGameHelpReq:
                {
                    array = BitConverter.GetBytes((short)(int)obj[0]);
                    break;
                }
            case eChatLinkType.guessGameHelpResp:
                {
                    array = new byte[4];
                    byte[] temparray = BitConverter.GetBytes((short)(int)obj[0]);
                    byte[] tempop = BitConverter.GetBytes((short)(int)obj[1]);
                    temparray.CopyTo(array, 0);
                    tempop.CopyTo(array, 2);
                    break;
                }
            case eChatLinkType.expression:
                {
                    array = new byte[4];
                    byte[] emoticonid = BitConverter.GetBytes((short)(int)obj[0]);
                    byte[] expressionid = BitConverter.GetBytes((short)(int)obj[1]);
                    emoticonid.CopyTo(array, 0);
                    expressionid.CopyTo(array, 2);
                    break;
                }
            case eChatLinkType.familyinfo:
                {
                    // familyinfo always encodes the player's own family from FamilyManager and
                    // ignores obj.
                    byte[] familyname = Encoding.UTF8.GetBytes(FamilyManager.Instance.SelfFamily.Name);
                    array = new byte[4 + 1 + familyname.Length];
                    byte[] familyid = BitConverter.GetBytes(FamilyManager.Instance.SelfFamily.Id);
                    familyid.CopyTo(array, 0);
                    array[4] = (byte)familyname.Length;
                    familyname.CopyTo(array, 5);
                }break;
            case eChatLinkType.wardrobe:
                {
                    array = new byte[8];
                    byte[] wardbyte = BitConverter.GetBytes((uint)obj[0]);
                    byte[] tpbyte = BitConverter.GetBytes((int)obj[1]);
                    wardbyte.CopyTo(array, 0);
                    tpbyte.CopyTo(array, wardbyte.Length);
                }break;
            case eChatLinkType.pet:
                {
                    array = new byte[8];
                    byte[] idbyte = BitConverter.GetBytes((int)obj[0]);
                    byte[] petIdbyte = BitConverter.GetBytes((uint)obj[1]);

                    idbyte.CopyTo(array, 0);
                    petIdbyte.CopyTo(array, idbyte.Length);
                }break;
            case eChatLinkType.exchangesell:
                {
                    array = new byte[GetLinkLength(eChatLinkType.exchangesell)];
                    byte[] id = BitConverter.GetBytes((ulong)obj[0]);
                    byte[] remain = BitConverter.GetBytes((int)obj[1]);
                    // obj order is id (ulong), remain (int), flag (byte), price (int); the flag is
                    // written between remain and price.
                    byte[] price = BitConverter.GetBytes((int)obj[3]);

                    int offset = 0;

                    id.CopyTo(array, offset);
                    offset += id.Length;
                    remain.CopyTo(array, offset);
                    offset += remain.Length;

                    array[offset++] = (byte)obj[2];
                    price.CopyTo(array, offset);
                    offset += price.Length;

                }break;
            case eChatLinkType.familySeekHelp:
                {
                    array = new byte[GetLinkLength(eChatLinkType.familySeekHelp)];
                    // Each value becomes 2 bytes at position i * 2, so six values fill the 12-byte
                    // buffer.
                    for (int i = 0; i < obj.Length; ++i)
                    {
                        byte[] temp = BitConverter.GetBytes((short)(int)obj[i]);
                        temp.CopyTo(array, i * 2);
                    }
                    break;
                }
            case eChatLinkType.serverIndex:
                {
                    array = new byte[2];
                    // Always encodes the current server's index and ignores obj.
                    byte[] buffer = BitConverter.GetBytes((short)ServerLstMgr.Instance.mCurServerInfo.nSvrIdx);
                    buffer.CopyTo(array, 0);
                }break;
        }
        if (array == null)
        {
            return array;
        }
        byte[] dataArray = array;
        // The four prefix bytes are what ParseChatData looks for.
        array = new byte[dataArray.Length + 4];
        for (int j = 0; j < 3; ++j)
        {
            array[j] = 255;
        }
        array[3] = (byte)(int)type;
        dataArray.CopyTo(array, 4);
        return array;
    }

    /// <summary>
    /// Packs input text into a payload that ends with a 0 byte. Without links it is the UTF-8 text
    /// plus that 0. With links, each "[name]" is compared with the link descriptions in list order;
    /// on a match it is replaced by that link's binary form, and that link plus all earlier ones
    /// are used up. Unmatched brackets stay as literal text. linkInfo is restored to a list of the
    /// caller's original entries before returning.
    /// </summary>
    public static byte[] GetChatData(string text, ref List<ChatInputLinkInfo> linkInfo)
    {
        if (linkInfo.Count > 0)
        {
            List<ChatInputLinkInfo> infolist = new List<ChatInputLinkInfo>(linkInfo);
            List<string> cfrepairtext = new List<string>();
            List<bool> ishrefstr = new List<bool>();
            int breakpos = -1;
            int cfrepairtextpos = 0;
            // Example: "hi [Sword] ok" splits into plain "hi ", link candidate "Sword" and plain "
            // ok". An empty "[]" is not split, and a later '[' restarts the candidate.
            for (int i = 0; i < text.Length; ++i)
            {
                if (text[i] == '[')
                {
                    breakpos = i + 1;
                }
                else if (text[i] == ']' && breakpos > 0 && breakpos != i)
                {
                    // breakpos - 1 is the '[' itself, so the plain part ends just before it.
                    if (breakpos - cfrepairtextpos > 1)
                    {
                        cfrepairtext.Add(text.Substring(cfrepairtextpos, breakpos - cfrepairtextpos - 1));
                        ishrefstr.Add(false);
                    }

                    cfrepairtext.Add(text.Substring(breakpos, i - breakpos));
                    ishrefstr.Add(true);

                    cfrepairtextpos = i + 1;
                }
            }

            if (cfrepairtextpos < text.Length)
            {
                cfrepairtext.Add(text.Substring(cfrepairtextpos));
                ishrefstr.Add(false);
            }

            //判断文本是否由左边link节点而来
            List<string> hrefnames = new List<string>();
            for (int i = 0; i < linkInfo.Count; ++i)
            {
                hrefnames.Add(GetChatLinkDes(linkInfo[i]));
            }

            List<byte[]> hrefLists = new List<byte[]>();
            int length = 0;
            for (int i = 0; i < cfrepairtext.Count; ++i)
            {
                byte[] m_data = null;
                if (!ishrefstr[i])
                {
                    m_data = Encoding.UTF8.GetBytes(cfrepairtext[i]);
                }
                else
                {
                    bool ishref = false;

                    for (int j = 0; j < hrefnames.Count; ++j)
                    {
                        // Links whose data was not found have an empty description and can never
                        // match.
                        if (string.IsNullOrEmpty(hrefnames[j])) continue;
                        //若是href再加协议
                        if (hrefnames[j].Equals(cfrepairtext[i]))
                        {
                            if (linkInfo[j].linkType == eChatLinkType.item)
                            {
                                Item item = linkInfo[j].data[0] as Item;
                                if (item == null) continue;
                                m_data = GetLinkData(eChatLinkType.item, new object[] { item });
                                ishref = true;
                            }
                            else if (linkInfo[j].linkType == eChatLinkType.rolePos)
                            {
                                m_data = GetLinkData(eChatLinkType.rolePos, linkInfo[j].data);
                                ishref = true;
                            }
                            else if (linkInfo[j].linkType == eChatLinkType.roleInfo)
                            {
                                m_data = GetLinkData(eChatLinkType.roleInfo, linkInfo[j].data);
                                ishref = true;
                            }
                            else if (linkInfo[j].linkType == eChatLinkType.teamInfo)
                            {
                                m_data = GetLinkData(eChatLinkType.teamInfo, linkInfo[j].data);
                                ishref = true;
                            }
                            else if (linkInfo[j].linkType == eChatLinkType.wardrobe)
                            {
                                m_data = GetLinkData(eChatLinkType.wardrobe, linkInfo[j].data);
                                ishref = true;
                            }
                            else if(linkInfo[j].linkType == eChatLinkType.pet)
                            {
                                m_data = GetLinkData(eChatLinkType.pet, linkInfo[j].data);
                                ishref = true;
                            }
                            else if(linkInfo[j].linkType == eChatLinkType.exchangesell)
                            {
                                m_data = GetLinkData(eChatLinkType.exchangesell, linkInfo[j].data);
                                ishref = true;
                            }
                            else if(linkInfo[j].linkType == eChatLinkType.familySeekHelp)
                            {
                                m_data = GetLinkData(eChatLinkType.familySeekHelp, linkInfo[j].data);
                                ishref = true;
                            }

                            if (ishref)
                            {
                                // Dropping every entry up to j keeps later brackets matched to
                                // later links, so two links with the same name map to the first
                                // and second entries in order.
                                linkInfo.RemoveRange(0, j + 1);
                                hrefnames.RemoveRange(0, j + 1);
                                break;
                            }
                        }
                    }

                    if (!ishref)
                    {
                        // An unmatched part gets its brackets back, e.g. "[abc]" stays literal
                        // text.
                        m_data = Encoding.UTF8.GetBytes(string.Format("[{0}]", cfrepairtext[i]));
                    }
                }
                hrefLists.Add(m_data);
                length += m_data.Length;
            }

            // The extra byte is the 0 terminator at which ParseChatData stops.
            byte[] array = new byte[length + 1];
            breakpos = 0;
            for (int m = 0; m < hrefLists.Count; ++m)
            {
                hrefLists[m].CopyTo(array, breakpos);
                breakpos += hrefLists[m].Length;
            }
            array[length] = 0;
            // Undoes the removals made while matching, so the caller's history gets the full link
            // list.
            linkInfo = infolist;

            return array;
        }
        else
        {
            byte[] array = Encoding.UTF8.GetBytes(text);
            byte[] datas = new byte[array.Length + 1];
            array.CopyTo(datas, 0);
            datas[array.Length] = 0;
            return datas;
        }
    }

    /// <summary>
    /// Returns the text shown in the input box for a link, which GetChatData looks for between
    /// brackets. It returns empty when the referenced data is not found or the type has no
    /// description here.
    /// </summary>
    public static string GetChatLinkDes(ChatInputLinkInfo info)
    {
        string result = "";
        switch (info.linkType)
        {
            case eChatLinkType.item:
                Item item = info.data[0] as Item;
                if (item != null)
                {
                    result = item.info.szName;
                }
                break;

            case eChatLinkType.rolePos:
                {
                    int mapId = (int)info.data[0];
                    int posx = (int)info.data[1];
                    int posy = (int)info.data[2];
                    if (MapManager.Instance.dicMapList.ContainsKey(mapId))
                        result = string.Format("{0}({1},{2})", MapManager.Instance.dicMapList[mapId].name, posx, posy);
                }
                break;
            case eChatLinkType.roleInfo:
                result = Player.me.GetNpc().name;
                break;
            case eChatLinkType.teamInfo:
                result = StringsMgr.GetString("ChatManager_12");
                break;
            case eChatLinkType.expression:
                {
                    int emoticonid = (int)info.data[0];
                    int expressionid = (int)info.data[1];

                    ChatExpressionMgr.ChatExpressionData expressionData = Singleton<ChatExpressionMgr>.Instance.GetExpressionData(emoticonid, expressionid);

                    if (expressionData != null)
                    {
                        result = expressionData.mExpName;
                    }
                }
                break;
            case eChatLinkType.wardrobe:
                {
                    KE_WardrobeType tp = (KE_WardrobeType)(int)info.data[1];
                    uint id = (uint)info.data[0];
                    WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(tp, id);

                    if(data != null){
                        result = data.strName;

                    }
                }
                break;
            case eChatLinkType.exchangesell:
                {
                    ulong commodityId = (ulong)info.data[0];

                    Mall.ExchangeCommodityData commodity = Singleton<ExchangeMgr>.Instance.GetCommodityData(commodityId);

                    if (commodity != null)
                    {
                        result = commodity.Name;
                    }
                }
                break;
            case eChatLinkType.familySeekHelp:
                {
                    result = StringsMgr.GetString("ChatManager_13");
                }break;
            case eChatLinkType.pet:
                {
                    PetsSetting.PetsData data = PetsSetting.GetDicPetBaseDataById((uint)info.data[1]);

                    if(data != null){
                        result = data.petName;
                    }else
                    {
                        result = StringsMgr.GetString("ChatManager_14");
                    }
                }
                break;
        }

        return result;
    }

    /// <summary>
    /// Builds a ChatInputLinkInfo holding the values later passed to GetLinkData. Item links accept
    /// an item id (uint) or an Item; rolePos needs exactly three values. In these two cases, and
    /// for unhandled types, the result can be null. Other cases cast data directly, so the boxed
    /// types must match exactly, for example uint and not int.
    /// </summary>
    public static ChatInputLinkInfo GetLinkInfo(eChatLinkType type, object[] data = null)
    {
        ChatInputLinkInfo info = null;
        switch (type)
        {
            case eChatLinkType.item:
                {
                    if (data != null && data.Length > 0)
                    {
                        object item = null;
                        System.Type t = data[0].GetType();
                        if (t == typeof(uint))
                        {
                            item = ItemManager.instance.GetItemByID((uint)data[0]);
                        }else if (t == typeof(Item))
                        {
                            item = data[0];
                        }
                        if (item != null)
                        {
                            info = new ChatInputLinkInfo();
                            info.linkType = eChatLinkType.item;
                            info.data = new object[] { item };
                        }
                    }
                }break;
            case eChatLinkType.roleInfo:
                {
                    info = new ChatInputLinkInfo();
                    info.linkType = type;
                }break;
            case eChatLinkType.teamInfo:
                {
                    info = new ChatInputLinkInfo();
                    info.linkType = type;
                } break;
            case eChatLinkType.rolePos:
                {
                    if (data != null && data.Length == 3)
                    {

                        int mapId = (int)data[0];
                        int posx = (int)data[1];
                        int posy = (int)data[2];
                        info = new ChatInputLinkInfo();
                        info.linkType = type;
                        info.data = new object[] { mapId, posx, posy };
                    }
                }break;
            case eChatLinkType.wardrobe:
                {
                    info = new ChatInputLinkInfo();
                    info.linkType = type;
                    info.data = new object[] { (uint)data[0], (int)data[1] };
                }break;
            case eChatLinkType.pet:
                {
                    info = new ChatInputLinkInfo();
                    info.linkType = type;
                    info.data = new object[] { (int)data[0], (uint)data[1] };
                }break;
            case eChatLinkType.expression:
                {
                    info = new ChatInputLinkInfo();
                    info.linkType = type;
                    info.data = new object[] { (int)data[0], (int)data[1]};
                }break;
            case eChatLinkType.familyinfo:
                {
                    info = new ChatInputLinkInfo();
                    info.linkType = eChatLinkType.familyinfo;
                    info.data = new object[] { (uint)data[0], (string)data[1] };
                }break;
            case eChatLinkType.exchangesell:
                {
                    info = new ChatInputLinkInfo();
                    info.linkType = eChatLinkType.exchangesell;
                    Mall.CommodityItem citem = data[0] as Mall.CommodityItem;

                    info.data = new object[] { Singleton<ExchangeMgr>.Instance.ToServerCommodityType(citem), citem.CommodityId, (byte)citem.eCurrencyType, citem.Currency };
                }break;
            case eChatLinkType.familySeekHelp:
                {
                    info = new ChatInputLinkInfo();
                    info.linkType = type;
                    info.data = data;
                }break;
        }

        return info;
    }

    //频道转换
    public static ChatChannel ChannelType2ChatChannel(ChannelType type)
    {
        // Any channel without a server counterpart, including Private and ChatRoom, maps to
        // Screen.
        switch (type)
        {
            case ChannelType.Screen:
                return ChatChannel.Screen;
            case ChannelType.World:
                return ChatChannel.World;
            case ChannelType.Team:
                return ChatChannel.Team;
            case ChannelType.Family:
                return ChatChannel.Family;
            case ChannelType.Recruit:
                return ChatChannel.Recruit;
            default:
                return ChatChannel.Screen;
        }
    }

    /// <summary>
    /// Recruit maps to the ChannelType whose value equals channelsResourceNum. Unknown values fall
    /// back to Screen.
    /// </summary>
    public static ChannelType ChatChannel2ChannelType(ChatChannel channel)
    {
        switch (channel)
        {
            case ChatChannel.World:
                return ChannelType.World;
            case ChatChannel.Screen:
                return ChannelType.Screen;
            case ChatChannel.Family:
                return ChannelType.Family;
            case ChatChannel.Team:
                return ChannelType.Team;
            case ChatChannel.Recruit:
                return (ChannelType)channelsResourceNum;
            case ChatChannel.System:
                return ChannelType.Systerm;
            default:
                return ChannelType.Screen;
        }
    }

    /// <summary>
    /// Entries for each channel are packed as level &lt;&lt; 16 | cost, in table order.
    /// </summary>
    System.Collections.Generic.Dictionary<ChannelType, System.Collections.Generic.List<int>> mChatCostData =
        new System.Collections.Generic.Dictionary<ChannelType, System.Collections.Generic.List<int>>();
    /// <summary>
    /// VIP discount tiers, packed as vip &lt;&lt; 16 | discount, in table order.
    /// </summary>
    System.Collections.Generic.List<int> mChatVipDiscountData = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Reads from row 3 through tabFile.rows. The first row seen for each channel has its level
    /// replaced by 49, so that channel's first entry always applies from level 49.
    /// </summary>
    public void LoadChatCostData(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        for(int i = 3; i <= tabFile.rows; ++i)
        {
            ChannelType channel = (ChannelType)tabFile.GetInteger(i, "ChannelType");
            int level = tabFile.GetInteger(i, "SpeakLvl");
            int cost = tabFile.GetInteger(i, "Cost");

            System.Collections.Generic.List<int> listData = null;
            if(!mChatCostData.TryGetValue(channel, out listData))
            {
                listData = new System.Collections.Generic.List<int>();
                mChatCostData[channel] = listData;
                level = 49;
            }

            listData.Add(MakeChatCostData(level, cost));
        }
    }

    /// <summary>
    /// Appends one packed tier per row from row 3 on. GetChatCostInfo expects the tiers in
    /// ascending VIP order.
    /// </summary>
    public void LoadChatVipDiscountData(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        for(int i = 3; i <= tabFile.rows; ++i)
        {
            int vip = tabFile.GetInteger(i, "VIP");
            int discount = tabFile.GetInteger(i, "Discount");
            mChatVipDiscountData.Add(MakeChatCostData(vip, discount));
        }
    }

    /// <summary>
    /// Puts first in the high 16 bits and second in the low 16 bits. Example: level 60 and cost 5
    /// give 60 &lt;&lt; 16 | 5 = 3932165. second has to stay within 0..65535, or it spills into the
    /// first value.
    /// </summary>
    int MakeChatCostData(int first,int second)
    {
        return (first << 16) | second;
    }

    /// <summary>
    /// Channels without cost data cost 0. Otherwise the entries are walked in order, and the cost
    /// of the last one whose level is reached is kept. If the first entry is already above the
    /// level, minus its level is returned. A positive cost is scaled by the VIP discount and
    /// rounded up. Example: entries (49, 10) and (60, 6), level 65, discount 80 give ceil(6 × 0.8)
    /// = 5.
    /// </summary>
    public int GetChatCostInfo(ChannelType channel,int level = -1)
    {
        System.Collections.Generic.List<int> chatdatas = null;
        int cost = -1;
        if (mChatCostData.TryGetValue(channel, out chatdatas))
        {
            level = level == -1 ? Player.me.GetLevel() : level;
            for (int i = 0; i < chatdatas.Count; ++i)
            {
                int chatLevel = chatdatas[i] >> 16;
                if (level >= chatLevel)
                {
                    cost = chatdatas[i] & 0xffff;
                }
                else
                {
                    // Once a cost has been found, a higher tier just ends the search.
                    if (cost != -1) break;
                    cost = - chatLevel;
                    break;
                }
            }

            if(cost > 0)
            {
                int discount = 100;
                // Discount starts at 100 (unchanged). It takes each tier's value whose VIP level
                // is reached and stops at the first tier above the player.
                for (int i = 0; i < mChatVipDiscountData.Count; ++i)
                {
                    int vipLevel = mChatVipDiscountData[i] >> 16;
                    if (Player.me.curVipLevel < vipLevel)
                        break;

                    discount = mChatVipDiscountData[i] & 0xffff;
                }

                cost = Mathf.CeilToInt(cost * (discount / 100.0f));
            }
        }
        else
        {
            cost = 0;
        }

        return cost;
    }
    #region 补充ItemTip内容
    /// <summary>
    /// Id of the item waiting for the player's answer in the item tip.
    /// </summary>
    private uint mAddMakePointItemId = 0;
    /// <summary>
    /// Handles Key_MakePointItemIdForUse. It remembers the id, registers the answer callback and
    /// opens an item tip with both buttons for that item.
    /// </summary>
    private void OnMakePointAddItem(uint id)
    {
        UIManager.Instance.AddMessageBoxListener("OnUseMakePointAddItemMsgCallBack", OnUseMakePointAddItem);
        mAddMakePointItemId = id;
        Item _item = ItemManager.instance.GetItemByID(id);
        ItmTipInfo _info = new ItmTipInfo();
        _info.contentCallback = "OnUseMakePointAddItemMsgCallBack";
        _info.content = StringsMgr.GetString("ChatManager_15");
        _info.type = eBtnType.Both;
        _info.okBtnStr = StringsMgr.GetString("ChatManager_16");
        _info.mItem = _item.index;
        UIManager.Instance.ShowItemTipBox(_info);
    }
    /// <summary>
    /// Unregisters itself first, so each tip triggers at most one use. The item is applied only on
    /// confirm, and the remembered id is cleared afterwards.
    /// </summary>
    private void OnUseMakePointAddItem(bool isOk)
    {
        UIManager.Instance.RemoveMessageBoxListener("OnUseMakePointAddItemMsgCallBack", OnUseMakePointAddItem);
        if (isOk)
            PlayerItem.ApplyUseItem(mAddMakePointItemId);
        mAddMakePointItemId = 0;
    }
#endregion
}
