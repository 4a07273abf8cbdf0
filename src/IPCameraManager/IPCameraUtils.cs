/*
 * Issues voice-call session and phone IDs from two separate static counters, each incremented
 * atomically so concurrent callers get distinct values.
 */
using System.Threading;

namespace VideoClient.IPCameraManager
{
    public class IPCameraUtils
    {
        private static long VoiceCallSessionID = 0;
        private static long VoiceCallPhoneID = 0;

        public static uint GetVoiceCallSessionID()
        {
            // Interlocked.Increment returns the updated value, so the first call yields 1.
            return (uint)Interlocked.Increment(ref VoiceCallSessionID);
        }

        public static uint GetVoiceCallPhoneID()
        {
            return (uint)Interlocked.Increment(ref VoiceCallPhoneID);
        }
    }
}
