/*
 * Three handling outcomes numbered 0 to 2: ignore, warn, or forbid speaking.
 */
namespace YIMEngine
{
    #region Enum AccusationDealResult

    public enum AccusationDealResult
    {
        ACCUSATIONRESULT_IGNORE,		//忽略
        ACCUSATIONRESULT_WARNING,		//警告
        ACCUSATIONRESULT_FROBIDDEN_SPEAK//禁止说话
    };

    #endregion Enum AccusationDealResult
}
