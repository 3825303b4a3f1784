namespace YIMEngine
{
    #region Interface AudioPlayListen

    /// <summary>
    /// Receives audio playback and microphone status callbacks.
    /// </summary>
    public interface AudioPlayListen
    {
        /// <summary>
        /// 播放语音文件结束
        /// </summary>
        /// <param name="errorcode">错误码.当播放错误时此错误码传回</param>
        /// <param name="path">播放的文件路径</param>
        void OnPlayCompletion(ErrorCode errorcode, string path);

        /// <summary>
        /// 获取麦克风状态回调
        /// </summary>
        /// <param name="status">麦克风状态状态</param>
        void OnGetMicrophoneStatus(AudioDeviceStatus status);
    }

    #endregion Interface AudioPlayListen
}
