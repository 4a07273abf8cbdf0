namespace VideoClient.IPCameraManager.Enumeration
{
    /// <summary>
    /// 通道和帧处理器的返回码
    /// </summary>
    public enum ConstantCodeEnum
    {
        /// <summary>
        /// 成功
        /// </summary>
        NoError = 0,
        /// <summary>
        /// 参数非法 (取值为自选; 失败码都是负数)
        /// </summary>
        ParamIllegal = -2
    }
}
