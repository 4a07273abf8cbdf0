using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoClient.UserControls.Viewport;
using VideoClient.ViewModels;

namespace VideoClient.UserControls
{
    /// <summary>
    /// PasswordVerificationUserControl.xaml 的交互逻辑：输入加密设备的PIN码
    /// </summary>
    public partial class PasswordVerificationUserControl : UserControl
    {
        public event Action<ViewportUserControl, IPCameraViewModel> PasswordOK;
        public event Action<ViewportUserControl, IPCameraViewModel> PasswordClose;
        public event Action<object> MouseLeftClick;

        /// <summary>
        /// 请求PIN码的播放窗口
        /// </summary>
        private ViewportUserControl viewport;
        /// <summary>
        /// 要打开的摄像头
        /// </summary>
        private IPCameraViewModel ipCamera;

        public PasswordVerificationUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置窗口和摄像头，清空上次输入的PIN码
        /// </summary>
        public void Init(ViewportUserControl viewport, IPCameraViewModel ipCamera)
        {
            this.viewport = viewport;
            this.ipCamera = ipCamera;
            PasswordBoxPinCode.Clear();
        }

        /// <summary>
        /// 确定：PIN码存入窗口的PinCode，由打开视频时取连接密码使用
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            viewport.PinCode = PasswordBoxPinCode.Password;
            if (PasswordOK != null)
            {
                PasswordOK(viewport, ipCamera);
            }
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            if (PasswordClose != null)
            {
                PasswordClose(viewport, ipCamera);
            }
        }

        /// <summary>
        /// Raised for any mouse button; the button is not checked.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (MouseLeftClick != null)
            {
                MouseLeftClick(this);
            }
        }
    }
}
