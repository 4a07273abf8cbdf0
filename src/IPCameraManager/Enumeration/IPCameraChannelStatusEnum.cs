/*
 * Lifecycle states a channel reports through its Status and StatusChanged.
 */
namespace VideoClient.IPCameraManager.Enumeration
{
    /// <summary>
    /// 摄像头通道状态
    /// </summary>
    public enum IPCameraChannelStatusEnum
    {
        Closed,
        Opening,
        Opened,
        Closing,
        Error
    }
}
