using System;
using VideoClient.ViewModels;

namespace VideoClient.UserControls.Viewport
{
    /// <summary>
    /// 播放窗口的填充控件。实现类须是WinForms Control，ViewportUserControl把它停靠到窗口中。
    /// </summary>
    public interface IViewportFiller
    {
        event Action<object> MouseLeftClick;
        event Action<object> MouseLeftDoubleClick;
        event Action<object> MouseMove;
        event Action<object> ButtonCloseClick;
        /// <summary>
        /// 内容加载完成，播放窗口随之结束加载动画
        /// </summary>
        event Action<object> Loaded;
        /// <summary>
        /// 摄像头被拖入填充控件
        /// </summary>
        event Action<IPCameraViewModel> DropAction;

        int Open(ViewportDataSource dataSource);

        int Close();

        int Destroy();

        void SetVisibility(bool value);
    }
}
