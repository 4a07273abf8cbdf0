/*
 * Holds one received media payload with its media type, both as a managed byte array and as native
 * pointers.
 */
using System;

namespace VideoClient.IPCameraManager.IPCameraChannel
{
    public class DataReceivedEventArgs
    {
        public MediaTypeEnum MediaType { get; set; }

        public byte[] MediaData { get; set; }

        public IntPtr MediaDataPtr { get; set; }

        public IntPtr FrameInfo { get; set; }
        


    }
}
