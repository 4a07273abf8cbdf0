namespace VideoClient.UserControls.Viewport
{
    /// <summary>
    /// 播放窗口数据源类型，决定填充控件的种类
    /// </summary>
    public enum DataSourceTypeEnum
    {
        /// <summary>
        /// 视频
        /// </summary>
        Video,
        /// <summary>
        /// 按钮
        /// </summary>
        Button
    }
}
