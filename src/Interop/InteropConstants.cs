using System;
using System.Runtime.InteropServices;

namespace VideoClient.Interop
{
    /// <summary>
    /// 摄像头SDK的P/Invoke声明: TUTK的IOTC(IOTCAPIs.dll)、AV(AVAPIs.dll)接口, 以及厂商播放库VideoPlayerTutk.dll
    /// </summary>
    public static class InteropConstants
    {
        private const string IOTC_DLL = "IOTCAPIs.dll";
        private const string AV_DLL = "AVAPIs.dll";
        private const string PLAYER_DLL = "VideoPlayerTutk.dll";

        #region 枚举
        /// <summary>
        /// 播放库初始化时的操作系统类型 (厂商值未知, 取值为自选)
        /// </summary>
        public enum PlayerOSInitType
        {
            OS_Windows7 = 1
        }

        /// <summary>
        /// 播放库的云台命令 (厂商值未知, 取值为自选)
        /// </summary>
        public enum PlayerPTZCommand
        {
            PlayerPTZ_PanUp = 0,
            PlayerPTZ_PanDown = 1,
            PlayerPTZ_PanLeft = 2,
            PlayerPTZ_PanRight = 3,
            PlayerPTZ_LongPanUp = 4,
            PlayerPTZ_LongPanDown = 5,
            PlayerPTZ_LongPanLeft = 6,
            PlayerPTZ_LongPanRight = 7
        }

        /// <summary>
        /// 播放库全局回调的信息类型 (厂商值未知, 取值为自选)
        /// </summary>
        public enum GlobalInfoType
        {
            /// <summary>
            /// 视频开始播放
            /// </summary>
            Global_Status = 0,
            /// <summary>
            /// 分辨率变化, tmpResv1/tmpResv2为宽高
            /// </summary>
            Global_DynamicChange = 1,
            /// <summary>
            /// 设备掉线
            /// </summary>
            Global_DevDisconnect = 2
        }

        /// <summary>
        /// IOTC错误码
        /// </summary>
        public enum IotcErrCode
        {
            IOTC_ER_NoERROR = 0,
            IOTC_ER_INVALID_SID = -14
        }

        /// <summary>
        /// AV错误码
        /// </summary>
        public enum AvErrCode
        {
            AV_ER_NoERROR = 0,
            AV_ER_DATA_NOREADY = -20012,
            AV_ER_INCOMPLETE_FRAME = -20013,
            AV_ER_LOSED_THIS_FRAME = -20014,
            AV_ER_SESSION_CLOSE_BY_REMOTE = -20015,
            AV_ER_REMOTE_TIMEOUT_DISCONNECT = -20016
        }

        /// <summary>
        /// AV内部IO控制类型
        /// </summary>
        public enum AVIOCtrlType
        {
            IOTYPE_INNER_SND_DATA_DELAY = 0xFF
        }

        /// <summary>
        /// IO控制消息类型
        /// </summary>
        public enum ENUM_AVIOCTRL_MSGTYPE
        {
            IOTYPE_USER_IPCAM_START = 0x01FF,
            IOTYPE_USER_IPCAM_STOP = 0x02FF,
            IOTYPE_USER_IPCAM_AUDIOSTART = 0x0300,
            IOTYPE_USER_IPCAM_AUDIOSTOP = 0x0301,
            IOTYPE_USER_IPCAM_SPEAKERSTART = 0x0350,
            IOTYPE_USER_IPCAM_SPEAKERSTOP = 0x0351,
            IOTYPE_USER_IPCAM_SETSTREAMCTRL_REQ = 0x0320,
            IOTYPE_USER_IPCAM_PTZ_COMMAND = 0x1001,
            // 厂商扩展, 取值为自选
            IOTYPE_USER_IPCAM_ZOOMINSTART = 0x1010
        }

        /// <summary>
        /// 厂商扩展的IO控制消息类型 (语音通话; 取值为自选)
        /// </summary>
        public enum ENUM_AVIOCTRL_MI
        {
            IOTYPE_USER_IPCAM_IMI_A2D_VOICECALL_REQ = 0x6001,
            IOTYPE_USER_IPCAM_IMI_A2D_VOICECALL_HUNG_UP = 0x6003
        }
        #endregion

        #region 结构体
        /// <summary>
        /// 帧信息, 16字节
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FRAMEINFO_t
        {
            public ushort codec_id;
            public byte flags;
            public byte cam_index;
            public byte onlineNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] reserve1;
            public uint reserve2;
            public uint timestamp;
        }

        /// <summary>
        /// IOTC会话信息
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct st_SInfo
        {
            public byte Mode;
            public byte CorD;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
            public byte[] UID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
            public byte[] RemoteIP;
            public ushort RemotePort;
            public uint TX_Packetcount;
            public uint RX_Packetcount;
            public uint IOTCVersion;
            public ushort VID;
            public ushort PID;
            public ushort GID;
            public byte NatType;
            public byte isSecure;
        }

        /// <summary>
        /// 局域网搜索结果
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct st_LanSearchInfo2
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
            public byte[] UID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] IP;
            public ushort port;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 129)]
            public byte[] DeviceName;
            public byte Reserved;
        }
        #endregion

        #region IOTC
        /// <summary>int IOTC_Initialize2(unsigned short nUDPPort)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Initialize2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Initialize2(ushort nUDPPort);

        /// <summary>int IOTC_DeInitialize(void)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_DeInitialize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_DeInitialize();

        /// <summary>int IOTC_Get_SessionID(void)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Get_SessionID", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Get_SessionID();

        /// <summary>int IOTC_Connect_ByUID_Parallel(const char *cszUID, int SID)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Connect_ByUID_Parallel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Connect_ByUID_Parallel(string cszUID, int SID);

        /// <summary>int IOTC_Connect_Stop_BySID(int SID)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Connect_Stop_BySID", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Connect_Stop_BySID(int SID);

        /// <summary>int IOTC_Session_Check(int nIOTCSessionID, struct st_SInfo *psSessionInfo)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Session_Check", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Session_Check(int nIOTCSessionID, out st_SInfo psSessionInfo);

        /// <summary>void IOTC_Session_Close(int nIOTCSessionID)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Session_Close", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Tutk_IOTC_Session_Close(int nIOTCSessionID);

        /// <summary>int IOTC_Session_Get_Free_Channel(int nIOTCSessionID)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Session_Get_Free_Channel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Session_Get_Free_Channel(int nIOTCSessionID);

        /// <summary>int IOTC_Session_Channel_ON(int nIOTCSessionID, unsigned char nIOTCChannelID)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Session_Channel_ON", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Session_Channel_ON(int nIOTCSessionID, byte nIOTCChannelID);

        /// <summary>int IOTC_Session_Channel_OFF(int nIOTCSessionID, unsigned char nIOTCChannelID)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Session_Channel_OFF", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Session_Channel_OFF(int nIOTCSessionID, byte nIOTCChannelID);

        /// <summary>int IOTC_Session_Read(int nIOTCSessionID, char *abBuf, int nMaxBufSize, unsigned int nTimeout, unsigned char nIOTCChannelID)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Session_Read", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Session_Read(int nIOTCSessionID, IntPtr abBuf, int nMaxBufSize, uint nTimeout,
            byte nIOTCChannelID);

        /// <summary>int IOTC_Session_Write(int nIOTCSessionID, const char *cabBuf, int nBufSize, unsigned char nIOTCChannelID)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Session_Write", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Session_Write(int nIOTCSessionID, IntPtr cabBuf, int nBufSize, byte nIOTCChannelID);

        /// <summary>int IOTC_Lan_Search2(struct st_LanSearchInfo2 *psLanSearchInfo2, int nArrayLen, int nWaitTimeMs)</summary>
        [DllImport(IOTC_DLL, EntryPoint = "IOTC_Lan_Search2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_IOTC_Lan_Search2(IntPtr psLanSearchInfo2, int nArrayLen, int nWaitTimeMs);
        #endregion

        #region AV
        /// <summary>int avInitialize(int nMaxChannelNum)</summary>
        [DllImport(AV_DLL, EntryPoint = "avInitialize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avInitialize(int nMaxChannelNum);

        /// <summary>int avDeInitialize(void)</summary>
        [DllImport(AV_DLL, EntryPoint = "avDeInitialize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avDeInitialize();

        /// <summary>int avClientStart(int nIOTCSessionID, const char *cszViewAccount, const char *cszViewPassword, unsigned int nTimeout, unsigned int *pnServType, unsigned char nIOTCChannelID)</summary>
        [DllImport(AV_DLL, EntryPoint = "avClientStart", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avClientStart(int nIOTCSessionID, string cszViewAccount, string cszViewPassword,
            uint nTimeout, out uint pnServType, byte nIOTCChannelID);

        /// <summary>void avClientStop(int nAVChannelID)</summary>
        [DllImport(AV_DLL, EntryPoint = "avClientStop", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Tutk_avClientStop(int nAVChannelID);

        /// <summary>int avClientCleanLocalBuf(int nAVChannelID)</summary>
        [DllImport(AV_DLL, EntryPoint = "avClientCleanLocalBuf", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avClientCleanLocalBuf(int nAVChannelID);

        /// <summary>int avServStart(int nIOTCSessionID, const char *cszViewAccount, const char *cszViewPassword, unsigned int nTimeout, unsigned int nServType, unsigned char nIOTCChannelID)</summary>
        [DllImport(AV_DLL, EntryPoint = "avServStart", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avServStart(int nIOTCSessionID, string cszViewAccount, string cszViewPassword,
            uint nTimeout, uint nServType, byte nIOTCChannelID);

        /// <summary>void avServStop(int nAVChannelID)</summary>
        [DllImport(AV_DLL, EntryPoint = "avServStop", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Tutk_avServStop(int nAVChannelID);

        /// <summary>int avSendIOCtrl(int nAVChannelID, unsigned int nIOCtrlType, const char *cabIOCtrlData, int nIOCtrlDataSize)</summary>
        [DllImport(AV_DLL, EntryPoint = "avSendIOCtrl", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avSendIOCtrl(int nAVChannelID, int nIOCtrlType, IntPtr cabIOCtrlData, int nIOCtrlDataSize);

        /// <summary>int avRecvIOCtrl(int nAVChannelID, unsigned int *pnIOCtrlType, char *abIOCtrlData, int nIOCtrlMaxDataSize, unsigned int nTimeout)</summary>
        [DllImport(AV_DLL, EntryPoint = "avRecvIOCtrl", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avRecvIOCtrl(int nAVChannelID, out uint pnIOCtrlType, IntPtr abIOCtrlData,
            int nIOCtrlMaxDataSize, uint nTimeout);

        /// <summary>int avRecvFrameData2(int nAVChannelID, char *abFrameData, int nFrameDataMaxSize, int *pnActualFrameSize, int *pnExpectedFrameSize, char *abFrameInfo, int nFrameInfoMaxSize, int *pnActualFrameInfoSize, unsigned int *pnFrameIdx)</summary>
        [DllImport(AV_DLL, EntryPoint = "avRecvFrameData2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avRecvFrameData2(int nAVChannelID, IntPtr abFrameData, int nFrameDataMaxSize,
            out int pnActualFrameSize, out int pnExpectedFrameSize, IntPtr abFrameInfo, int nFrameInfoMaxSize,
            out int pnActualFrameInfoSize, out int pnFrameIdx);

        /// <summary>int avCheckAudioBuf(int nAVChannelID)</summary>
        [DllImport(AV_DLL, EntryPoint = "avCheckAudioBuf", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avCheckAudioBuf(int nAVChannelID);

        /// <summary>int avRecvAudioData(int nAVChannelID, char *abAudioData, int nAudioDataMaxSize, char *abFrameInfo, int nFrameInfoMaxSize, unsigned int *pnFrameIdx)</summary>
        [DllImport(AV_DLL, EntryPoint = "avRecvAudioData", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avRecvAudioData(int nAVChannelID, IntPtr abAudioData, int nAudioDataMaxSize,
            IntPtr abFrameInfo, int nFrameInfoMaxSize, out int pnFrameIdx);

        /// <summary>int avSendAudioData(int nAVChannelID, const char *cabAudioData, int nAudioDataSize, const void *cabFrameInfo, int nFrameInfoSize)</summary>
        [DllImport(AV_DLL, EntryPoint = "avSendAudioData", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tutk_avSendAudioData(int nAVChannelID, IntPtr cabAudioData, int nAudioDataSize,
            IntPtr cabFrameInfo, int nFrameInfoSize);
        #endregion

        #region 播放库
        // 播放库的调用约定未知, 这里统一取Cdecl (自选)

        /// <summary>
        /// 播放库全局回调: 视频开始播放、分辨率变化、设备掉线
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void VideoPlayerTutkGlobalCallBack(int pUserData, int pIMIhandle, GlobalInfoType globalInfoType,
            int tmpResv1, int tmpResv2);

        /// <summary>int VideoPlayerTutk_Init(int osType)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayerTutk_Init(PlayerOSInitType osType);

        /// <summary>int VideoPlayer_Fini(void)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayer_Fini();

        /// <summary>int VideoPlayerTutk_SetGlobalCb(callback cb, int pUserData, int resv)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayerTutk_SetGlobalCb(VideoPlayerTutkGlobalCallBack callBack, int pUserData, int resv);

        /// <summary>int VideoPlayerTutk_LoginDev(const char *uid, const char *account, const char *password, int *handle, int resv)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayerTutk_LoginDev(string uid, string account, string password, out int pIMIhandle,
            int resv);

        /// <summary>int VideoPlayerTutk_LogoutDev(int handle, int resv)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayerTutk_LogoutDev(int pIMIhandle, int resv);

        /// <summary>int VideoPlayerTutk_StartVideo(int handle, int hwnd, int resv)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayerTutk_StartVideo(int pIMIhandle, int hwnd, int resv);

        /// <summary>int VideoPlayerTutk_StopVideo(int handle, int resv)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayerTutk_StopVideo(int pIMIhandle, int resv);

        /// <summary>int VideoPlayerTutk_StartAudio(int handle, int resv)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayerTutk_StartAudio(int pIMIhandle, int resv);

        /// <summary>int VideoPlayerTutk_StopAudio(int handle, int resv)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayerTutk_StopAudio(int pIMIhandle, int resv);

        /// <summary>int VideoPlayerTutk_PTZAction(int handle, int command, int resv)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayerTutk_PTZAction(int pIMIhandle, PlayerPTZCommand command, int resv);

        /// <summary>int VideoPlayerTutk_Capture(int handle, const char *path, int resv)</summary>
        [DllImport(PLAYER_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayerTutk_Capture(int pIMIhandle, string path, int resv);
        #endregion
    }
}
