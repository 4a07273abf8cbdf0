/*
 * Wraps one camera connection made through the native IOTC session and AV client calls in
 * InteropConstants, and covers opening, video and audio streams, stream quality, pan and zoom,
 * local recording and a two-way voice call. Open must run first: it fills sessionID and avIndex,
 * which the stream, control and voice-call methods build on, most of them by sending IO control
 * messages as pinned little-endian byte arrays. OpenVideo and OpenAudio allocate unmanaged buffers
 * and start background threads. Those threads pull frames, write them to the recording files while
 * isRecording is set, and pass them to the frame handler. CloseVideo and CloseAudio clear the
 * thread field, join the thread, and only then free the buffers. StartVoiceCall reserves two more
 * IOTC channels and starts a timer whose ticks exchange keep-alive packets under keepAliveLock
 * until StopVoiceCall tears them down.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Timers;
using log4net;

using VideoClient.IPCameraManager.AVFrameHandler;
using VideoClient.IPCameraManager.CommandParameters;
using VideoClient.IPCameraManager.Enumeration;
using VideoClient.Interop;

namespace VideoClient.IPCameraManager.IPCameraChannel
{
    /// <summary>
    /// Most public methods return ConstantCodeEnum.NoError on success and -1 when a native step
    /// fails; PTZControl also returns ParamIllegal. The close and stop methods only log native
    /// failures and still return NoError.
    /// </summary>
    public class IPCameraChannelTutk : IIPCameraChannel
    {
        private static ILog logger = LogManager.GetLogger("IPCameraChannelTutk");

        /// <summary>
        /// Computed once, this is the marshaled size of FRAMEINFO_t. It sizes both frame-info
        /// buffers and is passed to the receive calls as their capacity, so native code writes no
        /// more than that.
        /// </summary>
        private static int FrameInfoSize = Marshal.SizeOf(typeof(InteropConstants.FRAMEINFO_t));


        /// <summary>
        /// Starts as Closed and changes only through NotifyStatusChanged, which stores the new
        /// value before any handler runs.
        /// </summary>
        private IPCameraChannelStatusEnum status = IPCameraChannelStatusEnum.Closed;
        private IPCameraChannelConfigTutk channelCfg;
        /// <summary>
        /// Volatile because the receive loop polls this field on another thread, and CloseVideo's
        /// write of null must become visible to that loop for it to exit.
        /// </summary>
        private volatile Thread recvVideoThread;
        /// <summary>
        /// Plays the same role for the audio loop and CloseAudio as recvVideoThread does for video.
        /// </summary>
        private volatile Thread recvAudioThread;
        private Thread recvIOMsgThread;
        private IAVFrameHandler avFrameHandler;

        /// <summary>
        /// Filled by StartVoiceCall and sent again in keep-alive packets and the hang-up message;
        /// incoming status packets are checked against it.
        /// </summary>
        private uint voiceCallPhoneID;
        private uint voiceCallSessionID;
        private uint voiceCallPackageIndex;
        /// <summary>
        /// Held as uint while the native call returns int, so a negative error code is checked by
        /// casting back. For example, -1 is stored as 4294967295 and (int) turns it back into -1.
        /// </summary>
        private uint iotcChannelIDSendingAudioData;
        private uint avChannelIDSendingAudioData;
        
        /// <summary>
        /// The second IOTC channel of a voice call, used only for keep-alive traffic. Its error
        /// check works the same way as for iotcChannelIDSendingAudioData.
        /// </summary>
        private uint iotcChannelIDKeepAlive;
        private DateTime lastCallingStatusUpdateTime;
        private System.Timers.Timer voiceCallKeepAliveTimer;

        /// <summary>
        /// Set by StartRecord only after both file streams exist and cleared by StopRecord before
        /// they close. Both receive loops read it before each write.
        /// </summary>
        private bool isRecording;
        private FileStream videoFs;
        private FileStream audioFs;
        
        /// <summary>
        /// A value of -1 means no connection. Open replaces it with a native session id, and Close
        /// resets it to -1 whatever the native calls did.
        /// </summary>
        private int sessionID = -1;
        /// <summary>
        /// Stays -1 until avClientStart succeeds in Open. It is the channel for every IO control
        /// call and the state handed to both receive threads.
        /// </summary>
        private int avIndex = -1;

        /// <summary>
        /// Each pointer below refers to unmanaged memory owned by this object. A close method frees
        /// it only when it is non-Zero and then resets it to Zero, so a second close does not free
        /// it twice.
        /// </summary>
        private IntPtr iOMsgPtr = IntPtr.Zero;
        /// <summary>
        /// Allocated in OpenVideo with channelCfg.VideoBufferSize bytes, and refilled by each
        /// receive call in the video loop.
        /// </summary>
        private IntPtr videoPtr = IntPtr.Zero;
        private IntPtr audioPtr = IntPtr.Zero;

        /// <summary>
        /// Each frame-info buffer is FrameInfoSize bytes and is passed to the frame handler
        /// together with the matching data buffer.
        /// </summary>
        private IntPtr audioFrameInfoPtr = IntPtr.Zero;
        private IntPtr videoFrameInfoPtr = IntPtr.Zero;
        
        /// <summary>
        /// Receive buffer for keep-alive replies, channelCfg.RecvBufferSize bytes long.
        /// StopVoiceCall frees it while holding keepAliveLock, and timer ticks check it for Zero
        /// under the same lock.
        /// </summary>
        private IntPtr keepAliveDataPtr = IntPtr.Zero;
        private readonly object keepAliveLock = new object();

        /// <summary>
        /// Raised on the thread that changes the status, with the new value, once for each
        /// transition.
        /// </summary>
        public event Action<object, IPCameraChannelStatusEnum> StatusChanged;
        public event Action<object, DataReceivedEventArgs> DataReceived;

        /// <summary>
        /// Returns the stored config through its base type; the value is null before Initialize and
        /// after Release.
        /// </summary>
        public IPCameraChannelConfig Config
        {
            get
            {
                return this.channelCfg;
            }
        }

        /// <summary>
        /// Reads channelCfg directly, so it throws NullReferenceException while no config is set.
        /// </summary>
        public string ID
        {
            get
            {
                return channelCfg.DeviceID;
            }
        }

        public IPCameraChannelStatusEnum Status
        {
            get
            {
                return this.status;
            }
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException when the config is another subtype. A null
        /// config passes the cast and leaves channelCfg null.
        /// </summary>
        public int Initialize(IPCameraChannelConfig channelCfg)
        {
            this.channelCfg = (IPCameraChannelConfigTutk)channelCfg;
            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Only drops the config. The receive loops and keep-alive calls read buffer sizes and
        /// timeouts from channelCfg on each pass, so this belongs after CloseVideo, CloseAudio and
        /// StopVoiceCall.
        /// </summary>
        public int Release()
        {
            this.channelCfg = null;
            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Runs four native steps in order: get a session id, connect to the camera UID on it,
        /// check the session, and start the AV client with the account and password. On any failure
        /// it sets Error and returns -1 without undoing the earlier steps, and sessionID keeps the
        /// id obtained; Close is what stops and closes that session.
        /// </summary>
        public int Open(CommandParameter parameter)
        {
            logger.Info("开始打开媒体通道");

            // Raised before any native call, so listeners see Opening followed by either Opened or
            // Error.
            this.NotifyStatusChanged(IPCameraChannelStatusEnum.Opening);

            // A parameter of another CommandParameter subtype throws InvalidCastException here,
            // after Opening has been raised and before sessionID changes.
            OpenChannelParameter param = (OpenChannelParameter)parameter;

            // A negative result is an IOTC error code, and a non-negative one is the session id
            // passed to every following call.
            this.sessionID = InteropConstants.Tutk_IOTC_Get_SessionID();
            if (sessionID < 0)
            {
                this.NotifyStatusChanged(IPCameraChannelStatusEnum.Error);
                logger.WarnFormat("打开媒体通道失败, InteropConstants.Tutk_IOTC_Get_SessionID失败, IOTCCode = {0}",
                    sessionID);
                return -1;
            }

            int iotCode = InteropConstants.Tutk_IOTC_Connect_ByUID_Parallel(channelCfg.cszUID, sessionID);
            if (iotCode < 0)
            {
                this.NotifyStatusChanged(IPCameraChannelStatusEnum.Error);
                logger.WarnFormat("打开媒体通道失败, InteropConstants.Tutk_IOTC_Connect_ByUID_Parallel失败, IOTCCode = {0}", iotCode);
                return -1;
            }

            InteropConstants.st_SInfo info;
            // Fills info with the remote address, port and connection mode. Only an exact
            // IOTC_ER_NoERROR result counts as success.
            iotCode = InteropConstants.Tutk_IOTC_Session_Check(sessionID, out info);
            if (iotCode != (int)InteropConstants.IotcErrCode.IOTC_ER_NoERROR)
            {
                this.NotifyStatusChanged(IPCameraChannelStatusEnum.Error);
                logger.WarnFormat("打开媒体通道失败, InteropConstants.Tutk_IOTC_Session_Check失败, IOTCCode = {0}",
                    iotCode);
                return -1;
            }

            // RemoteIP arrives as a byte array and is decoded with the system default encoding,
            // only for this log line.
            logger.InfoFormat("设备IP = {0}, Port = {1}, Mode = {2}",
                Encoding.Default.GetString(info.RemoteIP), info.RemotePort, info.Mode);


            uint servType;
            // Waits up to channelCfg.ConnectTimeout. A negative return is an AV error code, and a
            // non-negative one becomes avIndex.
            this.avIndex = InteropConstants.Tutk_avClientStart(this.sessionID, param.Account, param.Password,
                                channelCfg.ConnectTimeout, out servType, 0);

            if (avIndex < 0)
            {
                this.NotifyStatusChanged(IPCameraChannelStatusEnum.Error);
                logger.WarnFormat("打开媒体通道失败, InteropConstants.Tutk_avClientStart失败, AVCode = {0}",
                    avIndex);
                return -1;
            }

            // Reached only after all four native steps succeed.
            this.NotifyStatusChanged(IPCameraChannelStatusEnum.Opened);

            logger.Info("打开媒体通道完毕");

            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Stops the AV client before stopping the connection and closing the session, then resets
        /// both ids. The stream buffers are freed by CloseVideo and CloseAudio, and the voice-call
        /// resources by StopVoiceCall; this method frees only iOMsgPtr.
        /// </summary>
        public int Close()
        {
            logger.Info("开始关闭媒体通道");

            this.NotifyStatusChanged(IPCameraChannelStatusEnum.Closing);

            // 关闭接收IO响应线程
            if (this.recvIOMsgThread != null)
            {
                try
                {
                    this.recvIOMsgThread.Abort();
                }
                catch (ThreadAbortException)
                {
                }
                this.recvIOMsgThread = null;
            }

            // A native exception is logged here, so the ids below are still reset and the status
            // still reaches Closed.
            try
            {
                // 关闭AV和IOTC通道
                InteropConstants.Tutk_avClientStop(this.avIndex);
                InteropConstants.Tutk_IOTC_Connect_Stop_BySID(this.sessionID);
                InteropConstants.Tutk_IOTC_Session_Close(this.sessionID);
            }
            catch (Exception ex)
            {
                logger.Error("关闭Tutk通道异常", ex);
            }
            
            // Once these are -1, later IO control calls carry an id that no longer names a live
            // session.
            this.sessionID = -1;
            this.avIndex = -1;

            if (this.iOMsgPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.iOMsgPtr);
                this.iOMsgPtr = IntPtr.Zero;
            }

            this.NotifyStatusChanged(IPCameraChannelStatusEnum.Closed);

            logger.Info("关闭媒体通道完毕");

            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Sends two IO control messages first: a 2-byte zero payload for the data delay, then an
        /// 8-byte zero start request. A failure in either returns -1 before any buffer or thread
        /// exists, so there is nothing to free. After that, the method sets up the frame handler,
        /// allocates the buffers and starts the receive thread.
        /// </summary>
        public int OpenVideo(CommandParameter param) 
        {
            logger.Info("开始打开视频");

            OpenVideoParameter parameter = (OpenVideoParameter)param;

            // 发送消息通知设备延迟编码处理
            byte[] data = new byte[2];
            // The array is pinned so the native call gets a fixed address. The handle is freed
            // right after the call returns, and ptr is not used after that.
            GCHandle dataHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr ptr = dataHandle.AddrOfPinnedObject();
            int ret = InteropConstants.Tutk_avSendIOCtrl(this.avIndex,
                (int)InteropConstants.AVIOCtrlType.IOTYPE_INNER_SND_DATA_DELAY, ptr, 2);
            dataHandle.Free();
            if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
            {
                logger.WarnFormat("播放视频失败, InteropConstants.Tutk_avSendIOCtrl失败, AVIOCtrlType = {0} AVCode = {1}",
                    InteropConstants.AVIOCtrlType.IOTYPE_INNER_SND_DATA_DELAY, ret);
                return -1;
            }

            // 发送打开视频消息
            byte[] startCmd = new byte[8];
            GCHandle startCmdHandle = GCHandle.Alloc(startCmd, GCHandleType.Pinned);
            IntPtr startCmdPtr = startCmdHandle.AddrOfPinnedObject();
            ret = InteropConstants.Tutk_avSendIOCtrl(this.avIndex,
               (int)InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_START, startCmdPtr, 8);
            startCmdHandle.Free();
            if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
            {
                logger.WarnFormat("播放视频失败, InteropConstants.Tutk_avSendIOCtrl失败, AVIOCtrlType = {0} AVCode = {1}",
                    InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_START, ret);
                return -1;
            }

            // 打开并初始化显示器
            if (parameter.AVFrameHandler != null)
            {
                avFrameHandler = parameter.AVFrameHandler;
                // A non-zero result is only logged and the handler is kept. The receive loop
                // checks the handler's Status before each frame and skips it while the Status is
                // not NoError.
                ret = avFrameHandler.Initialize();
                if (ret != 0)
                {
                    logger.WarnFormat("打开视频渲染器失败, code = {0}", ret);
                }
            }

            // Both buffers are allocated before the thread starts, because the thread reads into
            // them on its first pass.
            this.videoPtr = Marshal.AllocHGlobal(channelCfg.VideoBufferSize);
            this.videoFrameInfoPtr = Marshal.AllocHGlobal(IPCameraChannelTutk.FrameInfoSize);

            // 启动接收视频数据线程
            this.recvVideoThread = new Thread(new ParameterizedThreadStart(ReceiveVideoStreamThreadProcess));
            this.recvVideoThread.IsBackground = true;
            // avIndex is boxed as the thread state, so the loop keeps the index it started with.
            // IsBackground lets the process exit while the loop is still running.
            this.recvVideoThread.Start(avIndex);

            logger.Info("打开视频成功");

            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Stops the thread first, then releases the handler, clears the local buffer and sends the
        /// stop request, and frees the buffers last. Native failures are logged, and the method
        /// always returns NoError.
        /// </summary>
        public int CloseVideo()
        {
            logger.Info("开始关闭视频");
            
            // 关闭接收视频数据线程
            if (this.recvVideoThread != null)
            {
                // The receive loop runs while this field is set; Join waits until it is out of the
                // native receive call, so the buffers freed below are no longer written.
                Thread recvThread = this.recvVideoThread;
                this.recvVideoThread = null;
                recvThread.Join();
            }

            if (avFrameHandler != null)
            {
                // Release is called only when the handler's Status is NoError, but the reference
                // is dropped either way.
                if (avFrameHandler.Status == ConstantCodeEnum.NoError)
                {
                    avFrameHandler.Release();
                }

                avFrameHandler = null;
            }
            
            try
            {
                // 清除本地缓冲区
                int ret = InteropConstants.Tutk_avClientCleanLocalBuf(avIndex);
                // A negative result is logged, and the stop request is still sent.
                if (ret < 0)
                {
                    logger.WarnFormat("关闭视频失败, InteropConstants.Tutk_avClientCleanLocalBuf调用失败, AVCode = {0}", ret);
                }

                byte[] cmd = new byte[8];
                GCHandle cmdHandle = GCHandle.Alloc(cmd, GCHandleType.Pinned);
                IntPtr pCmd = cmdHandle.AddrOfPinnedObject();

                // 发送停止查看消息
                ret = InteropConstants.Tutk_avSendIOCtrl(avIndex,
                    (int)InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_STOP, pCmd, 8);
                cmdHandle.Free();
                if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
                {
                    logger.WarnFormat("关闭视频失败, avSendIOCtrl失败, IOType = {0}, AVCode = {1}",
                        InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_STOP, ret);
                }
            }
            catch (Exception ex)
            {
                logger.Error("发送关闭视频消息异常", ex);
            }

            // The Zero checks make a second CloseVideo, or one without a prior OpenVideo, skip
            // both frees.
            if (this.videoPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.videoPtr);
                this.videoPtr = IntPtr.Zero;
            }


            if (this.videoFrameInfoPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.videoFrameInfoPtr);
                this.videoFrameInfoPtr = IntPtr.Zero;
            }


            logger.Info("关闭视频完毕");

            return (int)ConstantCodeEnum.NoError;

        }

        /// <summary>
        /// Sets no frame handler of its own. Audio frames go to whatever avFrameHandler OpenVideo
        /// stored, so they are handed on only while that handler is held.
        /// </summary>
        public int OpenAudio(CommandParameter parameter)
        {
            logger.Info("开始打开音频");

            byte[] startCmd = new byte[8];
            GCHandle startCmdHandle = GCHandle.Alloc(startCmd, GCHandleType.Pinned);
            IntPtr startCmdPtr = startCmdHandle.AddrOfPinnedObject();
            int ret = InteropConstants.Tutk_avSendIOCtrl(this.avIndex,
               (int)InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_AUDIOSTART, startCmdPtr, 8);
            startCmdHandle.Free();
            if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
            {
                logger.WarnFormat("打开音频失败, InteropConstants.Tutk_avSendIOCtrl失败, AVIOCtrlType = {0} AVCode = {1}",
                    InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_AUDIOSTART, ret);
                return -1;
            }

            // Allocated before the thread starts, since the first receive call writes into them.
            this.audioPtr = Marshal.AllocHGlobal(channelCfg.AudioBufferSize);
            this.audioFrameInfoPtr = Marshal.AllocHGlobal(IPCameraChannelTutk.FrameInfoSize);

            // 启动接收音频数据线程
            this.recvAudioThread = new Thread(new ParameterizedThreadStart(ReceiveAudioStreamThreadProcess));
            this.recvAudioThread.IsBackground = true;
            this.recvAudioThread.Start(avIndex);

            logger.Info("打开音频成功");

            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Mirrors CloseVideo. It joins the thread, sends the audio stop request, and frees the two
        /// audio buffers; failures are only logged, and it always returns NoError.
        /// </summary>
        public int CloseAudio()
        {
            logger.Info("开始关闭音频");

            // 关闭接收音频数据线程
            if (this.recvAudioThread != null)
            {
                // The receive loop runs while this field is set; Join waits until it is out of the
                // native receive call, so the buffers freed below are no longer written.
                Thread recvThread = this.recvAudioThread;
                this.recvAudioThread = null;
                recvThread.Join();
            }

            try
            {
                byte[] cmd = new byte[8];
                GCHandle cmdHandle = GCHandle.Alloc(cmd, GCHandleType.Pinned);
                IntPtr pCmd = cmdHandle.AddrOfPinnedObject();

                // 发送停止声音消息
                int ret = InteropConstants.Tutk_avSendIOCtrl(avIndex,
                    (int)InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_AUDIOSTOP, pCmd, 8);
                cmdHandle.Free();
                if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
                {
                    logger.WarnFormat("关闭音频失败, avSendIOCtrl失败, IOType = {0}, AVCode = {1}",
                        InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_AUDIOSTOP, ret);
                }
            }
            catch (Exception ex)
            {
                logger.Error("发送关闭音频消息异常", ex);
            }

            if (this.audioPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.audioPtr);
                this.audioPtr = IntPtr.Zero;
            }
            
            if (this.audioFrameInfoPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.audioFrameInfoPtr);
                this.audioFrameInfoPtr = IntPtr.Zero;
            }
            
            logger.Info("关闭音频完毕");
            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Builds an 8-byte payload. Bytes 0 to 3 hold channel 0 in little-endian order, byte 4
        /// holds the low 8 bits of the quality enum value, and bytes 5 to 7 stay zero.
        /// </summary>
        public int SwitchVideoQuality(VideoQualityEnum quality)
        {
            byte[] data = new byte[8];
            uint channel = 0;
            data[0] = (byte)channel;
            data[1] = (byte)(channel >> 8);
            data[2] = (byte)(channel >> 16);
            data[3] = (byte)(channel >> 24);
            data[4] = (byte)quality;
            GCHandle dataHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr ptr = dataHandle.AddrOfPinnedObject();
            
            int ret = InteropConstants.Tutk_avSendIOCtrl(avIndex,
                (int)InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_SETSTREAMCTRL_REQ, ptr, data.Length);
            dataHandle.Free();
            if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
            {
                logger.WarnFormat("切换清晰度失败, InteropConstants.Tutk_avSendIOCtrl失败, AVIOCtrlType = {0} AVCode = {1}",
                    InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_SETSTREAMCTRL_REQ, ret);
                return -1;
            }
            
            logger.Info("切换清晰度成功");
            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Each stream is a new file named by a fresh GUID string, resolved against the current
        /// directory. A call while already recording returns NoError without opening new files.
        /// </summary>
        public int StartRecord(CommandParameter parameter)
        {
            if (this.isRecording)
            {
                logger.Info("已经在录像了");
                return (int)ConstantCodeEnum.NoError;
            }

            string fileName = Guid.NewGuid().ToString();
            this.videoFs = new FileStream(fileName, FileMode.Create);

            fileName = Guid.NewGuid().ToString();
            this.audioFs = new FileStream(fileName, FileMode.Create);

            // Set only after both streams exist, so a receive loop that sees true finds both
            // streams open.
            this.isRecording = true;

            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// The flag is cleared before the streams are closed, so receive loops that check it
        /// afterward skip writing. Each stream is closed in its own try block, so a failure on one
        /// still lets the other close; a stream that throws keeps its field non-null.
        /// </summary>
        public int StopRecord()
        {
            if (!this.isRecording)
            {
                return (int)ConstantCodeEnum.NoError;
            }

            this.isRecording = false;

            // 关闭文件流
            if (this.videoFs != null)
            {
                try
                {
                    this.videoFs.Flush();
                    this.videoFs.Close();
                    this.videoFs.Dispose();
                    this.videoFs = null;
                }
                catch (Exception ex)
                {
                    logger.Error("停止录像异常", ex);
                }
            }

            if (this.audioFs != null)
            {
                try
                {
                    this.audioFs.Flush();
                    this.audioFs.Close();
                    this.audioFs.Dispose();
                    this.audioFs = null;
                }
                catch (Exception ex)
                {
                    logger.Error("停止录像异常", ex);
                }
            }

            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Pan sends the 8-byte payload from GetPanDirectionData as a PTZ command. Zoom sends 12
        /// bytes: the value 2, then the zoom center X, then Y, each as a little-endian uint. For
        /// example, X = 320 gives bytes 4 to 7 = 40 01 00 00, and Y = 240 gives bytes 8 to 11 = F0
        /// 00 00 00.
        /// </summary>
        public int PTZControl(CommandParameter parameter)
        {
            PTZControlParameter param = (PTZControlParameter)parameter;

            int type = -1;
            byte[] data = null;
            if (param.Type == PTZTypeEnum.Pan)
            {
                data = GetPanDirectionData(param.Direction);
                type = (int)InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_PTZ_COMMAND;
            }
            else if (param.Type == PTZTypeEnum.Zoom)
            {
                data = new byte[12];
                Buffer.BlockCopy(UInt2ByteArrayLittle(2), 0, data, 0, 4);
                Buffer.BlockCopy(UInt2ByteArrayLittle(param.ZoomCenterX), 0, data, 4, 4);
                Buffer.BlockCopy(UInt2ByteArrayLittle(param.ZoomCenterY), 0, data, 8, 4);
                type = (int)InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_ZOOMINSTART;
            }

            // Reached when the type is neither Pan nor Zoom, or when GetPanDirectionData returns
            // null for an unmapped direction. Nothing is sent in that case.
            if (type == -1 || data == null)
            {
                logger.WarnFormat("PTZControl失败, PTZType = {0}", param.Type);
                return (int)ConstantCodeEnum.ParamIllegal;
            }

            GCHandle dataHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr dataPtr = dataHandle.AddrOfPinnedObject();
            int ret = InteropConstants.Tutk_avSendIOCtrl(avIndex, type, dataPtr, data.Length);
            dataHandle.Free();
            if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
            {
                logger.WarnFormat("PTZControl失败, InteropConstants.Tutk_avSendIOCtrl失败, AVIOCtrlType = {0} AVCode = {1}", 
                    type, ret);
                return -1;
            }

            logger.Info("PTZControl成功");

            return (int)ConstantCodeEnum.NoError;
        }

        

        /// <summary>
        /// Runs these steps in order: a 20-byte call request (session id, type 0, phone id, then 8
        /// zero bytes), reserving two free IOTC channels, telling the device both channel numbers,
        /// starting an AV server on the audio channel, switching on the keep-alive channel, and
        /// starting the timer. A failing step returns -1 and leaves the earlier steps in place.
        /// </summary>
        public int StartVoiceCall() 
        {
            logger.Info("开始呼叫小白");

            // 发送开始对讲请求
            voiceCallSessionID = IPCameraUtils.GetVoiceCallSessionID();
            uint eType = 0;
            voiceCallPhoneID = IPCameraUtils.GetVoiceCallPhoneID();
            byte[] startCmd = new byte[20];
            Buffer.BlockCopy(UInt2ByteArrayLittle(voiceCallSessionID), 0, startCmd, 0, 4);
            Buffer.BlockCopy(UInt2ByteArrayLittle(eType), 0, startCmd , 4, 4);
            Buffer.BlockCopy(UInt2ByteArrayLittle(voiceCallPhoneID), 0, startCmd, 8, 4);
            GCHandle startCmdHandle = GCHandle.Alloc(startCmd, GCHandleType.Pinned);
            IntPtr pStartCmd = startCmdHandle.AddrOfPinnedObject();
            
            int ret = InteropConstants.Tutk_avSendIOCtrl(avIndex,
                (int)InteropConstants.ENUM_AVIOCTRL_MI.IOTYPE_USER_IPCAM_IMI_A2D_VOICECALL_REQ, pStartCmd, startCmd.Length);
            startCmdHandle.Free();
            if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
            {
                logger.WarnFormat("启动语音通话失败, AVCode = {0}", ret);
                return -1;
            }

            // 获取语音通话会话的IOTC通道
            iotcChannelIDSendingAudioData = (uint)InteropConstants.Tutk_IOTC_Session_Get_Free_Channel(this.sessionID);
            if ((int)iotcChannelIDSendingAudioData < 0)
            {
                logger.WarnFormat("启动语音通话失败, IOTCCode = {0}", iotcChannelIDSendingAudioData);
                return -1;
            }

            // 获取保活会话的IOTC通道
            this.iotcChannelIDKeepAlive = (uint)InteropConstants.Tutk_IOTC_Session_Get_Free_Channel(this.sessionID);
            if ((int)iotcChannelIDKeepAlive < 0)
            {
                logger.WarnFormat("启动语音通话失败, IOTCCode = {0}", iotcChannelIDKeepAlive);
                return -1;
            }

            // 通知设备启动语音通话
            startCmd = new byte[8];
            Buffer.BlockCopy(UInt2ByteArrayLittle(iotcChannelIDSendingAudioData), 0, startCmd, 0, 4);
            Buffer.BlockCopy(UInt2ByteArrayLittle(iotcChannelIDKeepAlive), 0, startCmd, 4, 4);
            startCmdHandle = GCHandle.Alloc(startCmd, GCHandleType.Pinned);
            pStartCmd = startCmdHandle.AddrOfPinnedObject();

            ret = InteropConstants.Tutk_avSendIOCtrl(avIndex,
                (int)InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_SPEAKERSTART, pStartCmd, 8);
            startCmdHandle.Free();
            if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
            {
                logger.WarnFormat("启动语音通话失败, AVCode = {0}", ret);
                return -1;
            }

            // 启动发送音频数据的AV服务通道
            this.avChannelIDSendingAudioData = (uint)InteropConstants.Tutk_avServStart(this.sessionID, string.Empty,
                string.Empty, 100, 0, (byte)this.iotcChannelIDSendingAudioData);
            if ((int)this.avChannelIDSendingAudioData < 0)
            {
                logger.WarnFormat("启动语音通话失败, AVCode = {0}", ret);
                return -1;
            }

            // 启动保活会话IOTC通道
            ret = InteropConstants.Tutk_IOTC_Session_Channel_ON(sessionID, (byte)iotcChannelIDKeepAlive);
            if (ret != 0)
            {
                logger.WarnFormat("启动语音通话失败, AVCode = {0}", ret);
                return -1;
            }

            // 启动保活计时器
            this.keepAliveDataPtr = Marshal.AllocHGlobal(channelCfg.RecvBufferSize);
            // Elapsed runs on a thread-pool thread, and with the default AutoReset it fires again
            // every interval. A tick that starts while the previous one is still blocked in the
            // read returns at once.
            this.voiceCallKeepAliveTimer = new System.Timers.Timer();
            this.voiceCallKeepAliveTimer.Elapsed += new ElapsedEventHandler(VoiceCallKeepAliveTimer_Elapsed);
            // System.Timers.Timer takes milliseconds and throws ArgumentException for an interval
            // of zero or less.
            this.voiceCallKeepAliveTimer.Interval = channelCfg.KeepAliveInterval;
            this.voiceCallKeepAliveTimer.Start();

            logger.Info("呼叫小白成功");

            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Tears the call down in this order: timer, keep-alive channel, speaker stop, AV server,
        /// hang-up, buffer. Each native failure is only logged, so every later step still runs, and
        /// the method returns NoError. FreeHGlobal does nothing when given IntPtr.Zero, so this
        /// also works without a prior StartVoiceCall.
        /// </summary>
        public int StopVoiceCall()
        {
            logger.Info("开始关闭和小白的通话");

            // 关闭保活定时器
            if (voiceCallKeepAliveTimer != null)
            {
                // Removing a freshly created delegate works because delegates compare equal by
                // target and method.
                this.voiceCallKeepAliveTimer.Elapsed -= new ElapsedEventHandler(VoiceCallKeepAliveTimer_Elapsed);
                this.voiceCallKeepAliveTimer.Stop();
                this.voiceCallKeepAliveTimer.Dispose();
                this.voiceCallKeepAliveTimer = null;
            }

            // 关闭保活会话IOTC通道
            int ret = InteropConstants.Tutk_IOTC_Session_Channel_OFF(sessionID, (byte)iotcChannelIDKeepAlive);
            if (ret != 0)
            {
                logger.WarnFormat("关闭语音通话失败, IOTCCode = {0}", ret);
            }

            // 通知设备关闭语音通话
            byte[] startCmd = new byte[8];
            // Only the audio channel number is filled in; bytes 4 to 7 stay zero.
            Buffer.BlockCopy(UInt2ByteArrayLittle(iotcChannelIDSendingAudioData), 0, startCmd, 0, 4);
            GCHandle startCmdHandle = GCHandle.Alloc(startCmd, GCHandleType.Pinned);
            IntPtr pStartCmd = startCmdHandle.AddrOfPinnedObject();

            ret = InteropConstants.Tutk_avSendIOCtrl(avIndex,
                (int)InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_SPEAKERSTOP, pStartCmd, 8);
            startCmdHandle.Free();
            if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
            {
                logger.WarnFormat("关闭语音通话失败, InteropConstants.Tutk_avSendIOCtrl失败, AVIOCtrlType = {0} AVCode = {1}",
                    InteropConstants.ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_SPEAKERSTOP, ret);
            }
            
            // 关闭服务器会话对应的AV通道
            InteropConstants.Tutk_avServStop((int)this.avChannelIDSendingAudioData);

            // 通知设备挂断
            startCmd = new byte[8];
            // The hang-up message repeats the session id and phone id from StartVoiceCall, which
            // lets the device match it to that call.
            Buffer.BlockCopy(UInt2ByteArrayLittle(voiceCallSessionID), 0, startCmd, 0, 4);
            Buffer.BlockCopy(UInt2ByteArrayLittle(voiceCallPhoneID), 0, startCmd, 4, 4);
            startCmdHandle = GCHandle.Alloc(startCmd, GCHandleType.Pinned);
            pStartCmd = startCmdHandle.AddrOfPinnedObject();

            ret = InteropConstants.Tutk_avSendIOCtrl(avIndex,
                (int)InteropConstants.ENUM_AVIOCTRL_MI.IOTYPE_USER_IPCAM_IMI_A2D_VOICECALL_HUNG_UP, pStartCmd, 8);
            startCmdHandle.Free();
            if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
            {
                logger.WarnFormat("关闭语音通话失败, InteropConstants.Tutk_avSendIOCtrl失败, AVIOCtrlType = {0} AVCode = {1}",
                    InteropConstants.ENUM_AVIOCTRL_MI.IOTYPE_USER_IPCAM_IMI_A2D_VOICECALL_HUNG_UP, ret);
            }
          
            // Cleared only after avServStop has used it. A later SendAudioData then addresses
            // channel 0.
            this.avChannelIDSendingAudioData = 0;
            
            // Timer.Stop does not wait for a running tick; the tick's lock does.
            lock (this.keepAliveLock)
            {
                Marshal.FreeHGlobal(keepAliveDataPtr);
                this.keepAliveDataPtr = IntPtr.Zero;
            }

            logger.Info("关闭和小白的通话成功");
            return (int)ConstantCodeEnum.NoError;
        }

        private uint audioFrameNumber = 0;
        /// <summary>
        /// Frames one block of audio and sends it on the voice-call AV channel, so it belongs
        /// between StartVoiceCall and StopVoiceCall. The 16-byte header holds the ushort 138 in
        /// bytes 0 and 1, the value 2 in byte 2, the frame counter in bytes 6 to 9, and the seconds
        /// timestamp in bytes 12 to 15. All other bytes stay zero.
        /// </summary>
        public int SendAudioData(byte[] audioData)
        {
            // Subtracts the parsed date from the local DateTime.Now. Dividing by 1000 and casting
            // to uint truncate the result to whole seconds; for example, 12,999 ms gives 12.
            uint timestamp = (uint)(DateTime.Now.Subtract(DateTime.Parse("1970-1-1")).TotalMilliseconds / 1000);
            byte[] frameInfo = new byte[16];
            Buffer.BlockCopy(UShort2ByteArrayLittle(138), 0, frameInfo, 0, 2);
            frameInfo[2] = 2;
            frameInfo[3] = 0;
            frameInfo[4] = 0;
            Buffer.BlockCopy(UInt2ByteArrayLittle(audioFrameNumber), 0, frameInfo, 6, 4);
            Buffer.BlockCopy(UInt2ByteArrayLittle(timestamp), 0, frameInfo, 12, 4);
            // audioFrameNumber counts every frame sent through SendAudioData and is never reset, so
            // it keeps rising across voice calls. Unchecked arithmetic wraps it from uint.MaxValue
            // back to 0.
            ++audioFrameNumber;

            // Pinned, so the GC cannot move the arrays while the native call reads them.
            GCHandle audioDataHandle = GCHandle.Alloc(audioData, GCHandleType.Pinned);
            IntPtr pData = audioDataHandle.AddrOfPinnedObject();
            GCHandle frameInfoHandle = GCHandle.Alloc(frameInfo, GCHandleType.Pinned);
            IntPtr pFrameInfo = frameInfoHandle.AddrOfPinnedObject();

            // Both handles are freed once the call returns, whether it succeeded or not. The
            // header length of 16 matches frameInfo.
            int ret = InteropConstants.Tutk_avSendAudioData((int)avChannelIDSendingAudioData, 
                pData, audioData.Length, pFrameInfo, 16);
            audioDataHandle.Free();
            frameInfoHandle.Free();
            if (ret != (int)InteropConstants.AvErrCode.AV_ER_NoERROR)
            {
                logger.WarnFormat("发送音频数据失败, AVCode = {0}", ret);
                return -1;
            }

            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Each pass receives one frame into videoPtr and its info into videoFrameInfoPtr. When no
        /// data is ready, the loop sleeps 10 ms. Incomplete and lost frames are skipped. Remote
        /// close, remote timeout and invalid-session codes end the loop. Other negative codes loop
        /// again at once, exceptions are logged and the loop continues, and a positive return is
        /// the frame size in bytes.
        /// </summary>
        private void ReceiveVideoStreamThreadProcess(object state)
        {
            int avStreamChannel = (int)state;

            // Ending on its own leaves the field set; CloseVideo's Join then returns immediately.
            while (this.recvVideoThread != null)
            {
                try
                {
                    int frameNumber;
                    int actualFrameSize;
                    int expectedFrameSize;
                    int outBufSize;
                    int ret = InteropConstants.Tutk_avRecvFrameData2(avStreamChannel, videoPtr, 
                        channelCfg.VideoBufferSize, out actualFrameSize, out expectedFrameSize,
                        videoFrameInfoPtr, IPCameraChannelTutk.FrameInfoSize, out outBufSize, out frameNumber);

                    if (ret == (int)InteropConstants.AvErrCode.AV_ER_DATA_NOREADY)
                    {
                        // The 10 ms pause keeps the thread from spinning on the native call while
                        // the device has nothing queued.
                        Thread.Sleep(10);
                        continue;
                    }
                    else if (ret == (int)InteropConstants.AvErrCode.AV_ER_INCOMPLETE_FRAME)
                    {
                        continue;
                    }
                    else if (ret == (int)InteropConstants.AvErrCode.AV_ER_LOSED_THIS_FRAME)
                    {
                        continue;
                    }
                    else if (ret == (int)InteropConstants.AvErrCode.AV_ER_SESSION_CLOSE_BY_REMOTE)
                    {
                        break;
                    }
                    else if (ret == (int)InteropConstants.AvErrCode.AV_ER_REMOTE_TIMEOUT_DISCONNECT)
                    {
                        break;
                    }
                    else if (ret == (int)InteropConstants.IotcErrCode.IOTC_ER_INVALID_SID)
                    {
                        break;
                    }
                    else if (ret == AppConstants.CODE_ER_INVALID_SID)
                    {
                        // AV_ER_INVALID_SID: Close stopped the AV client, so no frame can follow.
                        break;
                    }
                    else if (ret > 0)
                    {
                        InteropConstants.FRAMEINFO_t frameInfo =
                            (InteropConstants.FRAMEINFO_t)Marshal.PtrToStructure(this.videoFrameInfoPtr,
                                typeof(InteropConstants.FRAMEINFO_t));

                        logger.DebugFormat("接收到视频数据, size = {0}, index = {1}", ret, frameNumber);
                        
                        // FileStream.Write takes a managed array, so each recorded frame is copied
                        // into a new array of exactly ret bytes.
                        if (this.isRecording)
                        {
                            byte[] destination = new byte[ret];
                            Marshal.Copy(videoPtr, destination, 0, ret);
                            videoFs.Write(destination, 0, ret);
                        }

                        // 交给帧处理器处理视频数据
                        if (avFrameHandler != null)
                        {
                            if (avFrameHandler.Status == ConstantCodeEnum.NoError)
                            {
                                // The handler receives the unmanaged buffers themselves. The next
                                // pass overwrites them, so their contents hold only for the
                                // duration of this call.
                                avFrameHandler.HandleVideoFrame(videoPtr, ret, videoFrameInfoPtr);
                            }
                            else
                            {
                                logger.Debug("渲染视频失败, 初始化VideoRendere失败");
                            }
                        }
                    }

                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception ex)
                {
                    logger.Error("接收视频数据异常", ex);
                }
            }
        }

        /// <summary>
        /// Polls how many audio frames are buffered. A negative count ends the loop, and fewer than
        /// 3 frames means a 10 ms sleep; so with 2 frames it waits, and with 3 it reads one. The
        /// read result is then handled like the video loop's, except that any other negative code
        /// retries and a result of 0 just loops.
        /// </summary>
        private void ReceiveAudioStreamThreadProcess(object state)
        {
            int avChannel = (int)state;

            while (this.recvAudioThread != null)
            {
                try
                {
                    int frameNumber;
                    int frameCount = InteropConstants.Tutk_avCheckAudioBuf(avChannel);
                    if (frameCount < 0)
                    {
                        break;
                    }
                    else if (frameCount < 3)
                    {
                        Thread.Sleep(10);
                        continue;
                    }

                    // Reads at most AudioBufferSize bytes of audio and FrameInfoSize bytes of
                    // frame info.
                    int ret = InteropConstants.Tutk_avRecvAudioData(avChannel, audioPtr, channelCfg.AudioBufferSize, 
                        audioFrameInfoPtr, IPCameraChannelTutk.FrameInfoSize, out frameNumber);

                    if (ret == (int)InteropConstants.AvErrCode.AV_ER_INCOMPLETE_FRAME)
                    {
                        continue;
                    }
                    else if (ret == (int)InteropConstants.AvErrCode.AV_ER_SESSION_CLOSE_BY_REMOTE)
                    {
                        break;
                    }
                    else if (ret == (int)InteropConstants.AvErrCode.AV_ER_REMOTE_TIMEOUT_DISCONNECT)
                    {
                        break;
                    }
                    else if (ret == (int)InteropConstants.IotcErrCode.IOTC_ER_INVALID_SID)
                    {
                        break;
                    }
                    else if (ret < 0)
                    {
                        continue;
                    }
                    else if (ret > 0)
                    {
                        if (this.isRecording)
                        {
                            byte[] destination = new byte[ret];
                            Marshal.Copy(audioPtr, destination, 0, ret);
                            audioFs.Write(destination, 0, ret);
                        }

                        // Status is checked again for every frame, so a handler that is not in
                        // NoError state has its audio frames skipped without a log line.
                        if (avFrameHandler != null)
                        {
                            if (avFrameHandler.Status == ConstantCodeEnum.NoError)
                            {
                                avFrameHandler.HandleAudioFrame(audioPtr, ret, audioFrameInfoPtr);
                            }
                        }
                    }

                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception ex)
                {
                    logger.Error("接收音频数据异常", ex);
                }
            }
        }

        /// <summary>
        /// Has no exit condition, and ReceiveIOMessage catches its own exceptions, so only a thread
        /// abort ends this loop; Close aborts recvIOMsgThread when it is set.
        /// </summary>
        private void ReceiveIOMessageThreadProcess(object state)
        {
            while (true)
            {
                ReceiveIOMessage();
            }
        }

        /// <summary>
        /// Waits up to ReceiveTimeout for up to RecvBufferSize bytes on the keep-alive channel. A
        /// reply of 20 or more bytes is read as five little-endian ints: request session, index,
        /// device session, speak status and phone id. A result below 20, error codes included, is
        /// logged as a failed read.
        /// </summary>
        private void ReceiveKeepAliveMessage()
        {
            try
            {
                // 接收对端消息
                int bytesReceived = InteropConstants.Tutk_IOTC_Session_Read(sessionID, keepAliveDataPtr, 
                    this.channelCfg.RecvBufferSize, this.channelCfg.ReceiveTimeout, (byte)iotcChannelIDKeepAlive);
                // A result equal to IOTC_ER_NoERROR is neither parsed nor logged.
                if (bytesReceived != (int)InteropConstants.IotcErrCode.IOTC_ER_NoERROR)
                {
                    if (bytesReceived >= 20)
                    {
                        byte[] data = new byte[bytesReceived];
                        Marshal.Copy(keepAliveDataPtr, data, 0, bytesReceived);

                        // Each field is decoded by CopyData; for example, bytes 05 00 00 00 give
                        // 5. Any bytes past the first 20 are ignored.
                        int reqSessionID = CopyData(data, 0, 4);
                        int index = CopyData(data, 4, 4);
                        int devSessionID = CopyData(data, 8, 4);
                        int speakStatus = CopyData(data, 12, 4);
                        int phoneID = CopyData(data, 16, 4);

                        // The session check runs first, so a reply failing both checks logs only
                        // the session mismatch.
                        if (reqSessionID != devSessionID)
                        {
                            logger.WarnFormat("设备端通话状态不正确, reqSessionID = {0}, devSessionID = {1}", 
                                reqSessionID, devSessionID);
                        }
                        else if (this.voiceCallPhoneID != phoneID)
                        {
                            logger.WarnFormat("设备端通话状态不正确, this.phoneID = {0}, phoneID = {1}", 
                                this.voiceCallPhoneID, phoneID);
                        }
                        else
                        {
                            logger.DebugFormat("获取设备端通话状态成功, reqSessionID = {0}, index = {1}, " +
                                "devSessionID = {2}, speakStatus = {3}, phoneID = {4}", 
                                reqSessionID, index, devSessionID, speakStatus, phoneID);

                            // Only UnStart leads to a log line; Waiting, Calling and unknown
                            // values change nothing.
                            switch ((CallingStatusEnum)speakStatus)
                            {
                                case CallingStatusEnum.Waiting:
                                    break;
                                case CallingStatusEnum.Calling:
                                    break;
                                case CallingStatusEnum.UnStart:
                                    logger.Info("设备已挂断");
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        logger.WarnFormat("接收保活数据失败, IOTCCode = {0}", bytesReceived);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("接收保活数据异常", ex);
            }
        }

        /// <summary>
        /// Writes 12 bytes on the keep-alive channel: session id, package index and phone id, each
        /// as a little-endian uint. Both IOTC_ER_NoERROR and a positive byte count are logged as
        /// success, and any other result as a failure.
        /// </summary>
        private void SendKeepAliveMessage()
        {
            try
            {
                // 构造数据, 发送给设备
                byte[] sendData = new byte[12];
                Buffer.BlockCopy(UInt2ByteArrayLittle(voiceCallSessionID), 0, sendData, 0, 4);
                Buffer.BlockCopy(UInt2ByteArrayLittle(voiceCallPackageIndex), 0, sendData, 4, 4);
                Buffer.BlockCopy(UInt2ByteArrayLittle(voiceCallPhoneID), 0, sendData, 8, 4);
                GCHandle sendDataHandle = GCHandle.Alloc(sendData, GCHandleType.Pinned);
                IntPtr sendDataPtr = sendDataHandle.AddrOfPinnedObject();

                int ret = InteropConstants.Tutk_IOTC_Session_Write(sessionID, sendDataPtr, 12, (byte)iotcChannelIDKeepAlive);
                sendDataHandle.Free();
                if (ret == (int)InteropConstants.IotcErrCode.IOTC_ER_NoERROR)
                {
                    logger.Info("发送保活数据成功");
                }
                else if (ret > 0)
                {
                    logger.Info("发送保活数据成功");
                }
                else
                {
                    logger.WarnFormat("发送保活数据失败, IOTCCode = {0}", ret);
                }
            }
            catch (Exception ex)
            {
                logger.Error("发送保活数据异常", ex);
            }
        }

        /// <summary>
        /// Waits up to ReceiveTimeout for one IO control message into iOMsgPtr, with at most
        /// RecvBufferSize bytes. On a non-negative result it logs the service type.
        /// </summary>
        private void ReceiveIOMessage()
        {
            try
            {
                uint serviceType;
                int ret = InteropConstants.Tutk_avRecvIOCtrl(this.avIndex, out serviceType, iOMsgPtr,
                    this.channelCfg.RecvBufferSize, this.channelCfg.ReceiveTimeout);

                if (ret >= 0)
                {
                    byte[] destination = new byte[ret];
                    Marshal.Copy(iOMsgPtr, destination, 0, ret);

                    logger.InfoFormat("iotype = {0}", serviceType);
                }
            }
            catch (Exception ex)
            {
                logger.Error("接收IO控制响应异常", ex);
            }
        }

        /// <summary>
        /// Stores the status first, so a handler reading Status sees the new value. The delegate is
        /// copied to a local so that an unsubscribe between the null check and the call cannot
        /// leave it null.
        /// </summary>
        private void NotifyStatusChanged(IPCameraChannelStatusEnum status)
        {
            this.status = status;
            Action<object, IPCameraChannelStatusEnum> handler = this.StatusChanged;
            if (handler != null)
            {
                handler(this, status);
            }
        }


        /// <summary>
        /// Uses the same local-copy pattern for DataReceived.
        /// </summary>
        private void NotifyDataReceived(DataReceivedEventArgs arg)
        {
            Action<object, DataReceivedEventArgs> handler = this.DataReceived;
            if (handler != null)
            {
                handler(this, arg);
            }
        }

        /// <summary>
        /// Byte 0 carries the direction code (1 up, 2 down, 3 left, 6 right), and byte 1 is 1 for
        /// the Long variants and 0 otherwise. The remaining six bytes stay zero. An unlisted
        /// direction returns null, which PTZControl turns into ParamIllegal.
        /// </summary>
        private static byte[] GetPanDirectionData(PanDirectionEnum direction)
        {
            byte[] data = new byte[8];
            switch (direction)
            {
                case PanDirectionEnum.Down:
                    data[0] = 2;
                    data[1] = 0;
                    break;
                case PanDirectionEnum.Left:
                    data[0] = 3;
                    data[1] = 0;
                    break;
                case PanDirectionEnum.LongDown:
                    data[0] = 2;
                    data[1] = 1;
                    break;
                case PanDirectionEnum.LongLeft:
                    data[0] = 3;
                    data[1] = 1;
                    break;
                case PanDirectionEnum.LongRight:
                    data[0] = 6;
                    data[1] = 1;
                    break;
                case PanDirectionEnum.LongUp:
                    data[0] = 1;
                    data[1] = 1;
                    break;
                case PanDirectionEnum.Right:
                    data[0] = 6;
                    data[1] = 0;
                    break;
                case PanDirectionEnum.Up:
                    data[0] = 1;
                    data[1] = 0;
                    break;
                default:
                    return null;
            }
            return data;
        }

        /// <summary>
        /// Decodes 1, 2 or 4 bytes in little-endian order; for example, 34 12 gives 0x1234 = 4660.
        /// Any other length returns -1, the same value that FF FF FF FF decodes to. In 4 bytes, a
        /// top byte of 0x80 or more yields a negative int.
        /// </summary>
        private static int ByteArray2IntLittle(byte[] data)
        {
            switch (data.Length)
            {
                case 1:
                    return data[0] & 0xFF;
                case 2:
                    return (data[0] & 0xFF) | ((data[1] & 0xFF) << 8);
                case 4:
                    return (data[0] & 0xFF) | ((data[1] & 0xFF) << 8) | ((data[2] & 0xFF) << 16) | ((data[3] & 0xFF) << 24);
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Builds the bytes with shifts, so the order does not depend on the machine's byte order.
        /// For example, 0x12345678 gives 78 56 34 12.
        /// </summary>
        private static byte[] UInt2ByteArrayLittle(uint data)
        {
            byte[] value = new byte[4];

            value[0] = (byte)(data);
            value[1] = (byte)(data >> 8);
            value[2] = (byte)(data >> 16);
            value[3] = (byte)(data >> 24);

            return value;
        }

        /// <summary>
        /// For example, 138 gives 8A 00.
        /// </summary>
        private static byte[] UShort2ByteArrayLittle(ushort data)
        {
            byte[] value = new byte[2];

            value[0] = (byte)(data);
            value[1] = (byte)(data >> 8);

            return value;
        }

        /// <summary>
        /// Buffer.BlockCopy throws ArgumentException if startIndex plus count runs past the source.
        /// The 20-byte minimum in ReceiveKeepAliveMessage keeps its five reads in range.
        /// </summary>
        private static int CopyData(byte[] source, int startIndex, int count)
        {
            byte[] destination = new byte[count];
            Buffer.BlockCopy(source, startIndex, destination, 0, count);
            return ByteArray2IntLittle(destination);
        }

        /// <summary>
        /// Sends a keep-alive packet, stamps lastCallingStatusUpdateTime, then blocks reading the
        /// reply. The read can hold the lock for up to ReceiveTimeout, so StopVoiceCall may wait
        /// that long at its own lock before freeing the buffer.
        /// </summary>
        private void VoiceCallKeepAliveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // One tick at a time reads into the buffer, and none after StopVoiceCall freed it.
            if (!Monitor.TryEnter(this.keepAliveLock))
            {
                return;
            }
            try
            {
                // A tick that gets the lock after StopVoiceCall finds Zero here and does nothing.
                if (this.keepAliveDataPtr != IntPtr.Zero)
                {
                    this.SendKeepAliveMessage();
                    this.lastCallingStatusUpdateTime = DateTime.Now;
                    this.ReceiveKeepAliveMessage();
                }
            }
            finally
            {
                Monitor.Exit(this.keepAliveLock);
            }
        }
    }
}
