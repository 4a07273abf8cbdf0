namespace VideoClient.ViewModels.Enumeration
{
    /// <summary>
    /// 通道状态
    /// </summary>
    public enum ChannelStatusEnum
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
