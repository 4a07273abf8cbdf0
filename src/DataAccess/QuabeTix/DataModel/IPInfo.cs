using Newtonsoft.Json;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
    /// <summary>
    /// IP信息
    /// </summary>
    public class IPInfo
    {
        /// <summary>
        /// 当前IP
        /// </summary>
        [JsonProperty(PropertyName = "ip")]
        public string IP { get; set; }
    }
}
