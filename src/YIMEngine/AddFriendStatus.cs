/*
 * Four add-friend outcomes, 0 to 3: success, failure, or waiting on the other side's validation or
 * one's own.
 */
namespace YIMEngine
{
    #region Enum AddFriendStatus

    public enum AddFriendStatus
    {
        /** 添加好友成功 */
        STATUS_ADD_SUCCESS,
        /** 添加好友失败 */
        STATUS_ADD_FAILED,
        /** 等待对方验证 */
        STATUS_WAIT_OTHER_VALIDATE,
        /**等待自己验证*/
        STATUS_WAIT_ME_VALIDATE
    };

    #endregion Enum AddFriendStatus
}
