namespace VideoClient.IPCameraManager.CommandParameters
{
    /// <summary>
    /// OpenAudio命令的参数类
    /// </summary>
    public class OpenAudioParameter : CommandParameter
    {
    }
}
