namespace YIMEngine
{
    #region Enum ErrorCode

    /// <summary>
    /// Result code the voice and IM SDK hands to its callbacks.
    /// </summary>
    public enum ErrorCode
    {
    }

    #endregion Enum ErrorCode
}
