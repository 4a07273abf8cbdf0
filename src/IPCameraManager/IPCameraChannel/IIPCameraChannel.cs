/*
 * Contract for one camera connection. A config goes in through Initialize, then the connection and
 * each media stream are opened and closed by paired calls. State changes and received data come
 * back through the two events. The int results are ConstantCodeEnum codes, with 0 meaning success.
 */
using System;
using VideoClient.IPCameraManager.CommandParameters;
using VideoClient.IPCameraManager.Enumeration;

namespace VideoClient.IPCameraManager.IPCameraChannel
{
    /// <summary>
    /// 一个摄像头连接通道, IPCameraMgr通过它打开/关闭连接和媒体流
    /// </summary>
    public interface IIPCameraChannel
    {
        event Action<object, IPCameraChannelStatusEnum> StatusChanged;

        event Action<object, DataReceivedEventArgs> DataReceived;

        IPCameraChannelStatusEnum Status { get; }

        int Initialize(IPCameraChannelConfig channelCfg);

        int Release();

        int Open(CommandParameter parameter);

        int Close();

        int OpenVideo(CommandParameter parameter);

        int CloseVideo();

        int OpenAudio(CommandParameter parameter);

        int CloseAudio();

        int StartRecord(CommandParameter parameter);

        int StopRecord();

        int SwitchVideoQuality(VideoQualityEnum quality);

        int PTZControl(CommandParameter parameter);

        int StartVoiceCall();

        int StopVoiceCall();
    }
}
