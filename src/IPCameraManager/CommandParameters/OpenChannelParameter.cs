namespace VideoClient.IPCameraManager.CommandParameters
{
	/// <summary>
	/// OpenChannel命令的参数类
	/// </summary>
	public class OpenChannelParameter : CommandParameter
	{
		/// <summary>
		/// IPC设备账号
		/// </summary>
		public string Account { get; set; }

		/// <summary>
		/// IPC设备密码
		/// </summary>
		public string Password { get; set; }
	}
}
