namespace YIMEngine
{
    #region Enum AudioDeviceStatus

    /**
	 * 音频设备状态
	 */
    public enum AudioDeviceStatus
    {
        /**可用*/
        STATUS_AVAILABLE,
        /**无访问权限*/
        STATUS_NO_AUTHORITY,
        /**设备被禁用,Windows	Only*/
        STATUS_MUTE,
        /**设备不可用*/
        STATUS_UNAVAILABLE
    };

    #endregion Enum AudioDeviceStatus
}
