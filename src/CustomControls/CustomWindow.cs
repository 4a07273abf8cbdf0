/*
 * Window base class; its constructor sets the startup position, which WPF reads only when a window
 * first shows.
 */
using System.Windows;

namespace VideoClient.CustomControls
{
    /// <summary>
    /// 客户端窗口的基类, 窗口在屏幕中央打开
    /// </summary>
    public class CustomWindow : Window
    {
        public CustomWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
