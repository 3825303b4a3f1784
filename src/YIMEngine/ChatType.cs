namespace YIMEngine
{
    #region Enum ChatType

    /**
 * 聊天类型
 */
    public enum ChatType
    {
        /** 短消息 */
        Unknow,
        /** 私人聊天 频道聊天*/
        PrivateChat,
        /** 群组聊天 频道聊天*/
        RoomChat
    };

    #endregion Enum ChatType
}
