/*
 * Maps a JSON reply's "result" field onto Result as a string.
 */
using Newtonsoft.Json;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
	/// <summary>
	/// 唤醒返回结果
	/// </summary>
	public class AwakenResult
	{
		[JsonProperty("result")]
		public string Result { get; set; }
	}
}
