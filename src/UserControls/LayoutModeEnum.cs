namespace VideoClient.UserControls
{
    /// <summary>
    /// 播放窗口布局模式，以int保存在Setting.data中
    /// </summary>
    public enum LayoutModeEnum
    {
        /// <summary>
        /// 一分格
        /// </summary>
        Single = 0,
        /// <summary>
        /// 二分格
        /// </summary>
        Double = 1,
        /// <summary>
        /// 四分格（默认）
        /// </summary>
        Quad = 2,
        /// <summary>
        /// 六分格
        /// </summary>
        Six = 3,
        /// <summary>
        /// 九分格
        /// </summary>
        Nine = 4
    }
}
