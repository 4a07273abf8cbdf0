/*
 * A generic JSON envelope: status, code and message are read as strings, and the payload under
 * "result" is bound to whatever type T the caller supplies.
 */
using Newtonsoft.Json;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
    /// <summary>
    /// 系统服务返回的响应消息
    /// </summary>
    public class TalvaVoResponse<T>
    {
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "result")]
        public T Result { get; set; }
    }
}
