namespace VideoClient.ViewModels.Enumeration
{
    /// <summary>
    /// 视频显示比例，由AppConfig.VideoScale转换而来
    /// </summary>
    public enum VideoScaleEnum
    {
        /// <summary>
        /// 按视频原始比例
        /// </summary>
        Auto = 0,
        /// <summary>
        /// 4:3
        /// </summary>
        Four_Three,
        /// <summary>
        /// 16:9
        /// </summary>
        Sixteen_Nie,
        /// <summary>
        /// 铺满
        /// </summary>
        Full
    }
}
