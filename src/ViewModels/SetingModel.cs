using System.Collections.Generic;

namespace VideoClient.ViewModels
{
    public class SetingModel
    {
        public SetingModel()
        {
            // Starts with an empty list so callers can add viewports without a null check.
            // Assigning the property can still replace the list, including with null.
            ViewportListInfo = new List<ViewportInfo>();
        }
        /// <summary>
        /// 0-单视口 1-四宫格 2-六宫格 3-十二宫格 
        /// 4-十六宫格 自定义模式 6-画中画
        /// </summary>
        public int LayoutMode { get; set; }
        /// <summary>
        /// 视口信息
        /// </summary>
        public List<ViewportInfo> ViewportListInfo { get; set; }
    }

    public class ViewportInfo
    {
        /// <summary>
        /// 视口名称
        /// </summary>
        public string ViewportName { get; set; }
        /// <summary>
        /// 视口是否可见
        /// </summary>
        public bool IsVisible { get; set; }
        /// <summary>
        /// 视口是否被选中
        /// </summary>
        public bool IsSelected { get; set; }
        /// <summary>
        /// 视口中当前播放视频的DeviceID
        /// </summary>
        public string DeviceID { get; set; }
    }
}
