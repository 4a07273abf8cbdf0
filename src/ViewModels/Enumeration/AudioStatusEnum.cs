namespace VideoClient.ViewModels.Enumeration
{
    /// <summary>
    /// 音频状态
    /// </summary>
    public enum AudioStatusEnum
    {
        /// <summary>
        /// 已关闭
        /// </summary>
        Closed,
        /// <summary>
        /// 已打开
        /// </summary>
        Opened
    }
}
