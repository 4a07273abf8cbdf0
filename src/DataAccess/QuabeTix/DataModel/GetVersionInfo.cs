/*
 * Holds a version string and a URL, bound by Newtonsoft.Json to the JSON fields "version" and
 * "url".
 */
using Newtonsoft.Json;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
    public class GetVersionInfo
    {
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }
    }
}
