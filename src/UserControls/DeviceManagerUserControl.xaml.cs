using System.Windows.Controls;

namespace VideoClient.UserControls
{
    /// <summary>
    /// DeviceManagerUserControl.xaml 的交互逻辑：设备列表在上，云台控制在下
    /// </summary>
    public partial class DeviceManagerUserControl : UserControl
    {
        public DeviceManagerUserControl()
        {
            InitializeComponent();
        }
    }
}
