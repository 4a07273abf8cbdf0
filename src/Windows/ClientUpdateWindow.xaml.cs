/*
 * Downloads a new version's installer into the temp folder while this window shows progress, then
 * starts it and afterwards deletes it. StartDownload blocks its caller until the download ends and
 * sets filePath. StartUpdate and Clear both rely on filePath, so StartDownload has to run first.
 * Each step reports failure through its return value or the log and does not throw.
 */
using log4net;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Threading;

namespace VideoClient.Windows
{
    /// <summary>
    /// ClientUpdateWindow.xaml 的交互逻辑
    /// 下载新版本安装程序到临时文件并启动它
    /// </summary>
    public partial class ClientUpdateWindow : Window
    {
        private static ILog logger = LogManager.GetLogger("ClientUpdateWindow");

        /// <summary>
        /// 安装程序的下载地址
        /// </summary>
        private string service;

        /// <summary>
        /// 新版本号
        /// </summary>
        private string version;

        /// <summary>
        /// 下载到的临时文件, 下载前为null
        /// </summary>
        private string filePath;

        /// <summary>
        /// Only fills in the message; nothing is shown or downloaded until StartDownload is called.
        /// </summary>
        public ClientUpdateWindow(string service, string version)
        {
            InitializeComponent();
            this.service = service;
            this.version = version;
            TextBlockMsg.Text = string.Format("正在下载新版本{0}，请稍候...", version);
        }

        /// <summary>
        /// 显示窗口并下载安装程序, 下载完成前不返回
        /// </summary>
        /// <returns>下载成功返回true</returns>
        public bool StartDownload()
        {
            try
            {
                // A malformed or relative address throws here, before the window is shown, and the
                // catch below turns that into false.
                Uri uri = new Uri(service);
                // The installer keeps the file name of the URL, so the shell can start an .exe or
                // an .msi; a URL without one gets this picked name.
                string fileName = Path.GetFileName(uri.LocalPath);
                // For example, a URL path ending in /dl/Setup.msi keeps Setup.msi, while a path
                // ending in /download has no extension, so version 2.1 gives
                // VideoClientSetup_2.1.exe.
                if (string.IsNullOrEmpty(Path.GetExtension(fileName)))
                {
                    fileName = "VideoClientSetup_" + version + ".exe";
                }
                filePath = Path.Combine(Path.GetTempPath(), fileName);
                logger.InfoFormat("下载安装程序-开始, Url = {0}, 文件 = {1}", service, filePath);

                // Show rather than ShowDialog, so this method keeps control and can run the
                // dispatcher frame itself.
                Show();
                // Written by the completed handler and read only after the frame ends; null means
                // the download succeeded.
                Exception error = null;
                using (WebClient client = new WebClient())
                {
                    // The download runs asynchronously while a nested frame keeps the window
                    // drawing; the completed event ends the frame.
                    DispatcherFrame frame = new DispatcherFrame();
                    // WebClient raises its async events through the calling thread's
                    // synchronization context, which here is the UI dispatcher, so the progress
                    // bar can be set directly.
                    client.DownloadProgressChanged += (s, e) => ProgressBarDownload.Value = e.ProgressPercentage;
                    client.DownloadFileCompleted += (s, e) =>
                    {
                        error = e.Error;
                        frame.Continue = false;
                    };
                    client.DownloadFileAsync(uri, filePath);
                    // Blocks here but keeps pumping dispatcher messages, so the window redraws and
                    // both handlers run. The using disposes the client only after the download has
                    // completed.
                    Dispatcher.PushFrame(frame);
                }

                // A failed download still returns normally with false, and the window stays open
                // until Clear.
                if (error != null)
                {
                    logger.ErrorFormat("下载安装程序失败, Url = {0}, 异常信息为:{1}", service, error);
                    return false;
                }
                logger.InfoFormat("下载安装程序-结束, 文件 = {0}", filePath);
                return true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("下载安装程序异常, Url = {0}, 异常信息为:{1}", service, ex);
                return false;
            }
        }

        /// <summary>
        /// 启动下载好的安装程序
        /// </summary>
        /// <returns>启动成功返回true</returns>
        public bool StartUpdate()
        {
            try
            {
                // Process.Start returns once the installer is launched and does not wait for it to
                // finish.
                Process.Start(filePath);
                logger.InfoFormat("启动安装程序成功, 文件 = {0}", filePath);
                return true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("启动安装程序失败, 文件 = {0}, 异常信息为:{1}", filePath, ex);
                return false;
            }
        }

        /// <summary>
        /// 关闭窗口并删除下载的文件
        /// </summary>
        public void Clear()
        {
            // The window is closed before the delete is tried, so it goes away even if the file
            // cannot be removed. For example, a file still in use makes File.Delete throw, and
            // that only logs a warning.
            Close();
            try
            {
                // filePath is still null if StartDownload failed before building the path or was
                // never called.
                if (filePath != null && File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                logger.WarnFormat("删除安装程序失败, 文件 = {0}, 异常信息为:{1}", filePath, ex);
            }
        }
    }
}
