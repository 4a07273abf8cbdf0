using Newtonsoft.Json;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
	/// <summary>
	/// 状态返回结果
	/// </summary>
	public class StatusResult
	{
		/// <summary>
		/// 状态信息
		/// </summary>
		[JsonProperty("result")]
		public StatusInfo[] Result { get; set; }
	}
}
