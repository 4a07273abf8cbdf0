/*
 * Channel kinds; IPCameraChannelConfigTutk sets Tutk, the only member.
 */
namespace VideoClient.IPCameraManager.Enumeration
{
    /// <summary>
    /// 摄像头通道类型
    /// </summary>
    public enum IPCameraChannelTypeEnum
    {
        Tutk
    }
}
