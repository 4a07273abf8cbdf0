/*
 * A WPF test window that drives the shared application context (`AppContext.Context`) from
 * buttons. Its static constructor first loads the embedded XML configuration into that context.
 * Each handler then reads the device selected in the device list, the pane selected in the
 * viewport layout, or both, and calls the context or its camera manager. Results come back as
 * integer codes, where 0 means success, and are written to the message log through `ShowMessage`.
 * Loading the device list runs on a worker task and hands the tree updates back to the UI thread.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using log4net;
using VideoClient.Configs;
using VideoClient.IPCameraManager;
using VideoClient.IPCameraManager.AVFrameHandler;
using VideoClient.IPCameraManager.CommandParameters;
using VideoClient.IPCameraManager.Enumeration;
using VideoClient.IPCameraManager.IPCameraChannel;
using VideoClient.ViewModels;
using VideoClient.UserControls;
using VideoClient.UserControls.Viewport;
using VideoClient.Utils;

namespace VideoClient
{
    /// <summary>
    /// TestWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TestWindow : Window
    {
        private static readonly ILog logger = LogManager.GetLogger("TestWindow");

        /// <summary>
        /// Runs once, before the first window is created. The context is initialized from the
        /// embedded configuration only when that resource can be read; otherwise nothing is
        /// initialized here.
        /// </summary>
        static TestWindow()
        {
            string appConfigXml;
            if (ClientUtils.TryReadEmbeddedResource(AppConstants.EMBEDDED_RESOURCE_NAME_APP_CONFIG, out appConfigXml))
            {
                // The embedded text is deserialized into `AppConfig` and passed to `Initialize`
                // with null as the first argument.
                AppConfig appConfig = JalmeBex.Utility.Misc.XmlHelper.Parse<AppConfig>(appConfigXml);
                AppContext.Context.Initialize(null, appConfig);
            }
        }

        public TestWindow()
        {
            InitializeComponent();
            // The layout raises this event when a pane's close button is pressed, so every pane
            // closes through the same cleanup handler.
            ViewportLayoutUserControl.ViewportButtonCloseClick += ViewportLayoutUserControl_ViewportButtonCloseClick;
            // Starts the layout in nine-pane mode.
            ViewportLayoutUserControl.SetLayoutMode(LayoutModeEnum.Nine);
        }

        /// <summary>
        /// Stops video and then audio for the pane's device only when the pane holds a video source
        /// and that device is still in the tree; otherwise it logs a warning. The pane itself is
        /// closed in every case, including non-video sources such as the button source.
        /// </summary>
        void ViewportLayoutUserControl_ViewportButtonCloseClick(ViewportUserControl viewport)
        {
            if (viewport.DataSource.Type == DataSourceTypeEnum.Video)
            {
                var source = viewport.DataSource as VideoDataSource;

                IPCameraViewModel ipCameraViewModel;
                if (AppContext.Context.IPCameraTreeViewModel.TryGetDeviceViewModel(source.DeviceID, out ipCameraViewModel))
                {
                    AppContext.Context.CloseVideo(ipCameraViewModel);
                    AppContext.Context.CloseAudio(ipCameraViewModel);
                }
                else
                {
                    logger.WarnFormat("关闭视频失败, 不存在设备, DeviceID = {0}", source.DeviceID);
                }
            }
            viewport.Close();
        }

        

        /// <summary>
        /// Passes through to the shared context, so this window shows and edits the same tree that
        /// `AppContext` uses when looking up devices.
        /// </summary>
        public TreeViewModel IPCameraTreeViewModel
        {
            get { return AppContext.Context.IPCameraTreeViewModel; }
        }

        #region Button Event Handlers

        private void ButtonGetDeviceList_Click(object sender, RoutedEventArgs e)
        {
            ShowMessage("正在搜索设备列表");

            // Resets the tree to a single placeholder root, which stays visible while the query
            // runs.
            IPCameraTreeViewModel.Roots.Clear();
            IPCameraTreeViewModel.Roots.Add(TreeViewModel.VirtualRoot);

            Task.Factory.StartNew(() =>
            {
                // Runs on a thread-pool thread, so the device query does not block the UI.
                var deviceList = AppContext.Context.DataAccessor.GetAllDevicesEx();
                
                // `Invoke` is synchronous, so the worker waits until the placeholder is swapped
                // for the real devices before binding the list below.
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    IPCameraTreeViewModel.Roots.Remove(TreeViewModel.VirtualRoot);
                    foreach (var device in deviceList)
                    {
                        IPCameraTreeViewModel.AddChild(device);
                    }
                }));

                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    // The tree is bound to the control only after it is filled, so the success
                    // message appears after the list is complete.
                    DeviceListUserControl.TreeViewIPCameraList.ItemsSource = IPCameraTreeViewModel.Roots;
                    ShowMessage("搜索设备列表成功");
                }));
            }).ContinueWith(t =>
            {
                // A failed query removes the placeholder and is shown instead of staying unobserved.
                IPCameraTreeViewModel.Roots.Remove(TreeViewModel.VirtualRoot);
                // `InnerException` is the first exception wrapped in the task's
                // `AggregateException`. Its message is passed as an argument rather than as the
                // format string, so any braces in it are printed as they are.
                ShowMessage("搜索设备列表失败: {0}", t.Exception.InnerException.Message);
            }, System.Threading.CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ButtonOpenVideo_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            // With no device selected, the handler returns without a message.
            if (!DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                return;
            }

            ViewportUserControl viewport = ViewportLayoutUserControl.GetSelectedViewport();
            if (viewport == null)
            {
                ShowMessage("请先选择一个窗格");
                return;
            }

            // 如果Viewport已经Open, 就先关闭, 连同原设备的视频和音频(本窗口打开的窗格停在Opening).
            if (viewport.Status != ViewportStatusEnum.Closed)
            {
                // Runs the shared cleanup before `Open`, so the pane is closed again before it
                // receives the new source.
                ViewportLayoutUserControl_ViewportButtonCloseClick(viewport);
            }

            VideoDataSource videoDataSouruce = new VideoDataSource()
            {
                DeviceID = ipCamera.ID
            };
            // A non-zero result from `Open` stops the handler before any stream is requested.
            int code = viewport.Open(videoDataSouruce);    // 打开Viewport
            if (code != 0)
            {
                ShowMessage("打开Viewport失败, code = {0}", code);
                return;
            }

            OpenVideoParameter openVideoParameter = new OpenVideoParameter()
            {
                DeviceID = ipCamera.ID,
                AVFrameHandler = viewport.Filler as IAVFrameHandler
            };
            code = AppContext.Context.OpenVideo(openVideoParameter);
            // If video fails, the pane stays open and audio is not attempted.
            if (code != 0)
            {
                ShowMessage("打开视频失败, 请看控制台的日志");
                return;
            }
            ShowMessage("打开视频成功");

            // 打开音频
            code = AppContext.Context.OpenAudio(ipCamera);
            if (code != 0)
            {
                ShowMessage("打开音频失败, 请看控制台的日志");
            }
        }

        /// <summary>
        /// The four direction handlers differ only in `Direction`, and all use the `Pan` type. When
        /// no device is selected, they do nothing.
        /// </summary>
        private void ButtonTop_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                var param = new PTZControlParameter()
                {
                    DeviceID = ipCamera.ID,
                    Direction = PanDirectionEnum.Up,
                    Type = PTZTypeEnum.Pan
                };
                AppContext.Context.PTZControl(param, ipCamera);
            }
        }

        private void ButtonDown_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                var param = new PTZControlParameter()
                {
                    DeviceID = ipCamera.ID,
                    Direction = PanDirectionEnum.Down,
                    Type = PTZTypeEnum.Pan
                };
                AppContext.Context.PTZControl(param, ipCamera);
            }
        }

        private void ButtonLeft_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                var param = new PTZControlParameter()
                {
                    DeviceID = ipCamera.ID,
                    Direction = PanDirectionEnum.Left,
                    Type = PTZTypeEnum.Pan
                };
                AppContext.Context.PTZControl(param, ipCamera);
            }
        }

        private void ButtonRight_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                var param = new PTZControlParameter()
                {
                    DeviceID = ipCamera.ID,
                    Direction = PanDirectionEnum.Right,
                    Type = PTZTypeEnum.Pan
                };
                AppContext.Context.PTZControl(param, ipCamera);
            }
        }

        private void ButtonSwitchSmooth_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel device;
            if (DeviceListUserControl.TryGetSelectedDevice(out device))
            {
                AppContext.Context.SwitchVideoQuality(device.ID, VideoQualityEnum.Smooth);
            }
        }

        private void ButtonSwitchHD_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel device;
            if (DeviceListUserControl.TryGetSelectedDevice(out device))
            {
                AppContext.Context.SwitchVideoQuality(device.ID, VideoQualityEnum.HD);
            }
        }

        private void ButtonZoom_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                // A zoom request sets no direction and sends the fixed centre point (250, 50).
                var param = new PTZControlParameter()
                {
                    DeviceID = ipCamera.ID,
                    Type = PTZTypeEnum.Zoom,
                    ZoomCenterX = 250,
                    ZoomCenterY = 50
                };
                AppContext.Context.PTZControl(param, ipCamera);
            }
        }

        private void ButtonStartRecord_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                StartRecordParameter param = new StartRecordParameter()
                {
                    DeviceID = ipCamera.ID,
                };
                // The start-record result code is turned into a log line by `GetMessage`.
                ShowMessage(GetMessage(AppContext.Context.IPCameraMgr.StartRecord(param)));
            }
        }

        private void ButtonStopRecord_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                ShowMessage(GetMessage(AppContext.Context.IPCameraMgr.StopRecord(ipCamera.ID)));
            }
        }

        /// <summary>
        /// `msg` is always treated as a composite format string, even when no arguments are passed,
        /// so any literal braces in it must be doubled.
        /// </summary>
        private void ShowMessage(string msg, params object[] param)
        {
            TextBoxMessage.AppendText(string.Format(msg, param) + System.Environment.NewLine);
            // Scrolls the log to its end so that the newest line stays visible.
            ScrollViewerMessage.ScrollToEnd();
        }

        #region 双向语音测试
        private void ButtonStartCalling_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (!DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                ShowMessage("请选择一个设备");
                return;
            }

            // The voice-call handlers, unlike the pan buttons, report a missing selection before
            // returning.
            var code = AppContext.Context.StartVoiceCall(ipCamera);
            ShowMessage(GetMessage(code));
        }

        private void ButtonStopCalling_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (!DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                ShowMessage("请选择一个设备");
                return;
            }

            var code = AppContext.Context.StopVoiceCall(ipCamera);
            ShowMessage(GetMessage(code));
        }
        #endregion


        private void ButtonCloseMediaChannel_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (!DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                ShowMessage("请选择一个设备");
                return;
            }

            // Closes the device's channel through the camera manager by device ID.
            var code = AppContext.Context.IPCameraMgr.CloseIPCameraChannel(ipCamera.ID);
            ShowMessage(GetMessage(code));
        }

        /// <summary>
        /// Maps a result code to a log line. Only 0 counts as success. Any other value, such as -3,
        /// gives "操作失败, code = -3".
        /// </summary>
        private string GetMessage(int code)
        {
            switch (code)
            {
                case 0:
                    return "操作成功";
            }

            return "操作失败, code = " + code;
        }

        #endregion

        private void ButtonCloseVideo_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (!DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                return;
            }

            // Closes video and audio for the selected device before searching the panes.
            AppContext.Context.CloseVideo(ipCamera);
            AppContext.Context.CloseAudio(ipCamera);

            // Only the first pane whose video source matches the device ID is closed, because the
            // loop breaks there.
            foreach (ViewportUserControl viewport in ViewportLayoutUserControl.ViewportList)
            {
                // Panes with no source or a non-video source give null here and are skipped.
                var source = viewport.DataSource as VideoDataSource;
                if (source != null && source.DeviceID == ipCamera.ID)
                {
                    viewport.Close();
                    break;
                }
            }
        }

        private void ButtonOpenMediaChannel_Click(object sender, RoutedEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (!DeviceListUserControl.TryGetSelectedDevice(out ipCamera))
            {
                return;
            }

            // Builds a channel configuration for the selected device from fixed buffer-size,
            // timeout and keep-alive values. The UID, account and password are copied from the
            // selected device's view model.
            var code = AppContext.Context.IPCameraMgr.OpenIPCameraChannel(new IPCameraChannelConfigTutk(ipCamera.ID)
            {
                AudioBufferSize = 1024,
                VideoBufferSize = 512000,
                ConnectTimeout = 20000,
                RecvBufferSize = 2048,
                ReceiveTimeout = 3000,
                KeepAliveInterval = 1000,
                cszUID = ipCamera.cszUID,
                Account = ipCamera.Account,
                Password = ipCamera.Password
            });
        }

        private void ButtonOpenViewport_Click(object sender, RoutedEventArgs e)
        {
            var viewport = ViewportLayoutUserControl.GetSelectedViewport();
            if (viewport != null)
            {
                // Opens the selected pane with a `ButtonDataSource`, which involves no device
                // stream.
                viewport.Open(new ButtonDataSource());
            }
        }

        private void ButtonGetSelectedViewportSize_Click(object sender, RoutedEventArgs e)
        {
            var viewport = ViewportLayoutUserControl.GetSelectedViewport();
            if (viewport != null)
            {
                // Logs the selected pane's `Size`. When no pane is selected, nothing is written.
                ShowMessage("当前选中的Viewport宽度 = {0}, 高度 = {1}", viewport.Size.Width, viewport.Size.Height);
            }
        }

        private void ButtonFullSize_Click(object sender, RoutedEventArgs e)
        {
            var viewport = ViewportLayoutUserControl.GetSelectedViewport();
            if (viewport == null)
            {
                return;
            }
            // Maximizes the selected pane, then collapses the device list and the message box so
            // the layout can use the freed space.
            ViewportLayoutUserControl.MaxmizedViewport(viewport);

            DeviceListUserControl.Visibility = System.Windows.Visibility.Collapsed;
            GroupBoxMessageOutput.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ButtonRestoreViewport_Click(object sender, RoutedEventArgs e)
        {
            // Undoes the maximize and shows both side panels again. This runs even if no pane was
            // maximized.
            ViewportLayoutUserControl.RestoreMaxmizedViewport();

            DeviceListUserControl.Visibility = System.Windows.Visibility.Visible;
            GroupBoxMessageOutput.Visibility = System.Windows.Visibility.Visible;
        }

    }
}
