namespace VideoClient.ViewModels.Enumeration
{
    /// <summary>
    /// 视频状态
    /// </summary>
    public enum VideoStatusEnum
    {
        /// <summary>
        /// 已关闭
        /// </summary>
        Closed,
        /// <summary>
        /// 已打开
        /// </summary>
        Opened,
        /// <summary>
        /// 打开失败
        /// </summary>
        OpenFail
    }
}
