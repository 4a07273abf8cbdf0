/*
 * Holds the one app-wide context that ties the native video player, the camera manager, the data
 * accessor and the camera collections together. Initialize must run first: it starts a delayed
 * wait dialog, initializes the native player, then the camera manager and the data accessor, and
 * finally loads the device list on a background task that fills IPCameraList and raises
 * InitComplete. The Open/Close/StartVoiceCall/StopVoiceCall methods keep each camera's status
 * flags in step with the manager and open its channel lazily, while the Device* methods drive the
 * native player directly through the handle LoginDevice stores. Background refreshes marshal
 * changes to bound collections through the WPF dispatcher, and Release undoes the Initialize
 * steps.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using VideoClient.Configs;
using VideoClient.DataAccess;
using VideoClient.DataAccess.QuabeTix;
using VideoClient.Interop;
using VideoClient.IPCameraManager;
using VideoClient.IPCameraManager.CommandParameters;
using VideoClient.IPCameraManager.Enumeration;
using VideoClient.IPCameraManager.IPCameraChannel;
using VideoClient.ViewModels;
using VideoClient.ViewModels.Enumeration;
using VideoClient.Windows;

namespace VideoClient
{
    public class AppContext
    {
        /// <summary>
        /// Folder for per-camera snapshot files named "&lt;ID&gt;.jpg"; Initialize creates it when
        /// missing, GetIPCameraImage reads from it and RefreshOpenedCameraImage writes into it.
        /// </summary>
        public String CameraImagePath = Path.Combine(System.Windows.Forms.Application.StartupPath, "CameraImages");
        private static ILog logger = log4net.LogManager.GetLogger("AppContext");
        /// <summary>
        /// Created eagerly when the type is first used; Context hands out this same instance
        /// everywhere.
        /// </summary>
        private static AppContext appContext = new AppContext();
        private string userToken;
        /// <summary>
        /// Delay in milliseconds before the wait dialog may appear: a device load that finishes and
        /// stops the timer within 1500 ms shows no dialog at all.
        /// </summary>
        private int loadingTimerInterval = 1500;
        /// <summary>
        /// Set only by loadingTimer_Tick and closed by CloseProgressWindow; it stays null when the
        /// timer never ticked, and closing is then skipped.
        /// </summary>
        private ProcessingMsgBox processingMsgBox;
        private System.Windows.Forms.Timer loadingTimer;

        public static AppContext Context
        {
            get { return appContext; }
        }
        public IPCameraMgr IPCameraMgr { get; private set; }


        public IDataAccessor DataAccessor { get; private set; }


        public TreeViewModel IPCameraTreeViewModel { get; private set; }

        public string UserToken
        {
            get { return userToken; }
        }

        /// <summary>
        /// The running WPF application's dispatcher, used by the background tasks to touch bound
        /// collections and the UI-thread timer.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return Application.Current.Dispatcher; }
        }

        public AppConfig AppCfg { get; private set; }

        /// <summary>
        /// Flat camera list filled by Initialize and merged by RefreshDeviceList, separate from the
        /// tree in IPCameraTreeViewModel that LoadIPCameraTreeViewModelAsync fills;
        /// GetIPCameraViewModelByID searches only this list.
        /// </summary>
        public ObservableCollection<IPCameraViewModel> IPCameraList { get; private set; }

        public string CameraDefaultImage
        {
            // Built by plain string joining; whether the file exists is not checked.
            get { return CameraImagePath + "\\default.jpg"; }
        }

        /// <summary>
        /// Raised with this context after the background device load: on the UI thread when a list
        /// arrived, but on the background thread when the list was null or loading threw; it is not
        /// raised when native or data-accessor setup fails.
        /// </summary>
        public event Action<Object> InitComplete;

        /// <summary>
        /// Returns -1 when native player init or data-accessor init fails, otherwise 0 at once
        /// while devices keep loading in the background. It is meant for the UI thread, since the
        /// WinForms timer ticks on the thread that created it and is later stopped through the
        /// dispatcher.
        /// </summary>
        public int Initialize(string userToken, AppConfig appCfg)
        {
            //加载客户端程序启动时的加载窗口
            //防止客户端假死时看着程序直接挂掉，给客户端造成假象
            loadingTimer = new System.Windows.Forms.Timer();
            loadingTimer.Interval = loadingTimerInterval;
            loadingTimer.Tick += loadingTimer_Tick;
            // The tick is handled by this thread's message loop, so the dialog can appear only
            // once the thread pumps messages again while the timer is still running.
            loadingTimer.Start();

            AppCfg = appCfg;
            this.userToken = userToken;
            IPCameraList = new ObservableCollection<IPCameraViewModel>();

            logger.InfoFormat("进入系统，初始化开始");
            int code = 0;
            try
            {
                code = InteropConstants.VideoPlayerTutk_Init(InteropConstants.PlayerOSInitType.OS_Windows7);
                // Any non-zero code from native init is a failure; the timer is stopped so no wait
                // dialog appears for a start that is abandoned.
                if (code != 0)
                {
                    loadingTimer.Stop();
                    logger.ErrorFormat("初始化失败, InteropConstants.VideoPlayerTutk_Init失败, IOTCCode = {0}", code);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                loadingTimer.Stop();
                logger.ErrorFormat("初始化失败, InteropConstants.VideoPlayerTutk_Init失败, 异常信息为：{0}", ex);
                CloseProgressWindow();
                return -1;
            }

            logger.InfoFormat("进入系统，初始化成功");
            // IOTC/AV的启动, Release中对应的是IPCameraMgr.Release
            IPCameraMgr = new IPCameraMgr();
            IPCameraMgr.Initialize(null);
            // The subscription is removed in Release before the manager is released.
            IPCameraMgr.MediaDataReceived += IPCameraMgr_MediaDataReceived;
            IPCameraTreeViewModel = new TreeViewModel();
            DataAccessor = new TalvaVoDataAccessor();
            // A non-zero code aborts with -1, but IPCameraMgr and IPCameraTreeViewModel created
            // above stay assigned, so Release still finds them.
            code = DataAccessor.Initialize(userToken, AppCfg.ReceiveTimeout);
            if (code != 0)
            {
                loadingTimer.Stop();
                logger.WarnFormat("初始化数据访问器失败, code = {0}", code);
                return -1;
            }

            IPCameraList.Clear();
            // With an empty token (TestWindow) no devices are loaded, InitComplete is never raised,
            // no wait box is shown, and 0 is still returned.
            if (!String.IsNullOrEmpty(userToken))
            {
                // The folder check and the network fetch run off the UI thread so the window stays
                // responsive while the wait dialog may show.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        if (!Directory.Exists(CameraImagePath))
                        {
                            //创建文件夹
                            Directory.CreateDirectory(CameraImagePath);
                        }

                        // A null result is treated as a network failure below, distinct from an
                        // empty list, which simply adds no cameras.
                        var deviceList = DataAccessor.GetAllDevices();
                        // The WinForms timer belongs to the UI thread, so it is stopped there: a tick
                        // still queued then finds no handler, and a tick already running has set
                        // processingMsgBox before this runs.
                        Dispatcher.Invoke(new Action(() =>
                        {
                            loadingTimer.Stop();
                            loadingTimer.Tick -= loadingTimer_Tick;
                        }));
                        // Runs after the timer has been stopped, so either no dialog exists or the
                        // one shown is closed; Close itself is sent to the UI thread.
                        CloseProgressWindow();
                        if (deviceList == null)
                        {
                            // The user is told about the failure, and InitComplete is still raised
                            // so the caller continues with an empty camera list.
                            System.Windows.Forms.MessageBox.Show("网络访问异常，请检查是否有网络软件限制访问。", "提示");
                            if (InitComplete != null)
                                InitComplete(this);
                            return;
                        }
                        else
                        {
                            // Each camera gets its snapshot or the default image before it is
                            // added, and InitComplete fires only after every device is in the
                            // list.
                            Dispatcher.Invoke(new Action(() =>
                           {
                               foreach (var item in deviceList)
                               {
                                   item.CameraImage = GetIPCameraImage(item.ID);
                                   IPCameraList.Add(item);
                               }

                               if (InitComplete != null)
                                   InitComplete(this);
                           }));
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.ErrorFormat("加载摄像头列表异常，异常信息:{0}", ex);
                        // As with a null list: the wait box goes and the caller still gets
                        // InitComplete.
                        Dispatcher.Invoke(new Action(() => loadingTimer.Stop()));
                        CloseProgressWindow();
                        if (InitComplete != null)
                            InitComplete(this);
                    }
                });
            }
            else
            {
                loadingTimer.Stop();
            }

            return 0;
        }

        /// <summary>
        /// Stops itself first so at most one dialog opens per timer run; the field is assigned
        /// before ShowDialog because ShowDialog blocks this handler until CloseProgressWindow
        /// closes the window.
        /// </summary>
        void loadingTimer_Tick(object sender, EventArgs e)
        {
            loadingTimer.Stop();
            processingMsgBox = new ProcessingMsgBox();
            processingMsgBox.Msg = "正在初始化客户端，请稍候...";
            processingMsgBox.ShowDialog();
        }


        /// <summary>
        /// Requires an Initialize that got past native init, since IPCameraMgr, DataAccessor and
        /// the tree are used without null checks; returns 0 regardless of how the steps went.
        /// </summary>
        public int Release()
        {
            IPCameraMgr.MediaDataReceived -= IPCameraMgr_MediaDataReceived;
            IPCameraMgr.Release();
            // The manager is released before the native player is finalized, the reverse of
            // Initialize, where native init comes before the manager is created.
            InteropConstants.VideoPlayer_Fini();


            DataAccessor.Release();

            IPCameraTreeViewModel.Clear();

            return 0;
        }

        /// <summary>
        /// Ends any open video, voice call and audio through the status-checked close methods, then
        /// closes the channel itself, so media is stopped before its channel goes; returns 0 in
        /// every case.
        /// </summary>
        public int ReleaseMediaChannel(IPCameraViewModel device)
        {
            if (device.VideoStatus == VideoStatusEnum.Opened)
            {
                CloseVideo(device);
            }

            if (device.VoiceStatus == VoiceStatusEnum.Opened)
            {
                StopVoiceCall(device);
            }

            if (device.AudioStatus == AudioStatusEnum.Opened)
            {
                CloseAudio(device);
            }


            IPCameraMgr.CloseIPCameraChannel(device.ID);
            device.ChannelStatus = ChannelStatusEnum.Closed;
            return 0;
        }


        /// <summary>
        /// The device is looked up in the tree model, not in IPCameraList. Returns 0 when video is
        /// already open, -1 when the ID is unknown, the channel-failure code when the channel
        /// cannot open, or otherwise the manager's code; after a failed open the manager's video is
        /// closed and the status stays Closed.
        /// </summary>
        public int OpenVideo(OpenVideoParameter parameter)
        {
            IPCameraViewModel dev;
            if (!IPCameraTreeViewModel.TryGetDeviceViewModel(parameter.DeviceID, out dev))
            {
                logger.WarnFormat("打开视频失败, 没找到设备, DeviceID = {0}", parameter.DeviceID);
                return -1;
            }

            if (dev.VideoStatus == VideoStatusEnum.Opened)
            {
                return 0;
            }

            if (!OpenIPCameraChannelIfClosed(dev))
            {
                return AppConstants.CODE_OPEN_CHANNEL_FAILURE;
            }

            int code = IPCameraMgr.OpenVideo(parameter);
            if (code == 0)
            {
                dev.VideoStatus = VideoStatusEnum.Opened;
            }
            else
            {
                logger.Info("打开视频失败, 关闭视频");
                IPCameraMgr.CloseVideo(dev.ID);
            }

            return code;
        }

        /// <summary>
        /// The status flips to Closed before the manager call, and the manager's result is
        /// discarded, so this always reports 0.
        /// </summary>
        public int CloseVideo(IPCameraViewModel device)
        {
            if (device.VideoStatus == VideoStatusEnum.Closed)
            {
                return 0;
            }
            device.VideoStatus = VideoStatusEnum.Closed;
            IPCameraMgr.CloseVideo(device.ID);
            return 0;
        }

        /// <summary>
        /// Same pattern as OpenVideo but for a device passed in: idempotent when open, channel
        /// opened lazily, the manager closes audio again when opening fails.
        /// </summary>
        public int OpenAudio(IPCameraViewModel device)
        {
            if (device.AudioStatus == AudioStatusEnum.Opened)
            {
                return 0;
            }

            if (!OpenIPCameraChannelIfClosed(device))
            {
                return AppConstants.CODE_OPEN_CHANNEL_FAILURE;
            }

            OpenAudioParameter parameter = new OpenAudioParameter { DeviceID = device.ID };
            int code = IPCameraMgr.OpenAudio(parameter);
            if (code == 0)
            {
                device.AudioStatus = AudioStatusEnum.Opened;
            }
            else
            {
                logger.Info("打开音频失败, 关闭音频");
                IPCameraMgr.CloseAudio(device.ID);
            }

            return code;
        }

        /// <summary>
        /// The status becomes Closed even if the manager then fails; unlike CloseVideo, the
        /// manager's code is returned.
        /// </summary>
        public int CloseAudio(IPCameraViewModel device)
        {
            if (device.AudioStatus == AudioStatusEnum.Closed)
            {
                return 0;
            }
            device.AudioStatus = AudioStatusEnum.Closed;
            return IPCameraMgr.CloseAudio(device.ID);
        }

        /// <summary>
        /// Only the video flag is checked; with video closed the manager is not called and the
        /// video-not-opened code comes back.
        /// </summary>
        public int PTZControl(PTZControlParameter parameter, IPCameraViewModel device)
        {
            if (device.VideoStatus == VideoStatusEnum.Closed)
            {
                return AppConstants.CODE_VIDEO_NOT_OPENED;
            }
            return IPCameraMgr.PTZControl(parameter);
        }

        /// <summary>
        /// Forwarded without any status check on the device.
        /// </summary>
        public int SwitchVideoQuality(string deviceID, VideoQualityEnum quality)
        {
            return IPCameraMgr.SwitchVideoQuality(deviceID, quality);
        }

        /// <summary>
        /// Mirrors OpenAudio: returns 0 when a call is already on, opens the channel if needed, and
        /// stops the call again when starting fails.
        /// </summary>
        public int StartVoiceCall(IPCameraViewModel device)
        {
            if (device.VoiceStatus == VoiceStatusEnum.Opened)
            {
                return 0;
            }
            if (!OpenIPCameraChannelIfClosed(device))
            {
                return AppConstants.CODE_OPEN_CHANNEL_FAILURE;
            }

            int code = IPCameraMgr.StartVoiceCall(device.ID);
            if (code == 0)
            {
                device.VoiceStatus = VoiceStatusEnum.Opened;
            }
            else
            {
                logger.Info("打开通话失败, 关闭通话");
                IPCameraMgr.StopVoiceCall(device.ID);
            }
            return code;
        }

        public int StopVoiceCall(IPCameraViewModel device)
        {
            if (device.VoiceStatus == VoiceStatusEnum.Closed)
            {
                return 0;
            }
            device.VoiceStatus = VoiceStatusEnum.Closed;
            return IPCameraMgr.StopVoiceCall(device.ID);
        }

        /// <summary>
        /// Shows the VirtualRoot placeholder at once, fetches devices in the background, and
        /// rebuilds the tree on the UI thread. A null list leaves only FailureRoot; otherwise Root
        /// is added first so devices whose ParentID is "Root" attach under it, devices without
        /// ParentID become roots, and devices whose parent is not yet added are indexed but not
        /// shown.
        /// </summary>
        public void LoadIPCameraTreeViewModelAsync()
        {
            IPCameraTreeViewModel.Clear();
            // Clear also empties the static Root's children, which are shared by every
            // TreeViewModel.
            IPCameraTreeViewModel.AddChild(TreeViewModel.VirtualRoot);
            Task.Factory.StartNew(() =>
            {
                var deviceList = DataAccessor.GetAllDevices();
                Dispatcher.Invoke(new Action(() =>
                {
                    IPCameraTreeViewModel.RemoveChild(TreeViewModel.VirtualRoot.ID);
                    if (deviceList == null)
                    {
                        IPCameraTreeViewModel.AddChild(TreeViewModel.FailureRoot);
                        return;
                    }

                    IPCameraTreeViewModel.Roots.Remove(TreeViewModel.VirtualRoot);
                    IPCameraTreeViewModel.AddChild(TreeViewModel.Root);
                    foreach (var device in deviceList)
                    {
                        IPCameraTreeViewModel.AddChild(device);
                    }
                }));
            });
        }

        /// <summary>
        /// Returns 0 without logging in when video is already open. On success the native handle is
        /// stored in PIMIhandle, which every Device* method, LogoutDevice and the snapshot refresh
        /// pass to the native player; an exception yields the app-exception code.
        /// </summary>
        public int LoginDevice(IPCameraViewModel parameter)
        {
            if (parameter.VideoStatus == VideoStatusEnum.Opened)
            {
                return 0;
            }
            int pIMIhandle = 0;
            logger.InfoFormat("登录设备-开始, id:{0}, name:{1}", parameter.ID, parameter.Name);
            int code = 0;
            try
            {
                code = InteropConstants.VideoPlayerTutk_LoginDev(parameter.cszUID, parameter.Account, parameter.Password, out pIMIhandle, 0);
            }
            catch (System.Exception ex)
            {
                code = AppConstants.CODE_APP_EXCEPTION;
                logger.ErrorFormat("登录设备异常, 异常信息为:{0}", ex);
                return code;
            }

            if (code == 0)
            {
                parameter.PIMIhandle = pIMIhandle;
                logger.InfoFormat("登录设备-结束, id:{0}, name:{1}", parameter.ID, parameter.Name);
            }
            else
            {
                logger.ErrorFormat("登录设备失败, code:{0}, id:{1}, name:{2}", code, parameter.ID, parameter.Name);
                return code;
            }

            return code;
        }

        /// <summary>
        /// On success the handle is reset to 0; on failure or exception it is left as it was.
        /// </summary>
        public int LogoutDevice(IPCameraViewModel parameter)
        {
            logger.InfoFormat("登出设备-开始, id:{0}, name:{1}", parameter.ID, parameter.Name);
            int code = 0;
            try
            {
                code = InteropConstants.VideoPlayerTutk_LogoutDev(parameter.PIMIhandle, 0);
            }
            catch (System.Exception ex)
            {
                code = AppConstants.CODE_APP_EXCEPTION;
                logger.ErrorFormat("登出设备异常, 异常信息为:{0}", ex);
                return code;
            }

            if (code == 0)
            {
                parameter.PIMIhandle = 0;
                logger.InfoFormat("登出设备-结束, id:{0}, name:{1}", parameter.ID, parameter.Name);
            }
            else
            {
                logger.ErrorFormat("登出设备失败, code:{0}, id:{1}, name:{2}", code, parameter.ID, parameter.Name);
                return code;
            }

            return code;
        }

        /// <summary>
        /// Starts rendering into the window handle hwnd using the handle from LoginDevice. Success
        /// sets the same VideoStatus flag that OpenVideo, LoginDevice and RefreshOpenedCameraImage
        /// check; failure returns the native code and leaves the flag unchanged.
        /// </summary>
        public int DeviceOpenVideo(IPCameraViewModel parameter, int hwnd)
        {
            logger.InfoFormat("打开视频设备-开始, id:{0}, name:{1}", parameter.ID, parameter.Name);
            int code = 0;
            try
            {
                code = InteropConstants.VideoPlayerTutk_StartVideo(parameter.PIMIhandle, hwnd, 0);
            }
            catch (System.Exception ex)
            {
                code = AppConstants.CODE_APP_EXCEPTION;
                logger.ErrorFormat("打开视频设备异常, 异常信息为:{0}", ex);
                return code;
            }

            if (code == 0)
            {
                parameter.VideoStatus = VideoStatusEnum.Opened;
                logger.InfoFormat("打开视频设备-结束, id:{0}, name:{1}", parameter.ID, parameter.Name);
            }
            else
            {
                logger.ErrorFormat("打开视频失败, 关闭视频, code:{0}, id:{1}, name:{2}", code, parameter.ID, parameter.Name);
                return code;
            }

            return 0;
        }

        /// <summary>
        /// The status becomes Closed only when the native stop returns 0; otherwise the native code
        /// is returned and the flag stays as it was.
        /// </summary>
        public int DeviceCloseVideo(IPCameraViewModel parameter)
        {
            logger.InfoFormat("关闭视频设备-开始, id:{0}, name:{1}", parameter.ID, parameter.Name);
            int code = 0;
            try
            {
                code = InteropConstants.VideoPlayerTutk_StopVideo(parameter.PIMIhandle, 0);
            }
            catch (System.Exception ex)
            {
                code = AppConstants.CODE_APP_EXCEPTION;
                logger.ErrorFormat("关闭视频设备异常, 异常信息为:{0}", ex);
                return code;
            }

            if (code == 0)
            {
                parameter.VideoStatus = VideoStatusEnum.Closed;
                logger.InfoFormat("关闭视频设备-结束, id:{0}, name:{1}", parameter.ID, parameter.Name);
            }
            else
            {
                logger.ErrorFormat("关闭视频失败, 关闭视频, code:{0}, id:{1}, name:{2}", code, parameter.ID, parameter.Name);
                return code;
            }
            return 0;
        }

        /// <summary>
        /// Like DeviceOpenVideo but for audio: AudioStatus is set Opened only when the native call
        /// returns 0.
        /// </summary>
        public int DeviceOpenAudio(IPCameraViewModel parameter)
        {
            logger.InfoFormat("打开音频设备-开始, id:{0}, name:{1}", parameter.ID, parameter.Name);
            int code = 0;
            try
            {
                code = InteropConstants.VideoPlayerTutk_StartAudio(parameter.PIMIhandle, 0);
            }
            catch (System.Exception ex)
            {
                code = AppConstants.CODE_APP_EXCEPTION;
                logger.ErrorFormat("打开音频设备异常, 异常信息为:{0}", ex);
                return code;
            }

            if (code == 0)
            {
                parameter.AudioStatus = AudioStatusEnum.Opened;
                logger.InfoFormat("打开音频设备-结束, id:{0}, name:{1}", parameter.ID, parameter.Name);
            }
            else
            {
                logger.ErrorFormat("打开音频失败, 关闭音频, code:{0}, id:{1}, name:{2}", code, parameter.ID, parameter.Name);
                return code;
            }

            return 0;
        }

        /// <summary>
        /// AudioStatus becomes Closed only after a successful native stop; exceptions yield the
        /// app-exception code.
        /// </summary>
        public int DeviceCloseAudio(IPCameraViewModel parameter)
        {
            logger.InfoFormat("关闭音频设备-开始, id:{0}, name:{1}", parameter.ID, parameter.Name);
            int code = 0;
            try
            {
                code = InteropConstants.VideoPlayerTutk_StopAudio(parameter.PIMIhandle, 0);
            }
            catch (System.Exception ex)
            {
                code = AppConstants.CODE_APP_EXCEPTION;
                logger.ErrorFormat("关闭音频设备异常, 异常信息为:{0}", ex);
                return code;
            }

            if (code == 0)
            {
                parameter.AudioStatus = AudioStatusEnum.Closed;
                logger.InfoFormat("关闭音频设备-结束, id:{0}, name:{1}", parameter.ID, parameter.Name);
            }
            else
            {
                logger.ErrorFormat("关闭音频失败, 关闭音频, code:{0}, id:{1}, name:{2}", code, parameter.ID, parameter.Name);
                return code;
            }

            return 0;
        }

        /// <summary>
        /// Unlike the other Device* methods there is no try/catch here, so an exception from the
        /// native call reaches the caller.
        /// </summary>
        public int DevicePTZControl(IPCameraViewModel parameter, InteropConstants.PlayerPTZCommand ptzCommand)
        {
            logger.InfoFormat("云台操作-开始, id:{0}, name:{1}", parameter.ID, parameter.Name);
            int code = InteropConstants.VideoPlayerTutk_PTZAction(parameter.PIMIhandle, ptzCommand, 0);
            if (code != 0)
            {
                logger.ErrorFormat("云台控制失败, 云台控制失败, code:{0}, id:{1}, name:{2}", code, parameter.ID, parameter.Name);
                return code;
            }
            logger.InfoFormat("云台操作-结束, id:{0}, name:{1}", parameter.ID, parameter.Name);
            return 0;
        }


        /// <summary>
        /// Returns the first entry of IPCameraList with a matching ID; when none matches, the out
        /// value is null and the result false.
        /// </summary>
        public bool GetIPCameraViewModelByID(string deviceID, out IPCameraViewModel ipCameraViewModel)
        {
            IPCameraViewModel ipc = IPCameraList.FirstOrDefault(c => c.ID == deviceID);
            if (ipc == null)
            {
                ipCameraViewModel = null;
                return false;
            }
            ipCameraViewModel = ipc;
            return true;
        }

        /// <summary>
        /// Merges the server list into IPCameraList: unknown IDs are appended with their image,
        /// known ones get only Name and PinCodeStatus updated in place, and cameras the server no
        /// longer returns are kept. A null list or an exception is only logged.
        /// </summary>
        public void RefreshDeviceList()
        {
            Task.Factory.StartNew(() =>
                {
                    try
                    {
                        logger.InfoFormat("定时刷新加载设备列表-开始, 当前时间为：{0}",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                        IEnumerable<IPCameraViewModel> deviceList = DataAccessor.GetAllDevices();
                        logger.InfoFormat("定时刷新加载设备列表-结束, 当前时间为：{0}",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                        if (deviceList == null)
                        {
                            logger.ErrorFormat("定时刷新时加载摄像头列表异常，获取时间:{0}",
                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                            return;
                        }

                        foreach (var item in deviceList)
                        {
                            var dev =
                                IPCameraList.FirstOrDefault(
                                    c => c.ID == item.ID);
                            if (dev == null)
                            {
                                item.CameraImage = GetIPCameraImage(item.ID);
                                // The list is bound in the UI, so it is changed on the dispatcher thread.
                                Dispatcher.Invoke(new Action(() => IPCameraList.Add(item)));
                            }
                            else
                            {
                                dev.Name = item.Name;
                                dev.PinCodeStatus = item.PinCodeStatus;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        logger.ErrorFormat("定时刷新时加载摄像头列表异常，异常信息:{0}", ex);
                    }
                }
            );
        }

        /// <summary>
        /// Captures a fresh snapshot for each camera whose video is open; the inner try keeps one
        /// failing capture from stopping the rest, and the outer one logs anything else.
        /// </summary>
        public void RefreshOpenedCameraImage()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    logger.InfoFormat("定时刷新加载打开摄像头图片-开始, 当前时间为：{0}",
                                          DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                    // A copy taken on the dispatcher, where RefreshDeviceList adds new cameras, so an
                    // add during the captures cannot break this loop.
                    foreach (var ipCamera in Dispatcher.Invoke(() => IPCameraList.ToList()))
                    {
                        if (ipCamera.VideoStatus == VideoStatusEnum.Opened)
                        {
                            // The same path GetIPCameraImage looks for, so the newest snapshot is
                            // what the next device load shows.
                            string path = CameraImagePath + "\\" + ipCamera.ID + ".jpg";
                            try
                            {
                                int code = InteropConstants.VideoPlayerTutk_Capture(ipCamera.PIMIhandle, path, 0);
                                if (code == 0)
                                {
                                    ipCamera.CameraImage = null;//清除之前的图片，让UI重绘
                                    // The path string is identical each round, e.g.
                                    // CameraImages\A1.jpg for ID "A1", so only the null in between
                                    // makes the property value change.
                                    ipCamera.CameraImage = path;
                                }
                                else
                                {
                                    logger.WarnFormat("定时刷新摄像头截图失败, code = {0}", code);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                logger.WarnFormat("定时刷新摄像头截图异常, 异常信息为:{0}", ex);
                            }
                        }
                    }
                    logger.InfoFormat("定时刷新加载打开摄像头图片-结束, 当前时间为：{0}",
                                          DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                }
                catch (System.Exception ex)
                {
                    logger.ErrorFormat("定时刷新摄像头图片失败，异常信息:{0}", ex);
                }
            }
            );
        }

        /// <summary>
        /// Does nothing when the dialog never appeared; otherwise Close is run on the UI thread,
        /// which the dialog belongs to.
        /// </summary>
        public void CloseProgressWindow()
        {
            if (processingMsgBox != null)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    processingMsgBox.Close();
                }));
            }
        }

        /// <summary>
        /// This and the next four members forward straight to the data accessor and need Initialize
        /// to have assigned it.
        /// </summary>
        public String GetCurrentIP()
        {
            return DataAccessor.GetCurrentIP();
        }

        public String UpLoadLog()
        {
            return DataAccessor.UpLoadLog();
        }

        public bool IsDeviceOnLine(string deviceID)
        {
            return DataAccessor.IsDeviceOnLine(deviceID);
        }

        public bool DeviceAwaken(string deviceID)
        {
            return DataAccessor.DeviceAwaken(deviceID);
        }

        public Boolean RefreshToken()
        {
            return DataAccessor.RefreshToken();
        }

        /// <summary>
        /// When the channel is closed, builds its config from AppCfg buffer sizes and timeouts plus
        /// the device credentials and opens it; false on any non-zero code. The status is set
        /// Opened both after a successful open and when the channel was already open.
        /// </summary>
        private bool OpenIPCameraChannelIfClosed(IPCameraViewModel dev)
        {
            if (dev.ChannelStatus == ChannelStatusEnum.Closed)
            {
                // The timeouts are cast to uint, so a negative setting such as -1 becomes
                // 4294967295.
                var config = new IPCameraChannelConfigTutk(dev.ID)
                    {
                        AudioBufferSize = AppCfg.AudioBufferSize,
                        VideoBufferSize = AppCfg.VideoBufferSize,
                        ConnectTimeout = (uint)AppCfg.ConnectTimeout,
                        RecvBufferSize = AppCfg.ReceiveBufferSize,
                        ReceiveTimeout = (uint)AppCfg.ReceiveTimeout,
                        KeepAliveInterval = AppCfg.KeepAliveInterval,
                        cszUID = dev.cszUID,
                        Account = dev.Account,
                        Password = dev.Password
                    };
                int code = IPCameraMgr.OpenIPCameraChannel(config);
                if (code != 0)
                {
                    return false;
                }
            }
            dev.ChannelStatus = ChannelStatusEnum.Opened;
            return true;
        }

        /// <summary>
        /// For ID "A1" this yields CameraImagePath plus "\A1.jpg" when that file exists, and
        /// AppConstants.DefaultCameraImageUri otherwise, which is not the same value as
        /// CameraDefaultImage.
        /// </summary>
        private String GetIPCameraImage(string deviceID)
        {
            var path = CameraImagePath + "\\" + deviceID + ".jpg";
            if (File.Exists(path))
            {
                return path;
            }
            return AppConstants.DefaultCameraImageUri;
        }

        private void IPCameraMgr_MediaDataReceived(VideoClient.IPCameraManager.IPCameraChannel.IIPCameraChannel channel, VideoClient.IPCameraManager.IPCameraChannel.DataReceivedEventArgs arg)
        {
        }
    }
}
