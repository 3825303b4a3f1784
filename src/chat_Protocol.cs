
/// <summary>
/// Two parallel chat protocol enums counting up from 31; each chat_PROTOCOL member equals its
/// chat_Protocol twin without the prefix, as chat_someone_groupchat and someone_groupchat both
/// equal 42.
/// </summary>
public enum chat_PROTOCOL
{
  	chat_micropackbegin = 31,  // 聊天微端开始
    chat_someonechat = 32,
    chat_channelchat = 33, // 频道聊天
    chat_advtisechat = 34,
    chat_feedback = 35,
    chat_set_route = 36,
    chat_localchannel = 37,     // 本地频道聊天
    chat_dynchannel = 38,       // 动态频道聊天
    chat_chatroom = 39,
	chat_someonechat_sell,
	chat_feedback_sell,
    chat_someone_groupchat
}
public enum chat_Protocol
{
    micropackbegin = 31,
    someonechat,
    channelchat,
    advtisechat,
    feedback,
    set_route,
    localchannel,
    dynchannel,
    chatroom,
    someonechat_sell,
    feedback_sell,
    someone_groupchat
}
