/*
 * Keeps one media channel per device ID on top of the Tutk native library and routes every
 * per-device command to it. Initialize (or InitializePlayer) must run first, since only those two
 * methods create the channel map and the voice-call list that all other methods read.
 * OpenIPCameraChannel builds a channel by its config type, initializes and opens it, attaches this
 * manager's handlers, and only then stores it in the map. Each command looks the device up in the
 * map, forwards the call, and returns ERROR_IPCAM_DID_DISMATCH when the device is absent. Release
 * closes every stored channel before shutting down the native IOTC and AV layers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using VideoClient.Interop;
using VideoClient.IPCameraManager.IPCameraChannel;
using VideoClient.Utility;
using VideoClient.IPCameraManager.Enumeration;
using VideoClient.IPCameraManager.CommandParameters;


namespace VideoClient.IPCameraManager
{
    /// <summary>
    /// 监控摄像头管理
    /// 实现如下功能:
    /// 1.摄像头链接
    /// 2.视频,音频数据获取,推送
    /// 3.视频播放, 支持播放tutk的媒体流数据, 其他的暂不支持
    /// 4.摄像头媒体控制: 打开/关闭视频, 打开/关闭音频, 录像... 
    /// </summary>
    public class IPCameraMgr
    {
        #region 预定义
        /// <summary>
        /// Passed to Tutk_avInitialize in Initialize as the channel limit. Nothing in this class
        /// checks the map's size against it.
        /// </summary>
        private const int MAX_CHANNEL_NUMBER = 8;   //最大同时视频数量
        private const int UDP_PORT = 0;
        private static ILog logger = LogManager.GetLogger("IPCameraMgr");

        /// <summary>
        /// Raised from MediaChannel_DataReceived for data events of any stored channel. The first
        /// argument is the sender cast to IIPCameraChannel, which is null if the sender is not one.
        /// </summary>
        public event Action<IPCameraChannel.IIPCameraChannel, DataReceivedEventArgs> MediaDataReceived;

        /// <summary>
        /// Open channels keyed by device ID. A channel enters only after its Initialize and Open
        /// both succeed, and leaves only through CloseIPCameraChannel or Release.
        /// </summary>
        private Dictionary<string, IPCameraChannel.IIPCameraChannel> cameraChannelMap;
        /// <summary>
        /// Device IDs whose voice call was started successfully by StartVoiceCall. A repeated
        /// StartVoiceCall for a listed ID returns 0 without calling the channel again.
        /// </summary>
        private List<string> voiceList;

        #endregion

        #region 初始化
        /// <summary>
        /// Brings up IOTC first and then the AV layer, and stops with -1 at the first failure.
        /// Collections are created only once both layers succeed. The setting argument is not read.
        /// On success it returns AV_ER_NoERROR.
        /// </summary>
        public int Initialize(Dictionary<string, object> setting)
        {
            int ret = InteropConstants.Tutk_IOTC_Initialize2(UDP_PORT);
            if (ret != (int)TutkConstants.ErrorCode_IOTC.IOTC_ER_NoERROR)
            {
                logger.WarnFormat("IPCameraMgr初始化失败, InteropConstants.Tutk_IOTC_Initialize2失败, IOTCCode = {0}", ret);
                return -1;
            }

            ret = InteropConstants.Tutk_avInitialize(MAX_CHANNEL_NUMBER);
            if (ret < 0)
            {
                logger.WarnFormat("IPCameraMgr初始化失败, InteropConstants.Tutk_IOTC_Initialize2失败, AVCode = {0}", ret);
                return -1;
            }

            this.cameraChannelMap = new Dictionary<string, IPCameraChannel.IIPCameraChannel>();
            this.voiceList = new List<string>();
            logger.InfoFormat("IPCameraMgr初始化成功");

            return (int)TutkConstants.ErrorCode_AV.AV_ER_NoERROR;
        }

        /// <summary>
        /// Initializes the native player instead of the IOTC/AV stack. It still assigns a new empty
        /// map and voice list, which replaces any collections that already exist. The setting
        /// argument is not read.
        /// </summary>
        public int InitializePlayer(Dictionary<string, object> setting)
        {
            int ret = InteropConstants.VideoPlayerTutk_Init(InteropConstants.PlayerOSInitType.OS_Windows7);
            if (ret != (int)TutkConstants.ErrorCode_IOTC.IOTC_ER_NoERROR)
            {
                logger.WarnFormat("初始化失败, InteropConstants.VideoPlayerTutk_Init失败, IOTCCode = {0}", ret);
                return -1;
            }

            this.cameraChannelMap = new Dictionary<string, IPCameraChannel.IIPCameraChannel>();
            this.voiceList = new List<string>();
            logger.InfoFormat("IPCameraMgr初始化成功");

            return (int)TutkConstants.ErrorCode_AV.AV_ER_NoERROR;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <returns></returns>
        public int Release()
        {
            logger.Info("开始释放IPCameraMgr占用的资源");

            // Each channel is detached, closed and released while the IOTC and AV layers are still
            // initialized. Native deinitialization only follows after the loop.
            foreach (IPCameraChannel.IIPCameraChannel mediaChannel in this.cameraChannelMap.Values)
            {
                this.ReleaseIPCameraChannel(mediaChannel);
            }
            // Only the map is emptied. voiceList keeps whatever device IDs it holds.
            this.cameraChannelMap.Clear();

            // Exceptions from native deinitialization are logged and not rethrown, so Release
            // returns 0 whatever happens here.
            try
            {
                // The return value of the IOTC call is ignored. Only the AV result is checked and
                // logged.
                InteropConstants.Tutk_IOTC_DeInitialize();
                int ret = InteropConstants.Tutk_avDeInitialize();
                if (ret != (int)TutkConstants.ErrorCode_IOTC.IOTC_ER_NoERROR)
                {
                    logger.WarnFormat("InteropConstants.Tutk_avDeInitialize调用失败, AVCode = {0}", ret);
                }
            }
            catch (System.Exception ex)
            {
                logger.Error("释放Tutk异常", ex);
            }

            logger.Info("IPCameraMgr释放完毕");
            return 0;
        }
        #endregion


        #region 播放/采集
        /// <summary>
        /// 摄像头链接状态
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public IPCameraChannelStatusEnum TestChannelStatus(string deviceID)
        {
            IIPCameraChannel mediaChannel;
            // A device without an entry reports Closed, so a device that was never opened and one
            // already closed give the same answer.
            if (this.cameraChannelMap.TryGetValue(deviceID, out mediaChannel))
            {
                return mediaChannel.Status;
            }

            return IPCameraChannelStatusEnum.Closed;
        }
        #endregion


        #region 接口
        /// <summary>
        /// Returns 0 for a device that already has an entry, without opening it again. If the
        /// channel's Initialize fails, its code is returned and the new channel is neither released
        /// nor stored. If Open fails, the channel is released before its code is returned.
        /// </summary>
        public int OpenIPCameraChannel(IPCameraChannelConfig channelCfg)
        {
            IIPCameraChannel mediaChannel = null;
            if (!this.cameraChannelMap.TryGetValue(channelCfg.DeviceID, out mediaChannel))
            {
                // Throws NotSupportedException for any config type other than Tutk.
                mediaChannel = this.CreateIPCameraChannel(channelCfg);

                int ret = mediaChannel.Initialize(channelCfg);
                if (ret != (int)TutkConstants.ErrorCode_IOTC.IOTC_ER_NoERROR)
                {
                    return ret;
                }

                // The config must be an IPCameraChannelConfigTutk at this point. Otherwise the
                // as-cast gives null and reading Account throws NullReferenceException.
                IPCameraChannelConfigTutk channelCfgTutk = channelCfg as IPCameraChannelConfigTutk;
                OpenChannelParameter openParameter = new OpenChannelParameter()
                {
                    DeviceID = channelCfg.DeviceID,
                    Account = channelCfgTutk.Account,
                    Password = channelCfgTutk.Password
                };
                ret = mediaChannel.Open(openParameter);
                if (ret != (int)TutkConstants.ErrorCode_IOTC.IOTC_ER_NoERROR)
                {
                    // Close gives back the session that the failed Open reserved.
                    this.ReleaseIPCameraChannel(mediaChannel);
                    return ret;
                }

                // Handlers are attached only after a successful Open, so events the channel raises
                // during Initialize or Open never reach MediaDataReceived.
                mediaChannel.StatusChanged += this.MediaChannel_StatusChanged;
                mediaChannel.DataReceived += this.MediaChannel_DataReceived;
                this.cameraChannelMap[channelCfg.DeviceID] = mediaChannel;
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 when the device is found. Otherwise it logs a warning and returns
        /// ERROR_IPCAM_DID_DISMATCH, leaving both collections unchanged.
        /// </summary>
        public int CloseIPCameraChannel(string deviceID)
        {
            if (this.cameraChannelMap.ContainsKey(deviceID))
            {
                // The channel is released before it leaves the map. A voice call still running on
                // it is stopped and leaves voiceList, so a reopened channel can start a new one.
                if (this.voiceList.Remove(deviceID))
                {
                    this.cameraChannelMap[deviceID].StopVoiceCall();
                }
                // ReleaseIPCameraChannel detaches the handlers and then calls Close and Release on
                // the channel.
                this.ReleaseIPCameraChannel(this.cameraChannelMap[deviceID]);
                this.cameraChannelMap.Remove(deviceID);
                return 0;
            }

            logger.WarnFormat("关闭MediaChannel失败, 不存在MediaChannel, deviceID = {0}", deviceID);
            return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
        }


        /// <summary>
        /// 打开视频
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public int OpenVideo(CommandParameter parameter)
        {
            IIPCameraChannel mediaChannel;
            if (!this.cameraChannelMap.TryGetValue(parameter.DeviceID, out mediaChannel))
            {
                logger.WarnFormat("打开视频失败, 不存在MediaChannel, deviceID = {0}", parameter.DeviceID);
                return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
            }

            // A failing channel code is passed through unchanged. Success is reported as 0 rather
            // than as the channel's own code.
            int ret = mediaChannel.OpenVideo(parameter);
            if (ret != (int)TutkConstants.ErrorCode_IOTC.IOTC_ER_NoERROR)
            {
                return ret;
            }

            return 0;
        }

        /// <summary>
        /// 关闭视频
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public int CloseVideo(string deviceID)
        {
            IIPCameraChannel mediaChannel;
            if (this.cameraChannelMap.TryGetValue(deviceID, out mediaChannel))
            {
                // The channel's CloseVideo result is not examined, so any stored device yields 0.
                mediaChannel.CloseVideo();
                return 0;
            }

            logger.WarnFormat("关闭视频失败, 没找到MediaChannel, deviceID = {0}", deviceID);
            return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
        }

        /// <summary>
        /// 打开音频
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public int OpenAudio(CommandParameter parameter)
        {
            IIPCameraChannel mediaChannel;
            if (!this.cameraChannelMap.TryGetValue(parameter.DeviceID, out mediaChannel))
            {
                logger.WarnFormat("打开音频失败, 不存在MediaChannel, deviceID = {0}", parameter.DeviceID);
                return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
            }

            // The channel's code is returned as is, whether it signals success or failure.
            // OpenVideo instead turns success into 0.
            return mediaChannel.OpenAudio(parameter);
        }

        /// <summary>
        /// 关闭音频
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public int CloseAudio(string deviceID)
        {
            IIPCameraChannel mediaChannel;
            if (this.cameraChannelMap.TryGetValue(deviceID, out mediaChannel))
            {
                // As with CloseVideo, 0 is returned whenever the device is stored.
                mediaChannel.CloseAudio();
                return 0;
            }

            logger.WarnFormat("关闭音频失败, 不存在MediaChannel, deviceID = {0}", deviceID);
            return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
        }




        /// <summary>
        /// Forwards the parameter and returns the channel's own result. A missing device gets
        /// ERROR_IPCAM_DID_DISMATCH.
        /// </summary>
        public int StartRecord(CommandParameter parameter)
        {
            IIPCameraChannel mediaChannel;
            if (!this.cameraChannelMap.TryGetValue(parameter.DeviceID, out mediaChannel))
            {
                logger.WarnFormat("录像失败, 不存在MediaChannel, deviceID = {0}", parameter.DeviceID);
                return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
            }

            return mediaChannel.StartRecord(parameter);
        }

        /// <summary>
        /// Unlike the other commands, a missing device here logs nothing before the error code is
        /// returned.
        /// </summary>
        public int StopRecord(string did)
        {
            IIPCameraChannel mediaChannel;
            if (this.cameraChannelMap.TryGetValue(did, out mediaChannel))
            {
                mediaChannel.StopRecord();
                return 0;
            }

            return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
        }

        /// <summary>
        /// 切换视频清晰度
        /// </summary>
        /// <param name="did"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        public int SwitchVideoQuality(string did, VideoQualityEnum quality)
        {
            // A missing device returns ERROR_IPCAM_DID_DISMATCH. Otherwise the channel's result
            // for the requested quality is returned unchanged.
            IIPCameraChannel mediaChannel;
            if (!this.cameraChannelMap.TryGetValue(did, out mediaChannel))
            {
                logger.WarnFormat("切换清晰度失败, 不存在MediaChannel, did = {0}", did);
                return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
            }

            return mediaChannel.SwitchVideoQuality(quality);
        }

        /// <summary>
        /// Forwards the whole parameter to the channel's PTZControl and returns its code unchanged.
        /// </summary>
        public int PTZControl(CommandParameter parameter)
        {
            IIPCameraChannel mediaChannel;
            if (!this.cameraChannelMap.TryGetValue(parameter.DeviceID, out mediaChannel))
            {
                logger.WarnFormat("PTZControl失败, 不存在MediaChannel, deviceID = {0}", parameter.DeviceID);
                return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
            }

            return mediaChannel.PTZControl(parameter);
        }

        public int StartVoiceCall(string deviceID)
        {
            // The list is checked before the map, so an ID already in voiceList returns 0 without
            // any lookup or channel call.
            if (this.voiceList.Contains(deviceID))
            {
                return 0;
            }

            IIPCameraChannel mediaChannel;
            if (!this.cameraChannelMap.TryGetValue(deviceID, out mediaChannel))
            {
                logger.WarnFormat("PTZControl失败, 不存在MediaChannel, deviceID = {0}", deviceID);
                return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
            }

            // The device ID is added to voiceList only after the channel reports success. A failed
            // start therefore leaves the ID out and can be retried.
            int ret = mediaChannel.StartVoiceCall();
            if (ret != (int)TutkConstants.ErrorCode_IOTC.IOTC_ER_NoERROR)
            {
                return ret;
            }

            this.voiceList.Add(deviceID);
            return 0;
        }

        public int StopVoiceCall(string deviceID)
        {
            // A device missing from the map returns the mismatch code and leaves voiceList
            // unchanged.
            IIPCameraChannel mediaChannel;
            if (!this.cameraChannelMap.TryGetValue(deviceID, out mediaChannel))
            {
                logger.WarnFormat("StopCalling失败, 不存在MediaChannel, deviceID = {0}", deviceID);
                return (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
            }

            // The channel is told to stop even when its ID is not in voiceList. The Remove below
            // does nothing in that case.
            mediaChannel.StopVoiceCall();
            this.voiceList.Remove(deviceID);

            return 0;
        }
        #endregion



        #region 私有方法
        /// <summary>
        /// 根据配置不同，创建不同IPCameraChannel
        /// </summary>
        /// <param name="channelCfg"></param>
        /// <returns></returns>
        private IIPCameraChannel CreateIPCameraChannel(IPCameraChannelConfig channelCfg)
        {
            // Only IPCameraChannelTypeEnum.Tutk maps to a channel class. Every other type falls
            // through to the exception.
            switch (channelCfg.Type)
            {
                case IPCameraChannelTypeEnum.Tutk:
                    return new IPCameraChannelTutk();
            }

            throw new NotSupportedException();
        }

        private void ReleaseIPCameraChannel(IIPCameraChannel mediaChannel)
        {
            // Handlers are detached first, so events raised during Close or Release do not reach
            // this manager. Detaching handlers that were never attached, as after a failed Open,
            // is allowed in C#.
            mediaChannel.StatusChanged -= this.MediaChannel_StatusChanged;
            mediaChannel.DataReceived -= this.MediaChannel_DataReceived;

            // Close runs before Release on every path through this method.
            mediaChannel.Close();
            mediaChannel.Release();
        }

        private byte[] WrapAudioData(byte[] buf)
        {
            int dataLen = buf.Length;
            int totalLen = dataLen + 4;
            byte[] voiceData = new byte[totalLen];
            Buffer.BlockCopy(buf, 0, voiceData, 0, dataLen);

            byte[] lengthBuff1 = new byte[] { (byte)(dataLen & 0xFF) };
            byte[] lengthBuff2 = new byte[] { (byte)((dataLen >> 8) & 0xFF) };
            Buffer.BlockCopy(lengthBuff2, 0, voiceData, dataLen, 1);
            Buffer.BlockCopy(lengthBuff1, 0, voiceData, dataLen + 1, 1);

            int sum = 0;
            for (int i = 0; i < dataLen; ++i)
            {
                sum += buf[i];
            }

            byte[] sumBuff = new byte[] { (byte)(sum & 0xFF) };
            Buffer.BlockCopy(sumBuff, 0, voiceData, dataLen + 2, 1);

            byte[] endBuff = new byte[] { 0xAC };
            Buffer.BlockCopy(endBuff, 0, voiceData, dataLen + 3, 1);

            return voiceData;
        }
        #endregion

    

        #region 事件处理
        private void MediaChannel_StatusChanged(object sender, IPCameraChannelStatusEnum status)
        {

        }

        private void MediaChannel_DataReceived(object sender, DataReceivedEventArgs args)
        {
            // Read once: a handler removed on another thread cannot turn the call into null.
            Action<IPCameraChannel.IIPCameraChannel, DataReceivedEventArgs> handler = this.MediaDataReceived;
            if (handler == null)
            {
                return;
            }
            // The sender is passed through an as-cast, so listeners get null rather than an
            // exception when the sender is not an IIPCameraChannel.
            handler(sender as IIPCameraChannel, args);
        }
        #endregion
    }
}
