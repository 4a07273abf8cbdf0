/*
 * Sets up log4net logging and global exception hooks when the WPF application is constructed, then
 * picks the start window from the command-line arguments. Logging is configured first so both
 * exception handlers, which write through the shared static logger, have a configured log.
 * Exceptions on the UI thread are logged and marked handled, while exceptions from other threads
 * are only logged.
 */
using log4net;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace VideoClient
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private static ILog logger = LogManager.GetLogger("ViewportUserControl");
        /// <summary>
        /// File name resolved against the application's base directory; when that file exists it
        /// takes precedence over the embedded configuration.
        /// </summary>
        private static string ExternalLog4netConfig = "log4net.cfg";
        public App()
        {
            InitializeLog();
            Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException); //界面线程异常
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException); //工作者县城这个异常

        }
        /// <summary>
        /// 参数test打开相机SDK测试窗口, 不经过登录
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Only the first argument is checked and must be exactly "test"; any other arguments
            // keep the StartupUri declared in markup.
            if (e.Args.Length > 0 && e.Args[0] == "test")
            {
                StartupUri = new Uri("TestWindow.xaml", UriKind.Relative);
            }
            base.OnStartup(e);
        }

        void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            logger.ErrorFormat("app界面退出，异常信息为：{0}", e.Exception.Message);

            TutkFini();

            // Marking the exception handled keeps the dispatcher running instead of letting it
            // terminate the application.
            e.Handled = true;
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            logger.ErrorFormat("app退出，异常信息为：{0}", e.ExceptionObject);

            TutkFini();
        }

        private void TutkFini()
        {

        }

        private void InitializeLog()
        {

            try
            {
                //log4net配置文件本地化
                FileInfo fi = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExternalLog4netConfig));
                // ConfigureAndWatch also reloads the file whenever it changes, and the return
                // skips the embedded fallback. A missing file or any error falls through to the
                // embedded resource, and errors there are swallowed, leaving logging unconfigured.
                if (fi.Exists)
                {
                    log4net.Config.XmlConfigurator.ConfigureAndWatch(fi);
                    return;
                }
            }
            catch { }
            try
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(AppConstants.EMBEDDED_RESOURCE_LOG4NET))
                {
                    log4net.Config.XmlConfigurator.Configure(stream);
                }
            }
            catch
            {
            }
        }
    }
}
