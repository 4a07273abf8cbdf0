/*
 * Maps one JSON entry's "sysstatus" field onto Status as a string.
 */
using Newtonsoft.Json;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
	public class StatusInfo
	{
		/// <summary>
		/// 唤醒状态
		/// </summary>
		[JsonProperty("sysstatus")]
		public string Status { get; set; }
	}
}
