namespace VideoClient.ViewModels.Enumeration
{
    /// <summary>
    /// 对讲状态
    /// </summary>
    public enum VoiceStatusEnum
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
