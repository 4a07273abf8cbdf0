namespace VideoClient.IPCameraManager.Enumeration
{
    /// <summary>
    /// 设备上报的通话状态 (取值为自选)
    /// </summary>
    public enum CallingStatusEnum
    {
        /// <summary>
        /// 未开始/已挂断
        /// </summary>
        UnStart = 0,
        /// <summary>
        /// 等待接听
        /// </summary>
        Waiting = 1,
        /// <summary>
        /// 通话中
        /// </summary>
        Calling = 2
    }
}
