/*
 * Connects the device tree, the PTZ panel and the viewport grid, which the constructor wires
 * together and sets to a nine-viewport layout. Double-clicking a device that is not open claims
 * the selected viewport, or the first one, and closes any video already playing in it. It then
 * opens the viewport on a new VideoDataSource and, on a background task, fetches the connection
 * password, logs in, opens video and then audio, sending viewport updates back to the UI thread
 * with Invoke. PTZ commands go to the device behind the selected viewport, and closing a viewport
 * shuts its device down. Every device lookup goes through AppContext.Context.IPCameraTreeViewModel
 * by DeviceID.
 */
using System;
using System.Linq;

namespace VideoClient.UserControls
{
    using System.Windows.Forms;
    using log4net;
    using Utility;

    using Interop;

    using static VideoClient.Interop.InteropConstants;
    using VideoClient.Utils;
    using VideoClient.ViewModels.Enumeration;
    using VideoClient.ViewModels;
    using VideoClient.UserControls.Viewport;

    public partial class RealTimeVideoUserControl : UserControl
    {
        /// <summary>
        /// One static logger is shared by every instance of this control.
        /// </summary>
        static ILog logger = LogManager.GetLogger("RealTimeVideoUserControl");

        public RealTimeVideoUserControl()
        {
            // Must run first: the handlers below subscribe to events on child controls that
            // InitializeComponent creates.
            this.InitializeComponent();
            this.InitializeUserControl();
        }

        private void InitializeUserControl()
        {
            this.DeviceManagerUserControl.PTZControlUserControl.OnPTZCommand += new Action<PlayerPTZCommand>(this.PTZControlUserControl_OnPTZCommand);
            this.DeviceManagerUserControl.DeviceListUserControl.TreeViewItemDeviceMouseDoubleClick += new Action<object, IPCameraViewModel>(this.DeviceListUserControl_TreeViewItemDeviceMouseDoubleClick);
            this.ViewportLayoutUserControl.ViewportButtonCloseClick += new Action<ViewportUserControl>(ViewportLayoutUserControl_ViewportButtonCloseClick);
            // The grid starts with nine viewports, so ViewportList has entries before any device
            // is double-clicked.
            this.ViewportLayoutUserControl.SetLayoutMode(LayoutModeEnum.Nine);
        }

        /// <summary>
        /// Shuts a viewport and its device down only when the device is still in the tree;
        /// otherwise the viewport is left as it is and only a warning is logged. Audio is closed
        /// before video, and the device is logged out last.
        /// </summary>
        private void CloseVideo(ViewportUserControl viewport)
        {
            VideoDataSource videoDataSource = viewport.DataSource as VideoDataSource;

            IPCameraViewModel deviceVM;
            if (AppContext.Context.IPCameraTreeViewModel.TryGetDeviceViewModel(videoDataSource.DeviceID, out deviceVM))
            {
                viewport.Close();

                AppContext.Context.DeviceCloseAudio(deviceVM);
                AppContext.Context.DeviceCloseVideo(deviceVM);
                AppContext.Context.LogoutDevice(deviceVM);
            }
            else
            {
                logger.WarnFormat("关闭视频失败, 不存在设备, DeviceID = {0}", videoDataSource.DeviceID);
            }
        }

        private void SetViewportErrorMessage(ViewportUserControl vp, string errMsg)
        {

        }

        /// <summary>
        /// Returns silently when there is no selected viewport, when it is closed, or when its
        /// source is not video; only a missing device or a non-success return code is reported to
        /// the user.
        /// </summary>
        private void PTZControlUserControl_OnPTZCommand(PlayerPTZCommand ptzCommand)
        {
            ViewportUserControl selectedViewport = this.ViewportLayoutUserControl.GetSelectedViewport();
            if (selectedViewport == null)
            {
                return;
            }

            if (selectedViewport.Status == ViewportStatusEnum.Closed)
            {
                return;
            }

            if (selectedViewport.DataSource == null || selectedViewport.DataSource.Type != DataSourceTypeEnum.Video)
            {
                return;
            }

            VideoDataSource videoDataSource = selectedViewport.DataSource as VideoDataSource;

            IPCameraViewModel deviceVM;
            if (!AppContext.Context.IPCameraTreeViewModel.TryGetDeviceViewModel(videoDataSource.DeviceID, out deviceVM))
            {
                logger.WarnFormat("PTZControl失败, 设备不存在, deviceID = {0}", videoDataSource.DeviceID);
                MsgBox.Info("云台控制失败, 设备不存在");
                return;
            }

            // The command goes to the device bound to the selected viewport, not to the device
            // selected in the tree.
            int ret = AppContext.Context.DevicePTZControl(deviceVM, ptzCommand);
            if (ret != AppConstants.CODE_SUCCESS)
            {
                logger.WarnFormat("PTZControl失败, code = {0}", ret);
                MsgBox.Info("云台控制失败");
            }
        }

        private void ButtonPTZControl_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void DeviceListUserControl_TreeViewItemDeviceMouseDoubleClick(object sender, IPCameraViewModel selectedDevice)
        {
            // With VideoStatus Opened nothing is opened again; the first viewport already showing this
            // device is selected, and if none shows it nothing happens.
            if (selectedDevice.VideoStatus == VideoStatusEnum.Opened)
            {
                var viewports = this.ViewportLayoutUserControl.ViewportList;
                foreach (var viewport in viewports)
                {
                    if (viewport.DataSource != null && viewport.DataSource.Type == DataSourceTypeEnum.Video
                        && (viewport.DataSource as VideoDataSource).DeviceID == selectedDevice.ID)
                    {
                        this.ViewportLayoutUserControl.SelectViewport(viewport);
                        break;
                    }
                }
            }
            else
            {
                // With nothing selected, the first viewport in the list becomes the target and is
                // selected too.
                ViewportUserControl currentViewport = this.ViewportLayoutUserControl.GetSelectedViewport();
                if (currentViewport == null)
                {
                    currentViewport = this.ViewportLayoutUserControl.ViewportList.FirstOrDefault();
                    this.ViewportLayoutUserControl.SelectViewport(currentViewport);
                }

                // A viewport that is already playing video is closed first, which also closes that
                // device's audio and video and logs it out before the viewport is reused.
                if (currentViewport.Status == ViewportStatusEnum.Opened && currentViewport.DataSource.Type == DataSourceTypeEnum.Video)
                {
                    this.CloseVideo(currentViewport);
                }

                VideoDataSource datasource = new VideoDataSource() { DeviceID = selectedDevice.ID, Name = selectedDevice.Name };

                // Open runs on the UI thread before any device work; on failure the code is logged
                // and no background task starts.
                int ret = currentViewport.Open(datasource);
                if (ret != AppConstants.CODE_SUCCESS)
                {
                    logger.WarnFormat("打开Viewport失败, code = {0}", ret);
                    return;
                }

                // Device calls run on a pool thread so the UI stays responsive. Each access to
                // currentViewport goes through this.Invoke, which blocks the task until the UI
                // thread has run the delegate.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            selectedDevice.LastUpdate = System.DateTime.Now;
                            var connectionPassword = AppContext.Context.DataAccessor.GetConnectionPassword(selectedDevice.ID);
                            // A missing password record is treated like an empty password, and
                            // either one stops the task before login.
                            string box_password = connectionPassword == null ? "" : connectionPassword.Password;
                            if (string.IsNullOrEmpty(box_password))
                            {
                                logger.WarnFormat("获取Tutk密码失败");
                                this.Invoke(new Action(() =>
                                {
                                }));
                                return;
                            }

                            // The password and P2PID are stored on the view model, which is what
                            // LoginDevice receives.
                            selectedDevice.Password = box_password;
                            selectedDevice.cszUID = connectionPassword.P2PID;

                            // first step, login device by TUTK protocol
                            int retLoginDevice = AppContext.Context.LoginDevice(selectedDevice);


                            // When login fails, its message and code are shown on the viewport,
                            // and video is not attempted.
                            if (retLoginDevice != AppConstants.CODE_SUCCESS)
                            {
                                this.Invoke(new Action(() =>
                                    {
                                        currentViewport.SetErrorMessage(AppConstants.GetMessage(retLoginDevice), retLoginDevice);
                                    }));

                                return;
                            }

                            // second step, open video from device by TUTK protocol
                            int retOpenVide = 0;
                            // Because Invoke is synchronous, retOpenVide is already set when it is
                            // checked after this call. The video is opened here because it needs
                            // the viewport's video handle from the UI thread.
                            this.Invoke(new Action(() =>
                                {
                                    retOpenVide = AppContext.Context.DeviceOpenVideo(selectedDevice, currentViewport.GetVideoHandle());
                                    if (retOpenVide != AppConstants.CODE_SUCCESS)
                                    {
                                        currentViewport.SetErrorMessage(AppConstants.GetMessage(retOpenVide), retOpenVide);
                                    }
                                    else
                                    {
                                        // Status becomes Opened only on success, but the filler's
                                        // video load below runs in both cases.
                                        currentViewport.Status = ViewportStatusEnum.Opened;
                                    }

                                    VideoFiller videoFiller = currentViewport.Filler as VideoFiller;
                                    videoFiller.LoadVoideo();

                                }));

                            if (retOpenVide != AppConstants.CODE_SUCCESS)
                            {
                                return;
                            }

                            // thrid step, open audio from device by TUTK protocol
                            int retOpenAudio = AppContext.Context.DeviceOpenAudio(selectedDevice);
                            // When audio fails, the video keeps playing and the viewport shows the
                            // audio error.
                            if (retOpenAudio != AppConstants.CODE_SUCCESS)
                            {
                                this.Invoke(new Action(() =>
                                    {
                                        currentViewport.SetErrorMessage(AppConstants.GetMessage(retOpenAudio), retOpenAudio);
                                    }));

                                return;
                            }

                        }
                        catch (Exception ex)
                        {
                            // An exception at any step is only logged, and the viewport keeps
                            // whatever status or message was last set.
                            logger.Error("打开视频异常", ex);
                        }
                    });
            }
        }

        /// <summary>
        /// Only video sources are closed here; a viewport with another source type is left
        /// untouched.
        /// </summary>
        private void ViewportLayoutUserControl_ViewportButtonCloseClick(ViewportUserControl viewport)
        {
            if (viewport.DataSource.Type == DataSourceTypeEnum.Video)
            {
                this.CloseVideo(viewport);
            }
        }
    }
}
