namespace VideoClient.Utils
{
    /// <summary>
    /// 操作系统类型
    /// </summary>
    public enum WindowsType
    {
        /// <summary>
        /// 低于WinXP
        /// </summary>
        DownWinXP,
        /// <summary>
        /// WinXP及Server 2003
        /// </summary>
        WinXP,
        /// <summary>
        /// Vista
        /// </summary>
        Vista,
        /// <summary>
        /// Win7
        /// </summary>
        Win7,
        /// <summary>
        /// 高于Win7
        /// </summary>
        UpWin7
    }
}
