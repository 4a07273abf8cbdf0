/*
 * Describes what a viewport tile shows. Each subclass fixes its Type, which
 * ViewportUserControl.Open passes to the filler factory, and Name becomes the title text. Video
 * sources also carry a DeviceID.
 */
using VideoClient.ViewModels;

namespace VideoClient.UserControls.Viewport
{
    public abstract class ViewportDataSource
    {
        public abstract DataSourceTypeEnum Type { get; }

        public string Name { get; set; }
    }

    //视频数据源
    //视频绑定视窗数据
    public class VideoDataSource : ViewportDataSource
    {
        public override DataSourceTypeEnum Type
        {
            get { return DataSourceTypeEnum.Video; }
        }

        public string DeviceID { get; set; }


    }

    //按钮
    public class ButtonDataSource : ViewportDataSource
    {
        public override DataSourceTypeEnum Type
        {
            get { return DataSourceTypeEnum.Button; }
        }
    }
}
