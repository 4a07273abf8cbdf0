namespace VideoClient.IPCameraManager.Enumeration
{
    /// <summary>
    /// 云台命令类型
    /// </summary>
    public enum PTZTypeEnum
    {
        /// <summary>
        /// 转动
        /// </summary>
        Pan,
        /// <summary>
        /// 变倍
        /// </summary>
        Zoom
    }
}
