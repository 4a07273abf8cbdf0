using System;
using VideoClient.IPCameraManager.Enumeration;

namespace VideoClient.IPCameraManager.AVFrameHandler
{
    /// <summary>
    /// 音视频帧处理器, 通道的接收线程把收到的帧交给它
    /// </summary>
    public interface IAVFrameHandler
    {
        /// <summary>
        /// 初始化结果, 只有NoError时通道才交帧给它
        /// </summary>
        ConstantCodeEnum Status { get; }

        int Initialize();

        int Release();

        /// <summary>
        /// 处理一帧视频; data只在调用期间有效, frameInfo指向FRAMEINFO_t
        /// </summary>
        void HandleVideoFrame(IntPtr data, int size, IntPtr frameInfo);

        /// <summary>
        /// 处理一帧音频; data只在调用期间有效, frameInfo指向FRAMEINFO_t
        /// </summary>
        void HandleAudioFrame(IntPtr data, int size, IntPtr frameInfo);
    }
}
