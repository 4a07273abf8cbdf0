namespace VideoClient.Utility
{
    /// <summary>
    /// Tutk相关的返回码
    /// </summary>
    public static class TutkConstants
    {
        /// <summary>
        /// IOTC错误码
        /// </summary>
        public enum ErrorCode_IOTC
        {
            IOTC_ER_NoERROR = 0
        }

        /// <summary>
        /// AV错误码
        /// </summary>
        public enum ErrorCode_AV
        {
            AV_ER_NoERROR = 0
        }

        /// <summary>
        /// IPCameraMgr自身的错误码
        /// </summary>
        public enum ErrorCode_IPCam
        {
            /// <summary>
            /// 设备ID没有对应的MediaChannel (取值为自选, 不与SDK和AppConstants的错误码重复)
            /// </summary>
            ERROR_IPCAM_DID_DISMATCH = -30001
        }
    }
}
