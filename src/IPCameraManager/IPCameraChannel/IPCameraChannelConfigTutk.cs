using VideoClient.IPCameraManager.Enumeration;

namespace VideoClient.IPCameraManager.IPCameraChannel
{
    /// <summary>
    /// Tutk通道配置
    /// </summary>
    public class IPCameraChannelConfigTutk : IPCameraChannelConfig
    {
        public IPCameraChannelConfigTutk(string deviceID)
        {
            this.DeviceID = deviceID;
            this.Type = IPCameraChannelTypeEnum.Tutk;
        }

        /// <summary>
        /// 音频缓冲区大小(字节)
        /// </summary>
        public int AudioBufferSize { get; set; }

        /// <summary>
        /// 视频缓冲区大小(字节)
        /// </summary>
        public int VideoBufferSize { get; set; }

        /// <summary>
        /// IO控制和保活消息的接收缓冲区大小(字节)
        /// </summary>
        public int RecvBufferSize { get; set; }

        /// <summary>
        /// 通话保活间隔(毫秒)
        /// </summary>
        public int KeepAliveInterval { get; set; }

        /// <summary>
        /// 连接超时(毫秒)
        /// </summary>
        public uint ConnectTimeout { get; set; }

        /// <summary>
        /// 接收超时(毫秒)
        /// </summary>
        public uint ReceiveTimeout { get; set; }

        /// <summary>
        /// 设备的Tutk UID
        /// </summary>
        public string cszUID { get; set; }

        /// <summary>
        /// IPC设备账号
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// IPC设备密码
        /// </summary>
        public string Password { get; set; }
    }
}
