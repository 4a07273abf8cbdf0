using VideoClient.IPCameraManager.Enumeration;

namespace VideoClient.IPCameraManager.IPCameraChannel
{
    /// <summary>
    /// 摄像头通道配置的基类, Type决定IPCameraMgr创建哪种通道
    /// </summary>
    public abstract class IPCameraChannelConfig
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceID { get; set; }

        /// <summary>
        /// 通道类型
        /// </summary>
        public IPCameraChannelTypeEnum Type { get; protected set; }
    }
}
