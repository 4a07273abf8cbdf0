using VideoClient.IPCameraManager.AVFrameHandler;

namespace VideoClient.IPCameraManager.CommandParameters
{
	/// <summary>
	/// OpenVideo命令的参数类
	/// </summary>
	public class OpenVideoParameter : CommandParameter
	{
		/// <summary>
		/// AVFrame处理器
		/// </summary>
		public IAVFrameHandler AVFrameHandler { get; set; }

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
