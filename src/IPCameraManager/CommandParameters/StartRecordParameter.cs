namespace VideoClient.IPCameraManager.CommandParameters
{
    /// <summary>
    /// StartRecord命令的参数类
    /// </summary>
    public class StartRecordParameter : CommandParameter
    {
    }
}
