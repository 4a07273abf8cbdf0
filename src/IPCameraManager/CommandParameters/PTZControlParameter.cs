using System;
using VideoClient.IPCameraManager.Enumeration;

namespace VideoClient.IPCameraManager.CommandParameters
{
    /// <summary>
    /// Settings for one pan, tilt or zoom command. The zoom centre coordinates are unsigned, so
    /// they cannot be negative.
    /// </summary>
    public class PTZControlParameter : CommandParameter
    {
        /// <summary>
        /// PTZ命令类型
        /// </summary>
        public PTZTypeEnum Type { get; set; }

        /// <summary>
        /// 方向
        /// </summary>
        public PanDirectionEnum Direction { get; set; }

        /// <summary>
        /// 变倍中心位置H坐标
        /// </summary>
        public uint ZoomCenterX { get; set; }

        /// <summary>
        /// 变倍中心位置V坐标
        /// </summary>
        public uint ZoomCenterY { get; set; }

    }
}
