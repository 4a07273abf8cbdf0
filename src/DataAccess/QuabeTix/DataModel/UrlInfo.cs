using Newtonsoft.Json;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
	/// <summary>
	/// Url信息
	/// </summary>
	public class UrlInfo
	{
		#region 属性定义
		/// <summary>
		/// Url链接
		/// </summary>
		[JsonProperty("uri")]
		public string Url { get; set; }
		#endregion
	}
}
