/*
 * Abstract base for camera command parameters, carrying the target device identifier.
 */
namespace VideoClient.IPCameraManager.CommandParameters
{
    public abstract class CommandParameter 
    {
        public string DeviceID { get; set; }

    }
}
