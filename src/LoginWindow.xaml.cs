/*
 * Runs sign-in through a vendor web page shown in a WinForms WebBrowser inside a WindowsFormsHost,
 * and hands the resulting token to subscribers of LoginSuccessEvent. Login pages are restyled on
 * load, and the host stays hidden from the start of each navigation until its document completes.
 * When the callback page loads, a script global is read as the token. Construction also checks the
 * update endpoint synchronously and, if a newer version exists, runs the update window in place of
 * login.
 */
using System;
using System.ComponentModel;
using System.Windows;
using VideoClient.CustomControls;
using VideoClient.DataAccess.QuabeTix.DataModel;
using VideoClient.Utils;
using VideoClient.Windows;
using Forms = System.Windows.Forms;

namespace VideoClient
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : CustomWindow
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger("LoginForm");

        /// <summary>
        /// 登录请求链接
        /// </summary>
        private const string LoginPageUrl = @"https://api.video-vendor.example/service/desktop/miauth";

        /// <summary>
        /// 登录重定向链接
        /// </summary>
        private const string LoginCallbackUrl = @"https://api.video-vendor.example/service/desktop/miauthcallback?code=";

        /// <summary>
        /// 版本更新链接
        /// </summary>
        private const string UpdateUrl = @"https://api.video-vendor.example/service/desktop/update";

        /// <summary>
        /// Raised with this window and the token, only after the callback page yields a non-empty
        /// value.
        /// </summary>
        public event Action<object, string> LoginSuccessEvent;

        /// <summary>
        /// 构造函数
        /// </summary>
        public LoginWindow()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it uses webBrowser1 and WindowFormsHost
            // created from the XAML.
            InitializeWindow();
        }

        #region 界面构建

        /// <summary>
        /// 初始化窗口
        /// </summary>
        private void InitializeWindow()
        {
            try
            {
                WindowFormsHost.Visibility = Visibility.Hidden;
                // Handlers are attached after Navigate is called, so this relies on navigation
                // events arriving later through the message loop.
                webBrowser1.Navigate(LoginPageUrl);
                webBrowser1.AllowNavigation = true;
                webBrowser1.Navigating += WebBrowser1_Navigating;
                webBrowser1.DocumentCompleted += WebBrowser1_DocumentCompleted;
                // Runs inside the constructor, so building the window waits for the update
                // request; failures are logged by GetVideoClient itself.
                GetVideoClient();
            }
            catch (Exception ex)
            {
                logger.Error("初始化LoginForm异常, 异常信息为：{0}", ex);
            }
        }

        /// <summary>
        /// 通知登录成功
        /// </summary>
        private void NotifyLoginSuccessEvent(string token)
        {
            // With no subscribers the token is simply dropped.
            if (LoginSuccessEvent != null)
            {
                LoginSuccessEvent(this, token);
            }
        }

        /// <summary>
        /// 获取最新版本
        /// </summary>
        private void GetVideoClient()
        {
            try
            {
                string version = "";
                Version currentVersion = ClientUtils.GetClientVersion();
                TalvaVoResponse<GetVersionInfo> response = new TalvaVoResponse<GetVersionInfo>();
                if (HttpHelper.TryRequest(UpdateUrl, out response))
                {
                    version = response.Result.Version;
                }
                else
                {
                    // A failed request skips the version check, and login continues as normal.
                    return;
                }

                // Version compares numerically per component, so current 1.2.0 against latest
                // 1.10.0 gives 1.2 < 1.10 and starts an update; a malformed or empty version
                // throws and is logged below.
                Version latestVersion = Version.Parse(version);
                if (currentVersion < latestVersion)
                {
                    StartUpdate(response.Result.Url, version);
                }
            }
            catch (Exception ex)
            {
                logger.Error("更新程序失败，异常信息为:{0}", ex);
            }
        }

        /// <summary>
        /// 开始更新
        /// </summary>
        private void StartUpdate(string service, string version)
        {
            // Invoke runs the block synchronously on the UI thread, so the caller waits until the
            // update finishes or the window reappears.
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The login window is hidden for the whole update and shown again on either
                // failure path.
                Hide();
                ClientUpdateWindow clientUpdateWindow = new ClientUpdateWindow(service, version);
                if (clientUpdateWindow.StartDownload())
                {
                    if (clientUpdateWindow.StartUpdate())
                    {
                        // A successful update ends the whole application, not just this window.
                        App.Current.Shutdown();
                    }
                    else
                    {
                        clientUpdateWindow.Clear();
                        Show();
                    }
                }
                else
                {
                    clientUpdateWindow.Clear();
                    Show();
                }
            }));
        }
        #endregion

        #region WebBrowser事件
        /// <summary>
        /// 当正在加载页面时
        /// </summary>
        private void WebBrowser1_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            // Each new navigation hides the host so intermediate pages are not visible.
            WindowFormsHost.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 当页面加载完成后
        /// </summary>
        private void WebBrowser1_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            //如果是重定向回来的页面

            if (e.Url.ToString().Contains(LoginCallbackUrl))
            {
                //获取Token
                object[] parameter = new object[] { "melvarixToken" };
                // Evaluates the global name in the callback page; a null or empty result counts as
                // failure.
                var token = webBrowser1.Document.InvokeScript("eval", parameter);

                //如果获取Token成功
                if (token != null && !string.IsNullOrEmpty(token.ToString()))
                {
                    //删除事件
                    webBrowser1.DocumentCompleted -= WebBrowser1_DocumentCompleted;
                    // Detaching both handlers stops later navigations from hiding the host or
                    // raising the event again, so success is reported once.
                    webBrowser1.Navigating -= WebBrowser1_Navigating;

                    //通知登录成功事件
                    NotifyLoginSuccessEvent(token.ToString());
                }
                else
                {
                    logger.WarnFormat("获取Token失败, Url = {0}", e.Url);
                    // Handlers remain attached after a failure, so a later callback page can still
                    // succeed.
                    MsgBox.Info("登录失败");
                }
            }
            else
            {
                // If any element in the chain is missing, an exception ends styling early and is
                // ignored, leaving the page partly restyled.
                try
                {
                    // 样式调整
                    webBrowser1.Document.Body.FirstChild.FirstChild.Style = "margin-top:-100px;";//向上偏移一百px

                    //样式调整： 加边框 
                    Forms.HtmlElement container = webBrowser1.Document.GetElementById("login-main");
                    if (container != null)
                    {
                        // A border is added only when the inline style does not mention DISPLAY.
                        if (container.Style == null || !container.Style.Contains("DISPLAY"))
                        {
                            container.Style = "border:solid 1px #dddddd;";
                        }
                    }

                    //样 式调整：去除二维码边框装饰
                    var iframe = webBrowser1.Document.GetElementById("custom_display_64");
                    if (iframe != null)
                    {
                        iframe.Style = "visibility:hidden;";
                    }

                    //样式调整： 放大二维码尺寸
                    webBrowser1.Document.Window.Frames["qriframe"].Document.GetElementById("loginIframe").Style = "height:270px;width:270px;";
                }
                catch (Exception)
                {

                }
            }
            // Reached for every completed document, including callback pages and pages whose
            // restyling failed.
            WindowFormsHost.Visibility = Visibility.Visible;
        }
        #endregion

        private void CustomWindow_Closing(object sender, CancelEventArgs e)
        {
            // Stops the animation control as the window closes.
            FrameAimationUserControl.Stop();
        }
    }
}
