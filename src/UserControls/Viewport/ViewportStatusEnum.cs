namespace VideoClient.UserControls.Viewport
{
    /// <summary>
    /// 播放窗口状态
    /// </summary>
    public enum ViewportStatusEnum
    {
        /// <summary>
        /// 已关闭
        /// </summary>
        Closed,
        /// <summary>
        /// 正在打开
        /// </summary>
        Opening,
        /// <summary>
        /// 已打开
        /// </summary>
        Opened,
        /// <summary>
        /// 打开失败
        /// </summary>
        OpenFail,
        /// <summary>
        /// 等待输入PIN码
        /// </summary>
        PasswordVerification
    }
}
