using System;
using System.Collections.Generic;
using UnityEngine;
using YIMEngine;
using YouMe;

/// <summary>
/// The client's side of the voice and IM service. It signs the player in under the role name,
/// keeps the chat rooms of the world, screen, family and team channels, sends text and voice to a
/// room or a player, and hands received voice messages (and the anchor room's text) to
/// ChatManager. It also keeps the anchors' schedule and which anchor is on now.
/// A voice message carries its sender as "name#level#faction#titleLevel#vipLevel[#familyPosition]".
/// </summary>
public class IMManager
{
    public class AnchorInfo
    {
        public string anchorId;
        public string beginTime;
        public string endTime;
        public string GameId;
    }

    static IMManager mInstance;
    public static IMManager Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new IMManager();
            return mInstance;
        }
    }

    /// <summary>
    /// Name of the anchor on now, as the anchor service gave it.
    /// </summary>
    public static string curAnchorName;
    /// <summary>
    /// Gift chosen to send to the anchor, and the line sent with it.
    /// </summary>
    public static int selectGiftId;
    public static string msg;

    /// <summary>
    /// Today's schedule of anchors, filled by YouMeListener.
    /// </summary>
    public List<AnchorInfo> lisAnchorInfo = new List<AnchorInfo>();

    private string mLoginUser;
    private string mCurAnchorId;
    private Dictionary<string, ChannelType> mRoomChannels = new Dictionary<string, ChannelType>();

    private IMManager()
    {
        IMAPI.Instance().OnRecvMessage += OnRecvMessage;
        IMAPI.Instance().OnSendAudioMessageStatus += OnSendAudioMessageStatus;
    }

    private bool EnsureLogin()
    {
        Npc npc = Player.me.GetNpc();
        if (npc == null || string.IsNullOrEmpty(npc.name))
            return false;
        if (mLoginUser != npc.name)
        {
            if (mLoginUser != null)
            {
                IMAPI.Instance().Logout();
                mRoomChannels.Clear();
            }
            if (IMAPI.Instance().Login(npc.name, string.Empty) != IMAPI.Success)
                return false;
            mLoginUser = npc.name;
        }
        return true;
    }

    static string RoomId(ChannelType channel, int id)
    {
        return string.Format("{0}_{1}_{2}", LevelManager.currentServerId, (int)channel, id);
    }

    public void JoinChatRoom(ChannelType channel, int id = 0)
    {
        if (!EnsureLogin())
            return;
        string room = RoomId(channel, id);
        if (IMAPI.Instance().JoinChatRoom(room) == IMAPI.Success)
            mRoomChannels[room] = channel;
    }

    public void LeaveChatRoom(ChannelType channel, int id)
    {
        string room = RoomId(channel, id);
        IMAPI.Instance().LeaveChatRoom(room);
        mRoomChannels.Remove(room);
    }

    /// <summary>
    /// Text to a player when target is set, else to the room joined for the channel.
    /// </summary>
    public void ChatToMsg(int channel, string text, string target)
    {
        if (!EnsureLogin())
            return;
        ulong requestId = 0;
        if (!string.IsNullOrEmpty(target))
        {
            IMAPI.Instance().SendTextMessage(target, IMAPI.ChatPrivate, text, ref requestId);
            return;
        }
        string room = FindRoom((ChannelType)channel);
        if (room != null)
            IMAPI.Instance().SendTextMessage(room, IMAPI.ChatRoom, text, ref requestId);
    }

    /// <summary>
    /// Text to the room of the anchor's voice channel, with who says it (the fields
    /// ChatManager.AddChat(IMTextInfo) reads).
    /// </summary>
    public void ChatToAnchorRoom(string text)
    {
        Npc npc = Player.me.GetNpc();
        string room = YouMeVoiceAPI.GetInstance().GetChannelID();
        if (npc == null || string.IsNullOrEmpty(room) || !EnsureLogin())
            return;
        if (!mRoomChannels.ContainsKey(room) && IMAPI.Instance().JoinChatRoom(room) == IMAPI.Success)
            mRoomChannels[room] = ChannelType.ChatRoom;

        JSONObject json = JSONObject.Create(JSONObject.Type.OBJECT);
        json.AddField("server_area", ServerLstMgr.Instance.mCurServerInfo != null ? ServerLstMgr.Instance.mCurServerInfo.sName : string.Empty);
        json.AddField("nickname", npc.name);
        json.AddField("level", npc.level);
        json.AddField("job", npc.factionId);
        json.AddField("abTitle_level", npc.GetCurABTitleLevel());
        json.AddField("vip_level", Player.me.curVipLevel);
        json.AddField("text", text);
        IMAPI.Instance().SendTextMessage(room, IMAPI.ChatRoom, json.ToString(), ref YouMeListener.chatToAnchorQuestId);
    }

    public void IMStartRecord(string target)
    {
        if (!EnsureLogin())
            return;
        ulong requestId = 0;
        IMAPI.Instance().StartRecordAudioMessage(target, IMAPI.ChatPrivate, ref requestId);
    }

    public void IMStartRecord(ChannelType channel, int groupId)
    {
        if (!EnsureLogin())
            return;
        ulong requestId = 0;
        IMAPI.Instance().StartRecordAudioMessage(RoomId(channel, groupId), IMAPI.ChatRoom, ref requestId);
    }

    /// <summary>
    /// Ends the recording and sends it; info is the sender as the receivers show it.
    /// </summary>
    public void IMStopRecord(string info)
    {
        IMAPI.Instance().StopAndSendAudioMessage(info);
    }

    public void IMCancelRecord()
    {
        IMAPI.Instance().CancleAudioMessage();
    }

    public void IMPlayRecord(ulong id, string url)
    {
        if (string.IsNullOrEmpty(url))
            return;
        IMAPI.Instance().StartPlayAudio(url);
    }

    public string GetCurAnchorId()
    {
        return mCurAnchorId;
    }

    /// <summary>
    /// Asks the anchor service for today's schedule; the answer comes to YouMeListener.
    /// </summary>
    public void GetAnchorList()
    {
        JSONObject body = JSONObject.Create(JSONObject.Type.OBJECT);
        body.AddField("GameID", Application.identifier);
        YouMeVoiceAPI.GetInstance().RequestRestApi("query_anchor_schedule", body.ToString(), ref YouMeListener.anchorListRequestId);
    }

    /// <summary>
    /// Makes the anchor the current one and asks for the profile; the answer comes to YouMeListener.
    /// </summary>
    public void GetAnchorInfoById(string anchorId)
    {
        mCurAnchorId = anchorId;
        JSONObject body = JSONObject.Create(JSONObject.Type.OBJECT);
        body.AddField("AnchorID", anchorId);
        YouMeVoiceAPI.GetInstance().RequestRestApi("query_anchor_info", body.ToString(), ref YouMeListener.anchorInfoRequestId);
    }

    /// <summary>
    /// Picks the anchor whose turn in the schedule covers now and asks for the profile; with none
    /// there is no current anchor.
    /// </summary>
    public void getAnchorInfo()
    {
        DateTime now = DateTime.Now;
        for (int i = 0; i < lisAnchorInfo.Count; i++)
        {
            DateTime begin, end;
            if (DateTime.TryParse(lisAnchorInfo[i].beginTime, out begin) && DateTime.TryParse(lisAnchorInfo[i].endTime, out end)
                && begin <= now && now < end)
            {
                GetAnchorInfoById(lisAnchorInfo[i].anchorId);
                return;
            }
        }
        mCurAnchorId = null;
        curAnchorName = null;
    }

    /// <summary>
    /// Sends a gift to the current anchor through the anchor service.
    /// </summary>
    public void SendGiftToAnchor(int giftId, int count, string message)
    {
        if (string.IsNullOrEmpty(mCurAnchorId))
            return;
        Npc npc = Player.me.GetNpc();
        JSONObject body = JSONObject.Create(JSONObject.Type.OBJECT);
        body.AddField("AnchorID", mCurAnchorId);
        body.AddField("GiftID", giftId);
        body.AddField("Count", count);
        body.AddField("Serial", (long)(++YouMeListener.giftSerialId));
        body.AddField("Nickname", npc != null ? npc.name : string.Empty);
        body.AddField("Message", message ?? string.Empty);
        int requestId = (int)YouMeListener.giftSerialId;
        YouMeVoiceAPI.GetInstance().RequestRestApi("send_gift", body.ToString(), ref requestId);
    }

    private string FindRoom(ChannelType channel)
    {
        foreach (KeyValuePair<string, ChannelType> kv in mRoomChannels)
        {
            if (kv.Value == channel)
                return kv.Key;
        }
        return null;
    }

    /// <summary>
    /// Voice messages go to the chat; of the text, only the anchor room's (the game server
    /// delivers the other channels' text itself).
    /// </summary>
    private void OnRecvMessage(IMMessage message)
    {
        ChannelType channel = ChannelType.Private;
        if (message.ChatType == IMAPI.ChatRoom && !mRoomChannels.TryGetValue(message.ReceiverID, out channel))
            return;

        if (!message.IsAudio)
        {
            if (channel == ChannelType.ChatRoom)
            {
                IMTextInfo text = new IMTextInfo();
                text.content = message.Text;
                text.chatType = ChatManager.ChatType.OneSay;
                ChatManager.instance.AddChat(text);
            }
            return;
        }

        IMInfo info = new IMInfo();
        info.target = message.ExtraParam;
        info.channel = channel;
        info.chatType = message.ChatType == IMAPI.ChatPrivate ? ChatManager.ChatType.OneToSelf : ChatManager.ChatType.OneSay;
        info.audioId = message.MessageID;
        info.voiceLength = message.AudioTime;
        info.audioPath = message.AudioPath;
        ChatManager.instance.AddChat(info);
    }

    /// <summary>
    /// A voice message sent to a player shows in the sender's own chat too, in its private chat
    /// with that player (room messages come back to the sender as room members).
    /// </summary>
    private void OnSendAudioMessageStatus(ulong requestId, int result, IMMessage message)
    {
        if (result != IMAPI.Success || message.ChatType != IMAPI.ChatPrivate || mLoginUser == null)
            return;
        IMInfo info = new IMInfo();
        info.target = message.ReceiverID;
        info.channel = ChannelType.Private;
        info.chatType = ChatManager.ChatType.SelfToOne;
        info.audioId = message.MessageID;
        info.voiceLength = message.AudioTime;
        info.audioPath = message.AudioPath;
        ChatManager.instance.AddChat(info);
    }
}
