/*
 * Implicit values 0 to 7 follow the same order as InteropConstants.PlayerPTZCommand.
 */
namespace VideoClient.IPCameraManager.Enumeration
{
    /// <summary>
    /// 云台转动方向, Long开头的是持续转动
    /// </summary>
    public enum PanDirectionEnum
    {
        Up,
        Down,
        Left,
        Right,
        LongUp,
        LongDown,
        LongLeft,
        LongRight
    }
}
