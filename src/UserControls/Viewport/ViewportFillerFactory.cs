/*
 * Picks the viewport filler for a data source type: Video gives a new VideoFiller, Button gives a
 * new ButtonFiller, and any other value throws NotImplementedException.
 */
using System;

namespace VideoClient.UserControls.Viewport
{
    public class ViewportFillerFactory
    {
        public static IViewportFiller Create(DataSourceTypeEnum ds)
        {
            switch (ds)
            {
                case DataSourceTypeEnum.Video:
                    return new VideoFiller();

                case DataSourceTypeEnum.Button:
                    return new ButtonFiller();

                default:
                    throw new NotImplementedException();
            }
        }
    }
}
