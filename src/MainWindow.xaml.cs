/*
 * Takes the main window from the welcome page through login and client initialization to the live
 * preview. The constructor reads the embedded app and menu configs and subscribes to the login
 * button, the menu list and AppContext.Context.InitComplete. A successful login passes its token
 * to AppContext.Context.Initialize. InitComplete then builds the two WinForms-hosted controls and
 * shows the preview. Closing saves settings and closes videos, and releases the context only when
 * initialization succeeded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using JalmeBex.Utility.Misc;
using log4net;
using VideoClient.Configs;
using VideoClient.UserControls;
using VideoClient.Utils;

namespace VideoClient
{
    /// <summary>
    /// 主窗口: 欢迎页 -> 登录 -> 初始化AppContext -> 实时预览
    /// </summary>
    public partial class MainWindow : Window
    {
        private static ILog logger = LogManager.GetLogger("MainWindow");

        /// <summary>
        /// Stays null if the embedded AppConfig resource cannot be read, and is then passed to
        /// Initialize as null.
        /// </summary>
        private AppConfig appConfig;

        /// <summary>
        /// AppContext.Initialize成功后才可以Release
        /// </summary>
        private bool initialized;

        /// <summary>
        /// 实时预览, 设备列表加载完成后创建
        /// </summary>
        private RealTimeVideoPlayUserControl realTimeVideoPlayUserControl;

        public MainWindow()
        {
            InitializeComponent();
            InitializeWindow();
        }

        private void InitializeWindow()
        {
            string xml;
            // When the resource is missing, the title is left as declared in the XAML.
            if (ClientUtils.TryReadEmbeddedResource(AppConstants.EMBEDDED_RESOURCE_NAME_APP_CONFIG, out xml))
            {
                appConfig = XmlHelper.Parse<AppConfig>(xml);
                Title = appConfig.MainFormTitle;
            }
            if (ClientUtils.TryReadEmbeddedResource(AppConstants.EMBEDDED_RESOURCE_NAME_MAINMENU_CONFIG, out xml))
            {
                MainMenuUserControl.InitMenus(XmlHelper.Parse<MainMenuConfig>(xml));
            }

            WelcomeUserControl.ButtonLogin.Click += ButtonLogin_Click;
            MainMenuUserControl.ListBoxMenuList.SelectionChanged += ListBoxMenuList_SelectionChanged;
            // Subscribed at construction, so the handler is already in place before any login can
            // start initialization.
            AppContext.Context.InitComplete += AppContext_InitComplete;
        }

        private void ButtonLogin_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow loginWindow = new LoginWindow { Owner = this };
            loginWindow.LoginSuccessEvent += LoginWindow_LoginSuccessEvent;
            // ShowDialog blocks until the login window closes, which the success handler does
            // through the dispatcher.
            loginWindow.ShowDialog();
        }

        /// <summary>
        /// 在WebBrowser的事件中触发, 所以等它返回后再关闭登录窗口
        /// </summary>
        private void LoginWindow_LoginSuccessEvent(object sender, string token)
        {
            // BeginInvoke queues the work, so the close runs only after the WebBrowser event
            // handler has returned.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ((Window)sender).Close();
                logger.Info(AppConstants.LOGUIACTIONLOG + "登录成功");
                // Any nonzero return from Initialize counts as failure and leaves the login button
                // enabled.
                initialized = AppContext.Context.Initialize(token, appConfig) == 0;
                // 初始化一次即可; 失败时可以重新登录
                WelcomeUserControl.ButtonLogin.IsEnabled = !initialized;
                if (!initialized)
                {
                    MsgBox.Info("初始化客户端失败");
                }
            }));
        }

        /// <summary>
        /// 设备列表获取失败时在工作线程上触发
        /// </summary>
        private void AppContext_InitComplete(object sender)
        {
            // Invoke marshals to the UI thread and blocks the raising thread until the controls
            // are built.
            Dispatcher.Invoke(new Action(() =>
            {
                realTimeVideoPlayUserControl = new RealTimeVideoPlayUserControl();
                WindowsFormsHostRealTimeVideo.Child = realTimeVideoPlayUserControl;
                // 设备管理(设备树和云台), 与实时预览同时创建
                WindowsFormsHostDeviceManager.Child = new RealTimeVideoUserControl();
                // The device tree is loaded only after both hosted controls exist.
                AppContext.Context.LoadIPCameraTreeViewModelAsync();
                WelcomeUserControl.Visibility = Visibility.Collapsed;
                WindowsFormsHostRealTimeVideo.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// 菜单第一项是实时预览, 第二项是设备管理; 登录完成前不切换
        /// </summary>
        private void ListBoxMenuList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Until InitComplete has run, menu changes are ignored and both hosts keep their
            // current visibility.
            if (realTimeVideoPlayUserControl == null)
            {
                return;
            }
            // Any index other than 1 shows the preview. For example, -1 (no selection) or 0 shows
            // the preview, and 1 shows the device manager.
            bool deviceManager = MainMenuUserControl.ListBoxMenuList.SelectedIndex == 1;
            WindowsFormsHostRealTimeVideo.Visibility = deviceManager ? Visibility.Collapsed : Visibility.Visible;
            WindowsFormsHostDeviceManager.Visibility = deviceManager ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (realTimeVideoPlayUserControl != null)
            {
                realTimeVideoPlayUserControl.SaveSettingInfo();
                realTimeVideoPlayUserControl.CloseAllVideo();
            }
            // A failed or never-attempted login leaves this false, so Release is skipped.
            if (initialized)
            {
                AppContext.Context.Release();
            }
        }
    }
}
