/*
 * Runs the live-preview screen: a grid of video panes on top, a WPF host below that shows the
 * camera list or, while a pane is maximised, a player toolbar, and a layout-mode bar across the
 * top. A chosen or dropped camera goes through OpenViewportVideo, which may first ask for a PIN.
 * OpenViewport then shows the pane, and LoginDeviceOpenVideo logs in and opens the stream on a
 * pool thread under the pane's LockView. The native library reports status, resolution changes and
 * disconnects through VideoPlayerCallBack, which finds the pane by player handle and posts UI work
 * back with BeginInvoke. CloseVideo tears down audio, video and the login under the same lock,
 * while the layout and each pane's camera are saved to an XML file and restored from it.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoClient.DataAccess.QuabeTix.DataModel;
using VideoClient.Interop;
using VideoClient.UserControls.Viewport;
using VideoClient.Utils;
using VideoClient.ViewModels;
using VideoClient.ViewModels.Enumeration;

namespace VideoClient.UserControls
{
    /// <summary>
    /// 实时预览
    /// </summary>
    public partial class RealTimeVideoPlayUserControl : UserControl
    {

        #region "窗体事件"
        /// <summary>
        /// 构造器
        /// </summary>
        public RealTimeVideoPlayUserControl()
        {
            // The designer call must come first, because InitializeUserControl adds child controls
            // to tlpCameraVideoList, ehCameraImageList and panelPlaySetMode, which only exist once
            // InitializeComponent has built them.
            InitializeComponent();
            // Builds the child controls, registers the native callback and then restores the saved
            // layout, in that order; LoadSettingInfo depends on the child controls already
            // existing.
            InitializeUserControl();
        }
        #endregion
        #region "声明日志对象"
        /// <summary>
        /// Shared by every instance; entries carry the fixed logger name rather than the type's
        /// full name.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger("RealTimeVideoPlayUserControl");
        #endregion

        #region "声明变量"

        /// <summary>
        /// 播放窗口布局控件
        /// </summary>
        private ViewportLayoutUserControl viewportLayoutUserControl;
        /// <summary>
        /// 摄像头列表控件
        /// </summary>
        private CameraImageListUserControl cameraImageListUserControl;
        /// <summary>
        /// 视频播放工具栏控件
        /// </summary>
        private VideoPlayerToolBarUserControl videoPlayerToolBarUserControl;
        /// <summary>
        /// 播放窗口模式控件宿主
        /// </summary>
        private ElementHost ehPlaySetMode;
        /// <summary>
        /// 播放窗口模式控件
        /// </summary>
        private PlaySetModeUserControl playSetModeUserControl;
        /// <summary>
        /// 视频库全局回调
        /// </summary>
        private InteropConstants.VideoPlayerTutkGlobalCallBack videoPlayerTutkGlobalCallBack;
        /// <summary>
        /// 定时刷新计时器
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;
        /// <summary>
        /// 保存参数文件名称
        /// </summary>
        private string settingFilePath = Application.StartupPath + "\\Setting.data";
        /// <summary>
        /// 定时刷新间隔时间
        /// </summary>
        private int refreshInterval = 60000;
        /// <summary>
        /// 设备打开视频开始时间
        /// </summary>

        private List<VideoInfo> dicOpenTime = new List<VideoInfo>();
        /// <summary>
        /// 设备视频开始播放时间
        /// </summary>
        private List<VideoInfo> dicPlayTime = new List<VideoInfo>();
        /// <summary>
        /// 全屏设备播放开始时间
        /// </summary>
        private DateTime? maxPlayTime = null;
        /// <summary>
        /// 全屏播放设备信息
        /// </summary>
        private string maxPlayInfo;
        #endregion
        #region "方法"

        /// <summary>
        /// 重写
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created container; the controls this class builds in code are
            // not added to it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The refresh timer is created in LoadUserControls and never added to components, so
            // it needs its own Dispose here. Otherwise it would keep ticking and calling
            // AppContext after the control is gone.
            if (disposing && refreshTimer != null)
            {
                refreshTimer.Dispose();
            }
            // Base disposal runs last, after this class has released its own resources.
            base.Dispose(disposing);
        }
        #region "初始化和子控件事件"
        /// <summary>
        /// 初始化窗体控件
        /// </summary>
        private void InitializeUserControl()
        {
            // Must run before the callback registration and LoadSettingInfo, because both rely on
            // viewportLayoutUserControl, the camera list and the mode control.
            LoadUserControls();
            //设置全局回调函数
            videoPlayerTutkGlobalCallBack = VideoPlayerCallBack;
            // The delegate handed to the native library is also kept in the
            // videoPlayerTutkGlobalCallBack field. That field holds a reference for the life of
            // the control, so the garbage collector cannot reclaim a delegate native code may
            // still call. The two zero arguments are passed through as given.
            InteropConstants.VideoPlayerTutk_SetGlobalCb(videoPlayerTutkGlobalCallBack, 0, 0);
            // The saved panes log in on pool threads that Invoke onto this control, which needs its
            // window handle for that.
            CreateHandle();
            //加载设置信息
            LoadSettingInfo();
        }
        /// <summary>
        /// 加载控制面板队用户空间
        /// </summary>
        private void LoadUserControls()
        {
            //注册ViewPort面板控件
            viewportLayoutUserControl = new ViewportLayoutUserControl();
            // Row 0 of tlpCameraVideoList is the 100% row, so the pane grid takes all height left
            // over by the bottom row.
            viewportLayoutUserControl.Dock = DockStyle.Fill;
            // Column 0, row 0: the designer leaves this cell empty and puts the WPF host in row 1.
            tlpCameraVideoList.Controls.Add(viewportLayoutUserControl, 0, 0);
            // These five handlers are the only way the pane grid reaches this control: close
            // button, drag-drop of a camera, double-click to maximise, retry/wake refresh, and PIN
            // confirmation.
            viewportLayoutUserControl.ViewportButtonCloseClick += viewportLayoutUserControl_ViewportButtonCloseClick;
            viewportLayoutUserControl.ViewportDropAction += viewportLayoutUserControl_ViewportDropAction;
            viewportLayoutUserControl.MaxViewportDoubleClick += viewportLayoutUserControl_MaxViewportDoubleClick;
            viewportLayoutUserControl.OnRefresh += viewportLayoutUserControl_OnRefresh;
            // Raised after the user enters a PIN on a pane's verification page; the handler goes
            // straight to OpenViewport.
            viewportLayoutUserControl.PasswordOK += viewportLayoutUserControl_PasswordOK;
            //注册“摄像头列表”面板
            cameraImageListUserControl = new CameraImageListUserControl();
            // The camera list is a WPF control hosted in the bottom 150-pixel row.
            // DisplayCameraList puts it back there after the toolbar has taken its place.
            ehCameraImageList.Child = cameraImageListUserControl;
            // A click in the list reaches cameraImageListUserControl_onCameraSelected, which picks
            // the next free pane.
            cameraImageListUserControl.onCameraSelected += cameraImageListUserControl_onCameraSelected;
            //注册“单独视频播放区域“
            videoPlayerToolBarUserControl = new VideoPlayerToolBarUserControl();
            // The toolbar is created now but not shown. It only replaces the camera list in
            // ehCameraImageList while a pane is maximised.
            videoPlayerToolBarUserControl.CancelSinglePlay += videoPlayerToolBarUserControl_CancelSinglePlay;
            // The toolbar's mute button drives SetAudioStatus, which calls the device on a pool
            // thread.
            videoPlayerToolBarUserControl.SetAudioStatus += videoPlayerToolBarUserControl_SetAudioStatus;

            //注册“播放窗口模式”控件
            playSetModeUserControl = new PlaySetModeUserControl();
            // Layout buttons raise SetLayoutMode, handled by playSetModeUserControl_SetLayoutMode.
            playSetModeUserControl.SetLayoutMode += playSetModeUserControl_SetLayoutMode;
            // This host is built in code rather than by the designer; it fills the 58-pixel panel
            // docked at the top.
            ehPlaySetMode = new ElementHost();
            ehPlaySetMode.Dock = DockStyle.Fill;
            ehPlaySetMode.Child = playSetModeUserControl;
            // panelPlaySetMode is hidden while a pane is maximised and shown again on restore.
            panelPlaySetMode.Controls.Add(ehPlaySetMode);

            //定时刷新摄像头列表在线和休眠状态
            refreshTimer = new System.Windows.Forms.Timer();
            // 60000 ms, so the device list and the opened cameras' images are refreshed once a
            // minute.
            refreshTimer.Interval = refreshInterval;
            refreshTimer.Tick += refreshTimer_Tick;
            // A Windows Forms timer, so each Tick runs on the UI thread.
            refreshTimer.Start();
        }
        /// <summary>
        /// 播放窗口布局事件
        /// </summary>
        /// <param name="layoutMode"></param>
        void playSetModeUserControl_SetLayoutMode(LayoutModeEnum layoutMode)
        {
            //点击的窗口布局方式与目前布局方式一致，不触发操作
            if (viewportLayoutUserControl.LayoutMode == layoutMode)
            {
                // Choosing the current layout again leaves every pane and its video as it is.
                return;
            }
            //当在打开过程中时，全部关闭，并提醒用户
            List<ViewportUserControl> viewports = viewportLayoutUserControl.ViewportList.ToList();
            // The layout is only changed if no pane is still opening. A single Opening pane shows
            // the warning and cancels the whole change, so no pane is closed or hidden.
            foreach (ViewportUserControl subViewport in viewports)
            {
                if (subViewport.Status == ViewportStatusEnum.Opening)
                {
                    MessageBox.Show("正在打开视频，请稍候重试。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
             
            // Sets the grid arrangement first; the switch then decides which panes stay visible
            // and which have their video closed and are hidden.
            viewportLayoutUserControl.SetLayoutMode(layoutMode);
            // Nine has no case, so no pane is hidden or closed when switching to it.
            switch (layoutMode)
            {
                // Single keeps pane 0 and closes and hides panes 1 to 8.
                case LayoutModeEnum.Single:
                    viewports[0].IsVisible = true;
                    for (int i = 1; i < 9; i++)
                    {
                        SetCloseAndHideViewport(viewports[i]);
                    }
                    break;
                // Double keeps panes 0 and 1 and closes and hides panes 2 to 8.
                case LayoutModeEnum.Double:
                    for (int i = 0; i < 2; i++)
                    {
                        viewports[i].IsVisible = true;
                    }
                    for (int i = 2; i < 9; i++)
                    {
                        SetCloseAndHideViewport(viewports[i]);
                    }
                    break;
                // Quad keeps panes 0, 1, 3 and 4 visible; panes 2 and 5 to 8 are closed and
                // hidden.
                case LayoutModeEnum.Quad:
                    viewports[0].IsVisible = true;
                    viewports[1].IsVisible = true;
                    viewports[3].IsVisible = true;
                    viewports[4].IsVisible = true;
                    SetCloseAndHideViewport(viewports[2]);
                    for (int i = 5; i < 9; i++)
                    {
                        SetCloseAndHideViewport(viewports[i]);
                    }
                    break;
                // Six keeps panes 0 to 5 and closes and hides panes 6 to 8.
                case LayoutModeEnum.Six:
                    for (int i = 0; i < 6; i++)
                    {
                        viewports[i].IsVisible = true;
                    }
                    for (int i = 6; i < 9; i++)
                    {
                        SetCloseAndHideViewport(viewports[i]);
                    }
                    break;
            }
            // Clears every pane's selection once the new layout is in place.
            viewportLayoutUserControl.SetViewportListUnSelected();
        }
        
        /// <summary>
        /// "摄像头设备列表"触发选择
        /// </summary>
        /// <param name="selected"></param>
        void cameraImageListUserControl_onCameraSelected(object sender, IPCameraViewModel selected)
        {
            // A camera already shown in some pane is not opened twice. IsOpendVideo selects that
            // pane instead, then this handler returns.
            if (IsOpendVideo(selected))
            {
                return;
            }
            // The layout control decides which pane receives the camera; null means none is
            // available and the click is ignored.
            ViewportUserControl selectedViewport = viewportLayoutUserControl.GetSelectedNextViewport();

            if (selectedViewport == null)
            {
                return;
            }
            // A pane still opening is left alone, so two logins never race for the same pane.
            if (selectedViewport.Status == ViewportStatusEnum.Opening)
            {
                return;
            }
            // Only the target pane ends up selected before the open starts.
            viewportLayoutUserControl.SetViewportListUnSelected();
            selectedViewport.IsSelected = true;
            // OpenViewportVideo checks IsOpendVideo again, closes whatever the pane was showing
            // and may show the PIN prompt instead of opening.
            OpenViewportVideo(selectedViewport, selected);
        }

        /// <summary>
        /// 摄像头列表视频关闭按钮Click事件Handler
        /// </summary>
        /// <param name="viewport"></param>
        private void viewportLayoutUserControl_ViewportButtonCloseClick(ViewportUserControl viewport)
        {
            //关闭视频，如果播放时间不为空，说明之前已经打开了视频，记录播放时间也从这里记录
            if (viewport.DataSource.Type == DataSourceTypeEnum.Video)
            {
                // Play time is only logged for a pane that reached Opened, because only then did
                // the callback add a start entry to dicPlayTime.
                if (viewport.Status == ViewportStatusEnum.Opened)
                {
                    WritePlayVideoTime(viewport);
                }
                // Closes asynchronously, so device logout does not block the UI thread.
                CloseVideo(viewport, true);
            }
            //如果"单独视频播放区域显示"，则要设置显示“摄像头列表”
            if (viewportLayoutUserControl.maxmizedViewport != null)
            {
                // Closing a maximised pane ends the full-screen session. Its duration is logged,
                // the camera list comes back in the bottom row and the grid is restored.
                WriteMaxPlayTime();
                DisplayCameraList();
                viewportLayoutUserControl.RestoreMaxmizedViewport();
            }
            // Shown in every case, since maximising hides it.
            panelPlaySetMode.Visible = true;
        }
        /// <summary>
        /// 摄像头列运拖拽视频触发OpenViewport
        /// </summary>
        /// <param name="selectedViewport"></param>
        /// <param name="selected"></param>
        void viewportLayoutUserControl_ViewportDropAction(ViewportUserControl selectedViewport, IPCameraViewModel selected)
        {
            // Logs the drag-and-drop before acting on it, including drops on a pane that is still
            // opening.
            logger.Info(AppConstants.LOGUIACTIONLOG + "进行拖拽操作");
            // Drops on a pane that is still opening are ignored. Unlike a list click, the pane
            // here is whatever pane received the drop.
            if (selectedViewport.Status == ViewportStatusEnum.Opening)
            {
                return;
            }
            // Re-checks whether the camera is already open elsewhere, and if so selects that pane
            // instead of opening a second stream.
            OpenViewportVideo(selectedViewport, selected);
        }
        /// <summary>
        /// 摄像头列运双击视频触发MaxViewportDoubleClick
        /// </summary>
        /// <param name="viewport"></param>
        void viewportLayoutUserControl_MaxViewportDoubleClick(ViewportUserControl viewport)
        {
            // Repaints before layout is suspended; the row changes below are applied together at
            // ResumeLayout.
            tlpCameraVideoList.Refresh();
            tlpCameraVideoList.SuspendLayout();
            //通过视频Viewport找到对应的摄像头对象
            VideoDataSource videDataSource = viewport.DataSource as VideoDataSource;
            // A pane with no VideoDataSource gives a null camera. That only matters on the restore
            // path, where SetAudioStatus receives it.
            IPCameraViewModel selected = videDataSource == null ? null : AppContext.Context.IPCameraList.FirstOrDefault(c => c.ID == videDataSource.DeviceID);

            // With maxmizedViewport null, this is the restore path: close the full-screen timing,
            // bring back the mode bar and camera list, and mute the camera's audio. Otherwise the
            // maximise path below runs.
            if (viewportLayoutUserControl.maxmizedViewport == null)
            {
                // The full-screen session started at the later assignment of maxPlayTime is logged
                // here.
                WriteMaxPlayTime();
                //展示摄像头列表
                panelPlaySetMode.Visible = true;
                DisplayCameraList();
                //停止音频播放
                SetAudioStatus(false, selected);
                // The pane just restored stays selected in the grid.
                viewport.IsSelected = true;
            }
            else
            {
                // Start of the full-screen session; WriteMaxPlayTime later logs Now minus this
                // value.
                maxPlayTime = System.DateTime.Now;
                // Empty string for a pane without a video source; otherwise device ID and name,
                // used only in the duration log line.
                maxPlayInfo = videDataSource == null ? "" : "设备ID：" + videDataSource.DeviceID + "设备名称：" + videDataSource.Name;

                //设置视频区域占满剩余空间
                tlpCameraVideoList.RowStyles[0].SizeType = SizeType.Percent;
                // The top row keeps 100% of the leftover height and so grows when the bottom row
                // shrinks.
                tlpCameraVideoList.RowStyles[0].Height = 100f;
                //设置下方区域占用高为50
                tlpCameraVideoList.RowStyles[1].SizeType = SizeType.Absolute;
                // The bottom row goes from 150 to 50 pixels, enough for the toolbar rather than
                // the thumbnail list.
                tlpCameraVideoList.RowStyles[1].Height = 50f;
                // An empty pane is maximised without a toolbar. The mode bar stays visible, and
                // the camera list remains in the 50-pixel row.
                if (viewport.DataSource == null)
                {
                    tlpCameraVideoList.ResumeLayout(true);
                    return;
                }
                // Hidden while maximised, so layout changes cannot be made during full-screen
                // play.
                panelPlaySetMode.Visible = false;
                //初始化视频播放工具栏
                videoPlayerToolBarUserControl.Init(selected);
                //在下方区域显示视频播放工具栏
                ehCameraImageList.Child = videoPlayerToolBarUserControl;
            }
            // Applies the row size changes in one layout pass.
            tlpCameraVideoList.ResumeLayout(true);
        }


        /// <summary>
        /// 取消"摄像头播放面板控制区"单独播放的触发事件Handler
        /// </summary>
        /// <param name="sender"></param>
        void videoPlayerToolBarUserControl_CancelSinglePlay(object sender)
        {
            // The same steps as the restore path of the double-click: log full-screen time, show
            // the mode bar and camera list, and restore the grid.
            WriteMaxPlayTime();
            panelPlaySetMode.Visible = true;
            //展示摄像头列表
            DisplayCameraList();
            viewportLayoutUserControl.RestoreMaxmizedViewport();
        }
        /// <summary>
        /// 开启或者关闭音频
        /// </summary>
        /// <param name="isOpen"></param>
        void videoPlayerToolBarUserControl_SetAudioStatus(bool isOpen, IPCameraViewModel ipCamera)
        {
            // Forwards the toolbar's mute toggle with the camera the toolbar was initialised with.
            SetAudioStatus(isOpen, ipCamera);
        }
        /// <summary>
        /// 定时刷新设备信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // Runs every refreshInterval ms on the UI thread, so both calls block the UI while
            // they run.
            AppContext.Context.RefreshDeviceList();
            // Runs after the device list refresh, so it works on current device data.
            AppContext.Context.RefreshOpenedCameraImage();
        }
        /// <summary>
        /// 播放窗口刷新触发
        /// </summary>
        /// <param name="selectedViewport"></param>
        /// <param name="isSleep"></param>
        void viewportLayoutUserControl_OnRefresh(ViewportUserControl selectedViewport, bool isSleep)
        {
            // Nothing to retry on an empty pane.
            if (selectedViewport == null || selectedViewport.DataSource == null)
            {
                return;
            }
            // The camera is found again by device ID, so a device removed from the list since the
            // pane opened is not reopened.
            VideoDataSource videoDataSource = selectedViewport.DataSource as VideoDataSource;
            IPCameraViewModel selected = null;
            if (!AppContext.Context.GetIPCameraViewModelByID(videoDataSource.DeviceID, out selected))
            {
                return;
            }
            // Clears the error overlay and reopens the pane on the UI thread before the background
            // login starts. The user sees the loading state at once.
            selectedViewport.CloseSetErrorMessage();
            selectedViewport.Open(videoDataSource);
            // Login and stream open can block, so they run on a pool thread; isSleep switches
            // LoginDeviceOpenVideo from an online check to a wake-up request.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    LoginDeviceOpenVideo(selectedViewport, selected, isSleep);
                }
                catch (Exception ex)
                {
                    // Exceptions on the pool thread would otherwise go unobserved, so they are
                    // logged here.
                    logger.ErrorFormat("刷新，打开视频异常:{0}", ex);
                }
            });
        }

        void viewportLayoutUserControl_PasswordOK(ViewportUserControl viewport, IPCameraViewModel ipCamera)
        {
            // Removes the PIN page before the pane is opened.
            viewport.ClosePasswordVerification();
            // Calls OpenViewport rather than OpenViewportVideo, which would see PinCodeStatus Use
            // again and show the prompt a second time. The PIN entered is read later from the
            // pane's PinCode in GetPasswordInfo.
            OpenViewport(viewport, ipCamera);
        }

        #endregion
        #region "加载和保存设置"
        /// <summary>
        /// 加载实时预览设置界面
        /// </summary>
        private void LoadSettingInfo()
        {
            //如果设置文件不存在，则以默认四窗口显示
            if (!File.Exists(settingFilePath))
            {
                //设置“摄像头列表”面板显示
                playSetModeUserControl.SetLayoutModeRadioButton(LayoutModeEnum.Quad);
                // Without a settings file the radio button and the grid both start in Quad and no
                // camera is opened.
                viewportLayoutUserControl.SetLayoutMode(LayoutModeEnum.Quad);
                return;
            }
            //从记录文件中“播放窗口“及”播放摄像头列表“
            SetingModel setInfo = new SetingModel();
            // A file that cannot be parsed is handled in the catch block below, and loading
            // continues with the layout set there.
            try
            {
                // XmlHelp deserialises into the runtime type of the empty model, so the result is
                // cast back to SetingModel.
                setInfo = (SetingModel)XmlHelp.XmlDeserialize(settingFilePath, setInfo.GetType());
                List<ViewportUserControl> viewports = viewportLayoutUserControl.ViewportList.ToList();
            }
            catch (Exception ex)
            {
                // Used only when deserialisation fails; the switch below then applies Quad.
                setInfo.LayoutMode = (int)LayoutModeEnum.Quad;
                // The exception is logged with the message, and the start carries on instead of
                // failing.
                logger.Error("加载Seting.data异常", ex);
                // A file that cannot be read is deleted, so the next start falls back to the
                // default layout. This time the Quad layout is applied and no panes are reopened.
                File.Delete(settingFilePath);
            }
            //设置“摄像头列表”面板显示
            LayoutModeEnum layouteModel = (LayoutModeEnum)setInfo.LayoutMode;
            // The radio button and the grid are always set together so they agree. A stored value
            // outside these five cases changes neither.
            switch (layouteModel)
            {
                case LayoutModeEnum.Single:
                    playSetModeUserControl.SetLayoutModeRadioButton(LayoutModeEnum.Single);
                    viewportLayoutUserControl.SetLayoutMode(LayoutModeEnum.Single);
                    break;
                case LayoutModeEnum.Double:
                    playSetModeUserControl.SetLayoutModeRadioButton(LayoutModeEnum.Double);
                    viewportLayoutUserControl.SetLayoutMode(LayoutModeEnum.Double);
                    break;
                case LayoutModeEnum.Quad:
                    playSetModeUserControl.SetLayoutModeRadioButton(LayoutModeEnum.Quad);
                    viewportLayoutUserControl.SetLayoutMode(LayoutModeEnum.Quad);
                    break;
                case LayoutModeEnum.Six:
                    playSetModeUserControl.SetLayoutModeRadioButton(LayoutModeEnum.Six);
                    viewportLayoutUserControl.SetLayoutMode(LayoutModeEnum.Six);
                    break;
                case LayoutModeEnum.Nine:
                    playSetModeUserControl.SetLayoutModeRadioButton(LayoutModeEnum.Nine);
                    viewportLayoutUserControl.SetLayoutMode(LayoutModeEnum.Nine);
                    break;
            }
            //设置视频播放
            foreach (var item in setInfo.ViewportListInfo)
            {
                // Panes are matched by control Name, so renaming a pane makes its saved entry
                // match nothing and be skipped.
                ViewportUserControl subViewPort = viewportLayoutUserControl.ViewportList.FirstOrDefault(v => v.Name == item.ViewportName);
                if (subViewPort != null)
                {
                    // Visibility and selection are restored whether or not a camera is reopened.
                    subViewPort.IsVisible = item.IsVisible;
                    subViewPort.IsSelected = item.IsSelected;
                    IPCameraViewModel ipCamera;
                    // Only devices still known to AppContext are reopened. A camera with PIN
                    // protection shows its prompt instead of playing.
                    if (!string.IsNullOrEmpty(item.DeviceID) && AppContext.Context.GetIPCameraViewModelByID(item.DeviceID, out ipCamera))
                    {
                        // Goes through the normal open path, so the stream starts on a pool thread
                        // and LoadSettingInfo does not wait for it.
                        OpenViewportVideo(subViewPort, ipCamera);
                    }
                }
            }
        }
        /// <summary>
        /// 保持设置窗口
        /// </summary>
        public void SaveSettingInfo()
        {
            // Captures the current layout and, for each pane, its name, visibility, selection and
            // the device it shows, for LoadSettingInfo to restore.
            SetingModel saveSetInfo = new SetingModel();
            //播放窗口设置
            saveSetInfo.LayoutMode = (int)viewportLayoutUserControl.LayoutMode;
            // One ViewportInfo per pane, in ViewportList order, hidden panes included.
            foreach (ViewportUserControl subViewport in viewportLayoutUserControl.ViewportList)
            {
                ViewportInfo subViewportInfo = new ViewportInfo();
                subViewportInfo.IsSelected = subViewport.IsSelected;
                subViewportInfo.IsVisible = subViewport.IsVisible;
                subViewportInfo.ViewportName = subViewport.Name;
                // Empty panes keep a null DeviceID, which LoadSettingInfo skips.
                if (subViewport.DataSource != null)
                {
                    // A pane awaiting a PIN also has a data source, so its device is saved and
                    // prompts again on the next start.
                    subViewportInfo.DeviceID = (subViewport.DataSource as VideoDataSource).DeviceID;
                }
                saveSetInfo.ViewportListInfo.Add(subViewportInfo);
            }

            // Overwrites Setting.data in the application start-up folder.
            XmlHelp.XmlSerialize(settingFilePath, saveSetInfo);
        }
        /// <summary>
        /// 关闭所有已打开的视频
        /// </summary>
        public void CloseAllVideo()
        {
            // Only panes that reached Opened are closed; panes that are opening or failed are left
            // as they are.
            foreach (ViewportUserControl viewport in viewportLayoutUserControl.ViewportList)
            {
                if (viewport != null && viewport.Status == ViewportStatusEnum.Opened)
                {
                    // Closes synchronously, so every device is logged out before this method
                    // returns.
                    CloseVideo(viewport, false);
                }
            }
        }
        #endregion
        /// <summary>
        /// 关闭当前设备视频连接
        /// </summary>
        private void CloseVideo(ViewportUserControl viewport, bool isAsync = true)
        {
            // Panes without a video source have nothing to close.
            VideoDataSource videoDataSource = viewport.DataSource as VideoDataSource;
            if (videoDataSource == null)
            {
                return;
            }
            // A pane showing the PIN prompt has no device session yet, so only the prompt is
            // dismissed.
            if (viewport.Status == ViewportStatusEnum.PasswordVerification)
            {
                viewport.ClosePasswordVerification();
                return;
            }
            IPCameraViewModel ipCamera;
            // The camera is looked up by the pane's device ID. If it is no longer listed, only a
            // warning is logged and the pane is not closed.
            if (AppContext.Context.GetIPCameraViewModelByID(videoDataSource.DeviceID, out ipCamera))
            {
                // Marked Closed before the device calls, so the UI shows the camera as closed at
                // once, even when teardown runs later on a pool thread.
                ipCamera.VideoStatus = VideoStatusEnum.Closed;
                ////关闭Viewport
                viewport.Close();
                logger.InfoFormat("关闭视频，设备ID:{0}，设备名称{1}", ipCamera.ID, ipCamera.Name);
                ////关闭视频和登出设备操作需要异步执行
                if (isAsync)
                {                    
                    // Teardown can block, so by default it runs on a pool thread.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // Taking the pane's LockView means teardown waits for any
                            // LoginDeviceOpenVideo still running for this pane, and a new open
                            // waits for this teardown.
                            lock (viewport.LockView)
                            {
                                //关闭声音
                                if (ipCamera.AudioStatus == AudioStatusEnum.Opened)
                                {
                                    // Order is audio, then video, then logout, so each stream is
                                    // stopped before the session it depends on ends.
                                    AppContext.Context.DeviceCloseAudio(ipCamera);
                                }
                                //关闭视频
                                AppContext.Context.DeviceCloseVideo(ipCamera);
                                //登出设备
                                AppContext.Context.LogoutDevice(ipCamera);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure at any step is logged, and the steps after it are skipped.
                            logger.ErrorFormat("关闭视频异常，异常信息为：{0}", ex);
                        }
                    });
                }
                else
                {
                    try
                    {
                        // The synchronous path takes the same lock and order, so CloseAllVideo
                        // returns only after every device is logged out.
                        lock (viewport.LockView)
                        {
                            //关闭声音
                            if (ipCamera.AudioStatus == AudioStatusEnum.Opened)
                            {
                                AppContext.Context.DeviceCloseAudio(ipCamera);
                            }
                            //关闭视频
                            AppContext.Context.DeviceCloseVideo(ipCamera);
                            //登出设备
                            AppContext.Context.LogoutDevice(ipCamera);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.ErrorFormat("关闭视频异常，异常信息为：{0}", ex);
                    }
                }
            }
            else
            {
                // The pane keeps its data source and state in this case.
                logger.WarnFormat("关闭视频失败, 不存在设备, DeviceID = {0}", videoDataSource.DeviceID);
            }
            //将摄像头状态设为关闭
            if (ipCamera != null)
            {
                // Set again in either branch; when the lookup failed and gave null, nothing is
                // set.
                ipCamera.VideoStatus = VideoStatusEnum.Closed;
            }
        }
        /// <summary>
        /// 通过视频Handler得到相应的Viewport
        /// </summary>
        /// <param name="pIMIhandle"></param>
        /// <returns></returns>
        private ViewportUserControl GetViewportByHandle(int pIMIhandle)
        {
            //可能最大化了摄像头
            IPCameraViewModel selected = AppContext.Context.IPCameraList.FirstOrDefault(c => c.PIMIhandle == pIMIhandle);
            // The maximised pane is taken only for its own camera; the panes left in the grid still
            // receive their cameras' callbacks through the loop below.
            VideoDataSource maxmizedDataSource = viewportLayoutUserControl.maxmizedViewport == null ? null : viewportLayoutUserControl.maxmizedViewport.DataSource as VideoDataSource;
            // The maximised pane is returned first when it shows the camera that owns this handle.
            if (maxmizedDataSource != null && selected != null && maxmizedDataSource.DeviceID == selected.ID)
            {
                return viewportLayoutUserControl.maxmizedViewport;
            }
            // Only visible panes are searched, so a hidden pane never receives a callback.
            List<ViewportUserControl> viewports = viewportLayoutUserControl.ViewportList.Where(v => v.IsVisible).ToList();
            foreach (ViewportUserControl viewport in viewports)
            {
                if (viewport.DataSource != null && viewport.DataSource is VideoDataSource)
                {
                    VideoDataSource videoDataSource = viewport.DataSource as VideoDataSource;
                    if (videoDataSource == null || selected == null)
                    {
                        break;
                    }

                    // Panes are matched by device ID rather than by handle, because the handle is
                    // stored on the camera, not on the pane.
                    if (selected.ID == videoDataSource.DeviceID)
                    {
                        
                        return viewport;
                    } 
                }
            }
            // Null tells VideoPlayerCallBack that no pane currently shows this camera.
            return null;
        }

        /// <summary>
        /// 通过设备信息得到视频数据源
        /// </summary>
        /// <param name="selected"></param>
        /// <returns></returns>
        private VideoDataSource GetVideoDataSource(string deviceID, string deviceName)
        {
            // A new source is built on each call; only DeviceID and Name are filled in.
            VideoDataSource videoDataSource = new VideoDataSource { DeviceID = deviceID, Name = deviceName };
            return videoDataSource;
        }
        /// <summary>
        /// 视频库回调
        /// </summary>
        /// <param name="pUserData">用户数据</param>
        /// <param name="pIMIhandle">视频句柄</param>
        /// <param name="globalInfoType">信息类型</param>
        /// <param name="tmpResv1">分辨率.x</param>
        /// <param name="tmpResv2">分辨率.y</param>
        private void VideoPlayerCallBack(int pUserData, int pIMIhandle, InteropConstants.GlobalInfoType globalInfoType, int tmpResv1, int tmpResv2)
        {
                // Reached through the global callback registered in InitializeUserControl, for
                // every player handle and event type.
                logger.InfoFormat(AppConstants.LOGUIACTIONLOG + "视频回调，句柄：{0}", pIMIhandle);
                //通过设备句柄得到设备
                IPCameraViewModel ipCamera = AppContext.Context.IPCameraList.FirstOrDefault(c => c.PIMIhandle == pIMIhandle);
                //通过设备句柄，找到对应的viewport
                ViewportUserControl selectedViewport = GetViewportByHandle(pIMIhandle);
                // A callback for a camera no pane shows is only logged; the visible panes and
                // their devices are listed to help trace the mismatch.
                if (selectedViewport == null)
                {
                    logger.InfoFormat(AppConstants.LOGUIACTIONLOG + "视频回调，没有合适的播放窗口，句柄：{0}", pIMIhandle);
                    List<ViewportUserControl> viewports = viewportLayoutUserControl.ViewportList.Where(v => v.IsVisible).ToList();
                    foreach (ViewportUserControl viewport in viewports)
                    {
                        if (viewport.DataSource != null && viewport.DataSource is VideoDataSource)
                        {
                            VideoDataSource videoDataSource = viewport.DataSource as VideoDataSource;
                            logger.InfoFormat(AppConstants.LOGUIACTIONLOG + "视频回调，没有合适的播放窗口，窗口信息：窗口名称：{0}， 设备ID：{1}", viewport.Name,videoDataSource.DeviceID);
                        }
                    }
                    return;
                }
                //加载视频库
                VideoFiller videoFiller = selectedViewport.Filler as VideoFiller;
                // The pane's VideoFiller is loaded on every event type, before the type is
                // checked.
                videoFiller.LoadVoideo();
                // A status event marks the pane as playing; the pane and camera state are changed
                // on the UI thread through BeginInvoke.
                if (globalInfoType == InteropConstants.GlobalInfoType.Global_Status)
                {
                    videoFiller.LoadVoideo();
                    // BeginInvoke returns at once, so the native callback does not wait for the UI
                    // thread.
                    this.BeginInvoke((Action)(delegate()
                    {
                    //设置状态
                    selectedViewport.Status = ViewportStatusEnum.Opened;
                    

                    //设置摄像头状态
                    selectedViewport.ConnectionNumber = 0;
                    // The camera is looked up again by handle inside the UI delegate, and the
                    // play-start entry uses that camera's ID.
                    IPCameraViewModel playingCamera = AppContext.Context.IPCameraList.FirstOrDefault(c => c.PIMIhandle == pIMIhandle);
                    // The start entry read by both WritePlayVideoTime overloads when the video
                    // closes or the device drops.
                    dicPlayTime.Add(new VideoInfo(playingCamera.ID, System.DateTime.Now));
                    logger.InfoFormat(AppConstants.TIMESTATISTICSLOG + "视频播放开始，设备ID：{0}, 设备名称：{1}", ipCamera.ID, ipCamera.Name);
                    
                    //打开视频后，获取最后图片
                    string cameraImage = AppContext.Context.CameraImagePath + "\\" + playingCamera.ID + ".jpg";
                    // A new snapshot is only taken once the old image file for this camera is
                    // deleted.
                    if (ClientUtils.DeleteCameraImage(cameraImage))
                    {
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                logger.DebugFormat("回调中截图-开始, 当前时间为：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                                // Capture runs on a pool thread; a return value of 0 counts as
                                // success.
                                int ret = InteropConstants.VideoPlayerTutk_Capture(pIMIhandle, cameraImage, 0);
                                logger.DebugFormat("回调中截图-结束, 当前时间为：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                                if (ret == 0)
                                {
                                    // Assigning null first makes CameraImage change twice, so
                                    // listeners see a change even though the file path is the same
                                    // as before.
                                    ipCamera.CameraImage = null;
                                    ipCamera.CameraImage = cameraImage;
                                }
                                else
                                {
                                    logger.ErrorFormat("截图失败, code = {0}", ret);
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.ErrorFormat("截图异常，异常信息为：{0}" , ex);
                            }
                        });
                    }
                    }));
                }
                // A resolution change; tmpResv1 and tmpResv2 are the new width and height.
                if (globalInfoType == InteropConstants.GlobalInfoType.Global_DynamicChange)
                {
                    // This case runs directly on the calling thread, not through BeginInvoke.
                    Size newSize = new Size(tmpResv1, tmpResv2);
                    selectedViewport.PlayerSize = newSize;
                    videoFiller.SetVideoPanelSize(newSize);
                    // The resolution report is logged as the end of the open operation, and
                    // WriteOpenVideoTime measures from the first attempt in dicOpenTime.
                    logger.InfoFormat(AppConstants.LOGUIACTIONLOG + "打开视频操作结束，设备ID：{0}, 设备名称：{1}", ipCamera.ID, ipCamera.Name);
                    //写入视频打开时间
                    WriteOpenVideoTime(ipCamera);
                    // Returns so the disconnect check below is skipped.
                    return;
                }
                // A disconnect marks the pane failed, tears down the device and may reconnect.
                if (globalInfoType == InteropConstants.GlobalInfoType.Global_DevDisconnect)
                {
                    logger.InfoFormat("设备掉线");
                    videoFiller.LoadVoideo();
                    // State changes run on the UI thread; teardown and reconnect then move to a
                    // pool thread.
                    this.BeginInvoke((Action)(delegate()
                    {                    

                        //设置状态
                        selectedViewport.Status = ViewportStatusEnum.OpenFail;
                        // The camera shows OpenFail until teardown resets it to Closed.
                        ipCamera.VideoStatus = VideoStatusEnum.OpenFail;
                        logger.InfoFormat("设备掉线，设备ID{0}， 设备名称{1}", ipCamera.ID, ipCamera.Name);
                        //写入掉线时间
                        WritePlayVideoTime(ipCamera);
                        // Teardown and reconnect block, so they run off the UI thread.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                // Counts disconnects since the last status event, which resets the
                                // count to 0. Example: three drops in a row give 1, 2, 3 and each
                                // reconnects; a fourth gives 4 and stops.
                                selectedViewport.ConnectionNumber = selectedViewport.ConnectionNumber + 1;

                                //关闭声音
                                if (ipCamera.AudioStatus == AudioStatusEnum.Opened)
                                {
                                    AppContext.Context.DeviceCloseAudio(ipCamera);
                                }
                                //关闭视频
                                AppContext.Context.DeviceCloseVideo(ipCamera);
                                //登出设备
                                AppContext.Context.LogoutDevice(ipCamera);

                                // The status is still OpenFail here, so the offline message is
                                // shown. Setting Closed first would make OpenFailSetStatus return
                                // early.
                                OpenFailSetStatus(selectedViewport, ipCamera, AppConstants.CODE_DEVICE_OFFLINE_);
                                //设置状态
                                selectedViewport.Status = ViewportStatusEnum.Closed;
                                ipCamera.VideoStatus = VideoStatusEnum.Closed;
                                //小于3次连接重新连接
                                if (selectedViewport.ConnectionNumber <= 3)
                                {
                                    // Reconnects while ConnectionNumber is at most 3, that is up
                                    // to three tries between status reports.
                                    System.Action action = () =>
                                    {
                                        selectedViewport.CloseSetErrorMessage();
                                        //打开设备
                                        selectedViewport.Open(selectedViewport.DataSource);
                                        string msg = "正在尝试第" + selectedViewport.ConnectionNumber + "次连接";
                                        logger.InfoFormat(msg);
                                        selectedViewport.SetLoadinShowMessage(msg);
                                    };
                                    // Invoke waits until the pane is reopened and shows the retry
                                    // message before the login starts on this thread.
                                    this.Invoke(action);
                                   
                                    // Runs on this pool thread and takes the pane's lock, so it
                                    // waits for any close still running.
                                    LoginDeviceOpenVideo(selectedViewport, ipCamera, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.ErrorFormat("掉线，关闭视频异常，异常信息为：{0}", ex);
                            }
                        });
                    }));
                }
        }
        /// <summary>
        /// 设置密码验证
        /// </summary>
        /// <param name="selectedViewport"></param>
        /// <param name="selected"></param>
        private void ShowPasswordVerification(ViewportUserControl selectedViewport, IPCameraViewModel selected)
        {
            // A zero title height leaves room for the verification page.
            selectedViewport.SetTitleHeight(0);
            // This status makes CloseVideo only dismiss the prompt, without logging out a device.
            selectedViewport.Status = ViewportStatusEnum.PasswordVerification;
            // The data source is set before any connection, so IsOpendVideo treats the camera as
            // open and SaveSettingInfo saves its device ID.
            selectedViewport.DataSource = GetVideoDataSource(selected.ID, selected.Name);
            //播放验证页面
            selectedViewport.ShowPasswordVerification(selectedViewport, selected);
        }
        /// <summary>
        /// 判断视频是否已经打开
        /// </summary>
        /// <param name="selected"></param>
        /// <returns></returns>
        private bool IsOpendVideo(IPCameraViewModel selected)
        {
            // Checks every pane, hidden ones included.
            IEnumerable<ViewportUserControl> viewports = viewportLayoutUserControl.ViewportList;
            bool result = false;
            foreach (ViewportUserControl viewport in viewports)
            {
                // A pane waiting for a PIN counts as open, since its data source is already set.
                if (viewport.DataSource != null && viewport.DataSource.Type == DataSourceTypeEnum.Video && (viewport.DataSource as VideoDataSource).DeviceID == selected.ID)
                {
                    // Finding the camera also selects its pane, so callers can return at once.
                    viewportLayoutUserControl.SelectViewport(viewport);
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// 打开Viewport
        /// </summary>
        /// <param name="selectedViewport"></param>
        /// <param name="selected"></param>
        private void OpenViewportVideo(ViewportUserControl selectedViewport, IPCameraViewModel selected)
        {
            // The same check the list handler makes, repeated for drag-drop and restore from
            // settings.
            if (IsOpendVideo(selected))
            {
                return;
            }
            //如果视频已打开或者出错状态
            if (selectedViewport.Status == ViewportStatusEnum.Opened ||
                selectedViewport.Status == ViewportStatusEnum.OpenFail)
            {
                // A playing or failed pane is closed first, so its device is logged out before a
                // new camera takes it.
                if (selectedViewport.DataSource.Type == DataSourceTypeEnum.Video)
                {
                    CloseVideo(selectedViewport, true);
                }
            }
            //如果设备开启视频加密，则弹出密码验证界面
            if (selected.PinCodeStatus == PinCodeStatusEnum.Use)
            {
                //弹出密码验证界面
                ShowPasswordVerification(selectedViewport, selected);
                // Opening continues only after the PIN is confirmed, through
                // viewportLayoutUserControl_PasswordOK.
                return;
            }
            // Without PIN protection, the pane is opened straight away.
            OpenViewport(selectedViewport, selected); 
        }

        /// <summary>
        /// 打开窗口，获取密码，连接设备，根据设备连接结果，打开或关闭视频
        /// </summary>
        /// <param name="selectedViewport"></param>
        /// <param name="selected"></param>
        private void OpenViewport(ViewportUserControl selectedViewport, IPCameraViewModel selected)
        {
            // The pane is opened on the UI thread first; a non-zero code is logged and no login is
            // started.
            int ret = selectedViewport.Open(GetVideoDataSource(selected.ID, selected.Name));
            if (ret != 0)
            {
                logger.WarnFormat("打开Viewport失败, code = {0}", ret);
                return;
            }

            // The blocking login and stream open run on a pool thread; the callback later reports
            // whether playback began.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    LoginDeviceOpenVideo(selectedViewport, selected, false);
                }
                catch (Exception ex)
                {
                    logger.ErrorFormat("打开视频异常，异常信息为：{0}", ex);
                }
            });
        }

        /// <summary>
        /// Returns false and shows a connection error when the server gives no password or a failed
        /// status; on success the password is cached on the pane and the camera.
        /// </summary>
        private bool GetPasswordInfo(ViewportUserControl selectedViewport, IPCameraViewModel selected, out ConnectionPassword connectionPassword)
        {
            ConnectionPassword password = new ConnectionPassword();
            if (string.IsNullOrEmpty(selectedViewport.PinCode))
            {
                // Without a PIN on the pane, null is passed in place of the PIN.
                password = AppContext.Context.DataAccessor.GetConnectionPassword(selected.ID, null);
            }
            else
            {
                password = AppContext.Context.DataAccessor.GetConnectionPassword(selected.ID, selectedViewport.PinCode);
            }
            connectionPassword = password;
            if (password == null || password.Ret == PasswordRequestStatus.Faild)
            {
                // A failed password lookup drops the open-time entry, so a later attempt starts a
                // new measurement.
                RemoveOpenTimeItem(selected.ID);
                logger.WarnFormat("获取设备密码错误, deviceID:{0}", selected.ID);
                OpenFailSetStatus(selectedViewport, selected, AppConstants.CODE_DEVICE_CONNECT_ERROR);
                return false;
            }
            // Cached on the pane, so later opens of this pane skip the server request until a
            // wrong-password login forces a new one.
            selectedViewport.Password = password;
            selected.Password = password.Password;
            // The P2PID from the server becomes the camera's UID for the following LoginDevice
            // call.
            selected.cszUID = password.P2PID;

            return true;
        }

        /// <summary>
        /// Blocking work run on pool threads. Each failure ends in OpenFailSetStatus, and success
        /// only starts the stream: playback is confirmed by the Global_Status callback.
        /// </summary>
        private void LoginDeviceOpenVideo(ViewportUserControl selectedViewport, IPCameraViewModel selected, bool isSleep = false)
        {
            try
            {
                //一个窗口打开视频操作需要加锁，等待当前窗口视频打开结束时释放锁
                lock (selectedViewport.LockView)
                {
                    //判断设备是否上线
                    if (isSleep)
                    {
                        // A sleeping camera is woken rather than checked; failing to wake it shows
                        // the sleep-failure message.
                        if (!AppContext.Context.DeviceAwaken(selected.ID))
                        {
                            OpenFailSetStatus(selectedViewport, selected, AppConstants.CODE_DEVICE_SLEEP_FAILD);
                            return;
                        }

                    }
                    else
                    {
                        // An offline camera fails at once with the sleep code, before any password
                        // or login work.
                        if (!AppContext.Context.IsDeviceOnLine(selected.ID))
                        {
                            OpenFailSetStatus(selectedViewport, selected, AppConstants.CODE_DEVICE_SLEEP);
                            return;
                        }
                    }
                    // Only the first attempt is timestamped. Retries and reconnects keep the
                    // original start, so the logged open time covers every try. Panes open on
                    // several pool threads at once, so the list is locked.
                    lock (dicOpenTime)
                    {
                        if (!dicOpenTime.Any(v => v.Key == selected.ID))
                        {
                            dicOpenTime.Add(new VideoInfo(selected.ID, System.DateTime.Now));
                        }
                    }
                    // Logged after the open-time entry is recorded, on every attempt, retries
                    // included.
                    logger.InfoFormat(AppConstants.LOGUIACTIONLOG + "打开视频操作，设备ID：{0}, 设备名称：{1}", selected.ID, selected.Name);
                    //更新设备状态时间
                    selected.LastUpdate = System.DateTime.Now;
                    //从服务器获取密码
                    ConnectionPassword connectionPassword = new ConnectionPassword();
                    // A password cached on the pane is reused; otherwise it is fetched from the
                    // server, and failure ends the attempt.
                    if (selectedViewport.Password == null)
                    {
                        if (!GetPasswordInfo(selectedViewport, selected, out connectionPassword))
                        {
                            return;
                        }
                    }
                    else
                    {
                        connectionPassword = selectedViewport.Password;
                    }
                    // Copied onto the camera in both cases, because LoginDevice reads the
                    // credentials from the camera.
                    selected.Password = connectionPassword.Password;
                    selected.cszUID = connectionPassword.P2PID;
                    //连接设备，如果连接失败，则提示摄像头离线或者不在线
                    int ret = AppContext.Context.LoginDevice(selected);
                    // A user/password error may mean the cached password is stale. It is fetched
                    // again and the login tried once more; a failed fetch has already shown its
                    // error.
                    if (ret == AppConstants.CODE_USER_OR_PAW_ERROR)
                    {
                        if (GetPasswordInfo(selectedViewport, selected, out connectionPassword))
                        {
                            ret = AppContext.Context.LoginDevice(selected);
                        }
                        else
                        {
                            return;
                        }
                    }

                    // Covers both the first login and the retry: any non-zero code shows that
                    // code's message.
                    if (ret != 0)
                    {
                        RemoveOpenTimeItem(selected.ID);
                        logger.WarnFormat("登录设备失败, code:{0}, deviceID:{1}, p2pid:{2}", ret, selected.ID, connectionPassword.P2PID);
                        OpenFailSetStatus(selectedViewport, selected, ret);
                        return;
                    }
                    // The player handle belongs to a UI control, so it is read with a synchronous
                    // Invoke.
                    int videoHandle = 0;
                    this.Invoke((Action)(() =>
                    {
                        // A handle of 0 means no player surface, and the stream is not opened.
                        videoHandle = selectedViewport.GetVideoHandle();
                    }));

                    //打开视频
                    if (videoHandle != 0)
                    {
                        int retOpenVide;
                        // If opening the stream fails, the device is logged out again, so no login
                        // is left without a stream.
                        if ((retOpenVide = AppContext.Context.DeviceOpenVideo(selected, videoHandle)) != 0)
                        {
                            RemoveOpenTimeItem(selected.ID);
                            AppContext.Context.LogoutDevice(selected);
                            logger.WarnFormat("打开实时视频失败, code:{0}, deviceID:{1}", retOpenVide, selected.ID);
                            System.Action action = () =>
                            {
                                OpenFailSetStatus(selectedViewport, selected, retOpenVide);
                            };
                            // Posted without waiting; OpenFailSetStatus itself also posts its UI
                            // changes.
                            this.BeginInvoke(action);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("打开视频异常，异常信息为：{0}", ex);
            }
        }

        /// <summary>
        /// Removes the first open-time entry for a device, so the next attempt records a new start
        /// time.
        /// </summary>
        private void RemoveOpenTimeItem(string ipCameraID)
        {
            // Taken because panes open and fail on several pool threads at once.
            lock (dicOpenTime)
            {
                IEnumerable<VideoInfo> openTimes = dicOpenTime.Where(v => v.Key == ipCameraID);
                if (openTimes != null)
                {
                    dicOpenTime.Remove(openTimes.FirstOrDefault());
                }
            }
        }
        /// <summary>
        /// 设置窗口打开错误状态
        /// </summary>
        /// <param name="selectedViewport"></param>
        /// <param name="selected"></param>
        /// <param name="errorCode"></param>
        private void OpenFailSetStatus(ViewportUserControl selectedViewport, IPCameraViewModel selected, int errorCode)
        {
            // A pane already Closed, for example one the user closed, is not turned into an error
            // pane.
            if (selectedViewport.Status == ViewportStatusEnum.Closed)
            {
                return;
            }
          
            VideoFiller videoFiller = selectedViewport.Filler as VideoFiller;
            if (videoFiller != null)
            {
                // Loads the filler before the error overlay is shown, when the pane has a
                // VideoFiller.
                videoFiller.LoadVoideo();
            }
            // Safe to call from pool threads and the native callback, since the pane and camera
            // are changed inside BeginInvoke.
            this.BeginInvoke((Action)(() =>
            {
                // The message text comes from the error code; the code and device ID are handed to
                // the pane with it.
                selectedViewport.SetErrorMessage(AppConstants.GetMessage(errorCode), errorCode, selected.ID);
                
                selectedViewport.Status = ViewportStatusEnum.OpenFail;
                selected.VideoStatus = VideoStatusEnum.OpenFail;
            }));
        }

        /// <summary>
        /// 展示摄像头列表
        /// </summary>
        private void DisplayCameraList()
        {
            // Restores the bottom row to 150 pixels, undoing the 50-pixel row used while
            // maximised.
            tlpCameraVideoList.RowStyles[0].SizeType = SizeType.Percent;
            tlpCameraVideoList.RowStyles[0].Height = 100f;
            tlpCameraVideoList.RowStyles[1].SizeType = SizeType.Absolute;
            tlpCameraVideoList.RowStyles[1].Height = 150F;
            // Puts the camera list back in place of the toolbar in the WPF host.
            ehCameraImageList.Child = cameraImageListUserControl;
        }

        private void SetCloseAndHideViewport(ViewportUserControl viewport)
        {
            // Close runs asynchronously, so hiding does not wait for device logout.
            CloseVideo(viewport, true);
            viewport.IsVisible = false;
        }

        #region "设置音频状态"
        /// <summary>
        /// 设置音频状态
        /// </summary>
        /// <param name="isOpen"></param>
        private void SetAudioStatus(bool isOpen, IPCameraViewModel ipCamera)
        {
            //禁止页面的操作，操作后恢复
            videoPlayerToolBarUserControl.ButtonMute.IsEnabled = false;
            //设置声音需要异步执行
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    //逻辑处理
                    int ret = 0;
                    if (isOpen)
                    {
                        // Set to Opened before the device call and reverted on failure, so state
                        // reflects the request while it runs.
                        ipCamera.AudioStatus = AudioStatusEnum.Opened;
                        //打开声音

                        ret = AppContext.Context.DeviceOpenAudio(ipCamera);
                        if (ret != 0)
                        {
                            ipCamera.AudioStatus = AudioStatusEnum.Closed;
                        }
                    }
                    else
                    {
                        ipCamera.AudioStatus = AudioStatusEnum.Closed;
                        //关闭声音
                        ret = AppContext.Context.DeviceCloseAudio(ipCamera);
                    }
                    // The toolbar only changes its audio icon on success; otherwise the error
                    // message for the code is shown.
                    if (ret == 0)
                    {
                        if (isOpen)
                        {
                            videoPlayerToolBarUserControl.OpenAudio();
                        }
                        else
                        {
                            videoPlayerToolBarUserControl.CloseAudio();
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(AppConstants.GetMessage(ret), "提示");
                    }
                    //恢复按钮
                    System.Action action = () =>
                    {
                        videoPlayerToolBarUserControl.ButtonMute.IsEnabled = true;
                    };
                    // The mute button, disabled before the task started, is re-enabled on the UI
                    // thread once the request finishes.
                    this.BeginInvoke(action);
                }
                catch (Exception ex)
                {
                    logger.ErrorFormat("设置声音状态异常，异常信息为:{0}", ex);
                }
            });
        }
        #endregion
        #region "记录时间"
        /// <summary>
        /// Logs how long the last full-screen session lasted and clears it. When no session is
        /// timed, maxPlayTime is null, Value throws, and the empty catch means nothing is logged.
        /// </summary>
        private void WriteMaxPlayTime()
        {
            try
            {
                TimeSpan writeTime = System.DateTime.Now - maxPlayTime.Value;
                logger.InfoFormat(AppConstants.LOGUIACTIONLOG + "全屏播放设备信息为{0}, 播放时长为{1}", maxPlayInfo, ClientUtils.GetTime(writeTime));
                // Cleared so that a second call without a new maximise logs nothing.
                maxPlayTime = null;
                maxPlayInfo = "";
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Logs the time from the first open attempt, recorded in LoginDeviceOpenVideo, to the
        /// resolution report, then drops the entry.
        /// </summary>
        private void WriteOpenVideoTime(IPCameraViewModel ipCamera)
        {
            try
            {
                // Where is deferred, so the list is only read when FirstOrDefault runs inside the
                // lock below.
                IEnumerable<VideoInfo> openTimes = dicOpenTime.Where(v => v.Key == ipCamera.ID);
                if (openTimes == null)
                {
                    return;
                }
                System.DateTime openStartTime;
                lock (dicOpenTime)
                {
                    openStartTime = openTimes.FirstOrDefault().Value;
                }
                TimeSpan writeTime = System.DateTime.Now - openStartTime;
                logger.InfoFormat(AppConstants.LOGUIACTIONLOG + "打开视频操作，设备ID：{0}, 设备名称：{1}, 打开设备用时：{2}", ipCamera.ID, ipCamera.Name, ClientUtils.GetTime(writeTime));
                // Removing the entry lets the next open of this device record a new start time.
                RemoveOpenTimeItem(ipCamera.ID);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Logs how long a pane's camera played, using the start time written by the status
        /// callback, then removes that entry. Example: start 10:00:00, close 10:05:30, span 5 min
        /// 30 s passed to ClientUtils.GetTime.
        /// </summary>
        private void WritePlayVideoTime(ViewportUserControl viewport)
        {
            try
            {
                if (viewport == null || viewport.DataSource == null)
                {
                    return;
                }
                VideoDataSource videoDataSource = viewport.DataSource as VideoDataSource;
                IPCameraViewModel ipCamera;
                // The pane's device ID is resolved to the current camera, and the camera's ID is
                // used to find the start entry.
                if (AppContext.Context.GetIPCameraViewModelByID(videoDataSource.DeviceID, out ipCamera))
                {
                    IEnumerable<VideoInfo> playTimes = dicPlayTime.Where(v => v.Key == ipCamera.ID);
                    if (playTimes == null)
                    {
                        return;
                    }
                    System.DateTime playStartTime = playTimes.FirstOrDefault().Value;
                    TimeSpan writeTime = System.DateTime.Now - playStartTime;
                    logger.InfoFormat(AppConstants.TIMESTATISTICSLOG + "视频播放结束，设备ID：{0}, 设备名称：{1}, 播放时间：{2}", ipCamera.ID, ipCamera.Name, ClientUtils.GetTime(writeTime));
                    // Removing the entry means a later play of the same camera is timed from its
                    // own start.
                    dicPlayTime.Remove(playTimes.FirstOrDefault());
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The same timing as the pane overload, keyed by camera; used when the device drops, where
        /// the camera is already known.
        /// </summary>
        private void WritePlayVideoTime(IPCameraViewModel ipCamera)
        {
            try
            {
                if (ipCamera == null)
                {
                    return;
                }
                IEnumerable<VideoInfo> playTimes = dicPlayTime.Where(v => v.Key == ipCamera.ID);
                if (playTimes == null)
                {
                    return;
                }
                System.DateTime playStartTime = playTimes.FirstOrDefault().Value;
                TimeSpan writeTime = System.DateTime.Now - playStartTime;
                logger.InfoFormat(AppConstants.TIMESTATISTICSLOG + "视频播放结束，设备ID：{0}, 设备名称：{1}, 播放时间：{2}", ipCamera.ID, ipCamera.Name, ClientUtils.GetTime(writeTime));
                // Without this removal, a later disconnect or close would reuse the old start
                // time.
                dicPlayTime.Remove(playTimes.FirstOrDefault());
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #endregion
    }
}
