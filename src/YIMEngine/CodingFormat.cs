/*
 * Two voice coding formats: CODING_OPUS is 0 and CODING_AMR is 1.
 */
namespace YIMEngine
{
    #region Enum CodingFormat

    public enum CodingFormat
    {
        /** 窄带编码格式 */
        CODING_OPUS,
        /** 宽带编码格式 */
        CODING_AMR
    };

    #endregion Enum CodingFormat
}
