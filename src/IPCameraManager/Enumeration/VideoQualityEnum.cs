namespace VideoClient.IPCameraManager.Enumeration
{
    /// <summary>
    /// 视频清晰度, 值为SDK的画质等级, 以一个字节发给设备
    /// </summary>
    public enum VideoQualityEnum
    {
        /// <summary>
        /// 流畅 (AVIOCTRL_QUALITY_LOW, 自选的较低等级)
        /// </summary>
        Smooth = 4,
        /// <summary>
        /// 高清 (AVIOCTRL_QUALITY_MAX)
        /// </summary>
        HD = 1
    }
}
