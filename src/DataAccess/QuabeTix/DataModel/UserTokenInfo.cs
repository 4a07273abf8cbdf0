/*
 * Holds a single token that Json.NET maps from the JSON field "token".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
    public class UserTokenInfo
    {
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }
    }
}
