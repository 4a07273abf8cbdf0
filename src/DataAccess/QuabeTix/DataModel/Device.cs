/*
 * JSON models for a device listing, mapped through Newtonsoft attributes: DeviceList maps the
 * "devices" array, and each Device maps the did, name, p2p_id, model and isSetPincode fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace VideoClient.DataAccess.QuabeTix.DataModel
{
    public class DeviceList
    {
        [JsonProperty(PropertyName = "devices")]
        public List<Device> Devices { get; set; }
    }

    public class Device
    {
        [JsonProperty(PropertyName = "did")]
        public string ID { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "p2p_id")]
        public string P2PID { get; set; }

        [JsonProperty(PropertyName = "model")]
        public string Model { get; set; }

        /// <summary>
        /// Holds the raw integer from isSetPincode rather than a bool, so callers compare its value
        /// themselves.
        /// </summary>
        [JsonProperty(PropertyName = "isSetPincode")]
        public int IsSetPincode { get; set; }

    }
}
