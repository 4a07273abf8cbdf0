/*
 * Describes the client settings in an XML form for XmlSerializer: the window title, video, audio
 * and receive buffer sizes, and the receive, connect and keep-alive timings in milliseconds,
 * together with a video scale factor.
 */
using System.Xml.Serialization;

namespace VideoClient.Configs
{
    /// <summary>
    /// The root element must be named AppConfig, and every setting is an XML attribute on that
    /// single element rather than a child element.
    /// </summary>
    [XmlRoot("AppConfig")]
    public class AppConfig
    {
        /// <summary>
        /// 主窗体标题
        /// </summary>
        [XmlAttribute("MainFormTitle")]
        public string MainFormTitle { get; set; }

        /// <summary>
        /// 视频缓冲区缓存大小
        /// </summary>
        [XmlAttribute("VideoBufferSize")]
        public int VideoBufferSize { get; set; }

        /// <summary>
        /// 音频缓冲区缓存大小
        /// </summary>
        [XmlAttribute("AudioBufferSize")]
        public int AudioBufferSize { get; set; }

        /// <summary>
        /// 数据接收缓冲区大小
        /// </summary>
        [XmlAttribute("ReceiveBufferSize")]
        public int ReceiveBufferSize { get; set; }

        /// <summary>
        /// 数据接收超时时间（毫秒）
        /// </summary>
        [XmlAttribute("ReceiveTimeout")]
        public int ReceiveTimeout { get; set; }
        
        /// <summary>
        /// 客户端连接超时时间（毫秒）
        /// </summary>
        [XmlAttribute("ConnectTimeout")]
        public int ConnectTimeout { get; set; }

        /// <summary>
        /// KeepAlive通知服务器的时间间隔（毫秒）
        /// </summary>
        [XmlAttribute("KeepAliveInterval")]
        public int KeepAliveInterval { get; set; }

        /// <summary>
        /// 视频缩放比率
        /// </summary>
        [XmlAttribute("VideoScale")]
        public int VideoScale { get; set; }
    }
}
