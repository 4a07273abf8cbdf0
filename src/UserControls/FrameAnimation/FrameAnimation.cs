/*
 * XML shape of a frame animation file: a FrameAnimation root holds a FrameList of Frame elements,
 * each with an image URI and a StretchMode number that the frame animation control casts straight
 * to WPF's Stretch enum.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VideoClient.UserControls.FrameAnimation
{
    [XmlRoot("FrameAnimation")]
    public class FrameAnimationCfg
    {
        [XmlArray("FrameList"), XmlArrayItem("Frame")]
        public List<FrameInfo> FrameList { get; set; }
    }

    public class FrameInfo
    {
        [XmlAttribute("ImageUri")]
        public string ImageUri { get; set; }

        /// <summary>
        /// 0:None
        /// 1:Fill
        /// 2:Uniform
        /// 3:UniformToFill
        /// </summary>
        [XmlAttribute("StretchMode")]
        public int StretchMode { get; set; }
    }
}
