/*
 * Maps a JSON reply's "ok" field onto ok as a string.
 */
using Newtonsoft.Json;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
	/// <summary>
	/// 唤醒结果
	/// </summary>
	public class Awaken
	{
		[JsonProperty("ok")]
		public string ok { get; set; }
	}
}
