using System;

namespace VideoClient.ViewModels
{
    /// <summary>
    /// 设备ID与时间的对应项，用于记录打开和播放视频的开始时间
    /// </summary>
    public class VideoInfo
    {
        public VideoInfo(string key, DateTime value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// 设备ID
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime Value { get; set; }
    }
}
