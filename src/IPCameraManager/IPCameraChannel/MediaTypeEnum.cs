/*
 * Media kinds; Video is 0 and Audio 1 by declaration order.
 */
namespace VideoClient.IPCameraManager.IPCameraChannel
{
    /// <summary>
    /// 媒体数据类型
    /// </summary>
    public enum MediaTypeEnum
    {
        Video,
        Audio
    }
}
