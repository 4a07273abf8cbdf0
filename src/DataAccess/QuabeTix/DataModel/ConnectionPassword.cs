/*
 * Maps the JSON reply to a connection-password request: the top-level result field deserializes
 * into ConnectionPassword, which holds the encrypted password, the P2P ID and the request status.
 */
using Newtonsoft.Json;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
    public class ConnectionPassword
    {
        /// <summary>
        /// P2P通讯时使用的密码，DES3加密
        /// </summary>
        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        /// <summary>
        /// P2PID，在P2P通讯中本机的ID，DES3加密
        /// </summary>
        [JsonProperty(PropertyName = "p2p_id")]
        public string P2PID { get; set; }
        /// <summary>
        /// 申请连接密码的状态
        /// </summary>
        [JsonProperty(PropertyName = "ret")]
        public PasswordRequestStatus Ret { get; set; }

    }

    /// <summary>
    /// This is the outer JSON object, and its payload sits under the result key.
    /// </summary>
    public class PasswordInfo
    {
        [JsonProperty(PropertyName = "result")]
        public ConnectionPassword Result { get; set; }
    }
}
