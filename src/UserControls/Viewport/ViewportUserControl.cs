/*
 * One video tile that swaps hosted WPF children inside PanelFiller as it moves between states.
 * While closed it shows the unselected-camera placeholder. Open removes the placeholder, shows a
 * 30-pixel title row and a centred loading animation, then builds a filler from the data source
 * type and adds it behind them. The filler's Loaded event takes the animation away. Close reverses
 * all of this, destroys the filler, clears the stored credentials and restores the placeholder.
 * Error and password overlays go into the same panel, and clicks, drops and refresh requests from
 * any child are raised again as this tile's own events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoClient.DragDrop;
using System.Windows.Forms.Integration;
using VideoClient.ViewModels;
using VideoClient.DataAccess.QuabeTix.DataModel;
using log4net;

namespace VideoClient.UserControls.Viewport
{
    public partial class ViewportUserControl : UserControl
    {
        #region Field
        #region Static

        private static ILog logger = LogManager.GetLogger("ViewportUserControl");

        /// <summary>
        /// 调色板
        /// </summary>
        static Color color = ColorTranslator.FromHtml("#3D80E5");
        static Pen BackgroundPen = new Pen(color, 1);
        /// <summary>
        /// 非选中颜色
        /// </summary>
        public static Color VIEWPORT_NORMAL_BORDER_COLOR = Color.FromArgb(0x78, 0x7C, 0x7D);
        /// <summary>
        /// 边框大小
        /// </summary>
        public static int VIEWPORT_BORDER_WIDTH = 3;
        /// <summary>
        /// Both border pens are built once when the type initializes, so later changes to
        /// VIEWPORT_NORMAL_BORDER_COLOR or VIEWPORT_BORDER_WIDTH do not reach them. The width field
        /// is declared above the pens, so its value 3 is already set when they are created.
        /// </summary>
        static Pen HightlightBorderPen = new Pen(color, VIEWPORT_BORDER_WIDTH);
        static Pen NormalBorderPen = new Pen(VIEWPORT_NORMAL_BORDER_COLOR, VIEWPORT_BORDER_WIDTH);

        #endregion

        #region Action

        /// <summary>
        /// The click and double-click events pass this tile, not the inner child that was clicked,
        /// so handlers can tell which tile of a grid was hit.
        /// </summary>
        public event Action<Object> MouseLeftClick;
        public event Action<Object> MouseLeftDoubleClick;
        public event Action<Object> ButtonCloseClick;
        /// <summary>
        /// Raised for any IPCameraViewModel dropped onto the empty panel, the filler, the
        /// placeholder or the error overlay; drops of other data types are filtered out before this
        /// fires.
        /// </summary>
        public event Action<ViewportUserControl, IPCameraViewModel> ViewDropAction;
        /// <summary>
        /// The bool comes from the error overlay's refresh request and is passed through unchanged.
        /// </summary>
        public event Action<ViewportUserControl, bool> OnRefresh;
        /// <summary>
        /// Carries the viewport and camera that the password control received in
        /// ShowPasswordVerification, not necessarily this tile.
        /// </summary>
        public event Action<ViewportUserControl, IPCameraViewModel> PasswordOK;

        #endregion

        /// <summary>
        /// 播放器状态
        /// </summary>
        private ViewportStatusEnum status = ViewportStatusEnum.Closed;
        /// <summary>
        /// Open sets Opening, while Close and ClosePasswordVerification set Closed. Nothing here
        /// sets Opened; that value arrives only through this setter, and double-clicks on the
        /// filler are ignored until it does.
        /// </summary>
        public ViewportStatusEnum Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// 播放器数据
        /// </summary>
        private IViewportFiller currentFiller;
        /// <summary>
        /// Null while the tile is closed; it is created in Open and released in Close.
        /// </summary>
        public IViewportFiller Filler
        {
            get { return currentFiller; }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        private ViewportDataSource dataSource;
        public ViewportDataSource DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            // Invalidate forces a repaint, so OnPaintBackground redraws the border in the
            // highlight or normal pen right away.
            set
            {
                isSelected = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 播放界面title控件
        /// </summary>
        private ElementHost elementHostTitle;
        /// <summary>
        /// 播放界面标题控件
        /// </summary>
        private ViewportTitleUserControl viewportTitleUserControl;

        /// <summary>
        /// 动画背景
        /// </summary>
        private ElementHost elementHostLoading;
        /// <summary>
        /// 播放帧动画控件
        /// </summary>
        private FrameAnimationUserControl frameAnimationUserControl;

        /// <summary>
        /// 显示可视区域报错信息
        /// </summary>
        private ElementHost elementHostSetError;
        /// <summary>
        /// 报错信息控件
        /// </summary>
        private SetErrorUserControl setErrorUserControl;

        /// <summary>
        /// 密码验证控件宿主
        /// </summary>
        private ElementHost elementHostPasswordVerification;
        /// <summary>
        /// 密码验证控件
        /// </summary>
        private PasswordVerificationUserControl passwordVerificationUserControl;

        /// <summary>
        /// 未选中界面
        /// </summary>
        private ElementHost elementHostUnselectedCamera;
        /// <summary>
        /// 未选中UnSelectedCarameraUserControl
        /// </summary>
        private UnSelectedCarameraUserControl unSelectedCarameraUserControl;

        /// <summary>
        /// 加载动画背景色
        /// </summary>
        private System.Windows.Media.SolidColorBrush frameAnimationBackColor;
        #endregion


        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// 播放器大小
        /// </summary>
        public Size PlayerSize { get; set; }

        /// <summary>
        /// Assigned a fresh object once per tile in InitializeUserControl.
        /// </summary>
        public object LockView { get; set; }

        /// <summary>
        /// 视频连接数
        /// </summary>
        public int ConnectionNumber { get; set; }

        /// <summary>
        /// 连接密码
        /// </summary>
        public ConnectionPassword Password { get; set; }

        /// <summary>
        /// 通讯拿到的密码
        /// </summary>
        public string PinCode { get; set; }
        /// <summary>
        /// InitializeComponent must run before InitializeUserControl, which adds hosts to
        /// PanelFiller and subscribes to its events.
        /// </summary>
        public ViewportUserControl()
        {
            InitializeComponent();

            //初始化子控件
            InitializeUserControl();
        }

        private void InitializeUserControl()
        {
            #region UserControl Field
            // Creates the child controls first, because the subscription to
            // frameAnimationUserControl below needs that instance to exist.
            LoadUserControl();


            //填充窗口的鼠标事件
            PanelFiller.Click += PanelFiller_Click;
            //双击事件
            PanelFiller.DoubleClick += PanelFiller_DoubleClick;
            //拖入对象到某个窗口
            PanelFiller.DropAction += PanelFiller_DropAction;

            //动画时
            frameAnimationUserControl.MouseLeftButtonDown += frameAnimationUserControl_MouseLeftButtonDown;
            #endregion

            //锁定
            this.LockView = new object();
        }

        /// <summary>
        /// 加载子控件
        /// </summary>
        private void LoadUserControl()
        {
            #region ElementHostTitle
            //标题
            elementHostTitle = new ElementHost();
            // Fill docking lets the title host take the whole title row once Open adds it to
            // PanelTitle.
            elementHostTitle.Dock = DockStyle.Fill;

            //播放页面控件
            viewportTitleUserControl = new ViewportTitleUserControl();
            //关闭标题按钮
            viewportTitleUserControl.ButtonClose.Click += ButtonClose_Click;
            elementHostTitle.Child = viewportTitleUserControl;
            #endregion

            #region ElementHostLoading

            elementHostLoading = new ElementHost();
            // With no anchor and no docking, the loading host keeps the Location that Open and
            // Reloading compute by hand.
            elementHostLoading.Anchor = AnchorStyles.None;
            elementHostLoading.Width = 100;
            elementHostLoading.Height = 100;
            elementHostLoading.Dock = DockStyle.None;

            frameAnimationUserControl = new FrameAnimationUserControl();
            // The animation stays idle until Open or Reloading calls Start.
            frameAnimationUserControl.AutoStart = false;
            frameAnimationUserControl.FrameResource = AppConstants.LoadingFrameAnimationUri;
            frameAnimationUserControl.Width = 100;
            frameAnimationUserControl.Height = 100;
            elementHostLoading.Child = frameAnimationUserControl;
            #endregion

            #region ElementHostSetError

            // Adds the placeholder to PanelFiller during construction, so a new tile starts in the
            // closed look.
            LoadUnSelectedCamera();

            // Created once and reused: SetErrorMessage and CloseSetErrorMessage only add and
            // remove its host.
            setErrorUserControl = new SetErrorUserControl();
            setErrorUserControl.DropAction += setErrorUserControl_DropAction;
            setErrorUserControl.MouseLeftClick += setErrorUserControl_MouseLeftClick;
            setErrorUserControl.OnRefresh += setErrorUserControl_OnRefresh;
            elementHostSetError = new ElementHost();
            elementHostSetError.Child = setErrorUserControl;
            #endregion

            #region elementHostPasswordVerification

            // Also reused across calls; ShowPasswordVerification re-initializes it each time
            // through Init.
            passwordVerificationUserControl = new PasswordVerificationUserControl();
            passwordVerificationUserControl.PasswordOK += passwordVerificationUserControl_PasswordOK;
            passwordVerificationUserControl.PasswordClose += passwordVerificationUserControl_PasswordClose;
            passwordVerificationUserControl.MouseLeftClick += passwordVerificationUserControl_MouseLeftClick;
            elementHostPasswordVerification = new ElementHost();
            elementHostPasswordVerification.Child = passwordVerificationUserControl;
            #endregion
        }

        /// <summary>
        /// 加载未选中
        /// </summary>
        private void LoadUnSelectedCamera()
        {
            // A new host and control are created on each call. Close relies on this, because
            // UnloadUnSelectedCamera disposes the previous pair.
            elementHostUnselectedCamera = new ElementHost();
            unSelectedCarameraUserControl = new UnSelectedCarameraUserControl();
            unSelectedCarameraUserControl.DropAction += unSelectedCarameraUserControl_DropAction;
            unSelectedCarameraUserControl.MouseLeftClick += unSelectedCarameraUserControl_MouseLeftClick;
            elementHostUnselectedCamera.Child = unSelectedCarameraUserControl;

            // Fill docking makes the placeholder cover the whole panel area.
            elementHostUnselectedCamera.Dock = DockStyle.Fill;

            //增加
            PanelFiller.Controls.Add(elementHostUnselectedCamera);
        }


        /// <summary>
        /// 卸载
        /// </summary>
        private void UnloadUnSelectedCamera()
        {
            // The null check allows repeated calls; after the first unload the fields are already
            // null.
            if (elementHostUnselectedCamera != null)
            {
                elementHostUnselectedCamera.Dispose();

                // Handlers are detached from the inner control, so the released control no longer
                // holds references back to this tile.
                unSelectedCarameraUserControl.DropAction -= unSelectedCarameraUserControl_DropAction;
                unSelectedCarameraUserControl.MouseLeftClick -= unSelectedCarameraUserControl_MouseLeftClick;

                elementHostUnselectedCamera = null;
                unSelectedCarameraUserControl = null;
            }

            // Clears every child of PanelFiller, not just the placeholder, so Open starts from an
            // empty panel.
            PanelFiller.Controls.Clear();
        }


        #region NotifyEvent

        /// <summary>
        /// Each Notify method invokes its event only when at least one handler is attached, so a
        /// tile with no subscribers does not throw.
        /// </summary>
        private void NotifyMouseLeftClick()
        {
            if (MouseLeftClick != null)
            {
                MouseLeftClick.Invoke(this);
            }
        }

        private void NotifyMouseLeftDoubleClick()
        {
            if (MouseLeftDoubleClick != null)
            {
                MouseLeftDoubleClick.Invoke(this);
            }
        }

        private void NotifyDropAction(IPCameraViewModel ipCamera)
        {
            if (ViewDropAction != null)
            {
                ViewDropAction.Invoke(this, ipCamera);
            }
        }

        private void NotifyOnRefresh(bool isSleep)
        {
            if (OnRefresh != null)
            {
                OnRefresh.Invoke(this, isSleep);
            }
        }

        /// <summary>
        /// Forwards the arguments unchanged instead of substituting this tile.
        /// </summary>
        private void NotifyPasswordOK(ViewportUserControl selectedViewport, IPCameraViewModel selected)
        {
            if (PasswordOK != null)
            {
                PasswordOK.Invoke(selectedViewport, selected);
            }
        }

        #endregion

        /// <summary>
        /// 打开播放窗口
        /// </summary>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        public int Open(ViewportDataSource dataSource)
        {
            // Removes and disposes the placeholder first, so the filler and loading animation are
            // the only content.
            UnloadUnSelectedCamera();

            tableLayoutPanel1.RowStyles[0].SizeType = SizeType.Absolute;
            // Row 0 is the title row. It is 0 high while closed and 30 while open.
            tableLayoutPanel1.RowStyles[0].Height = 30;

            this.dataSource = dataSource;
            // Expects a non-null dataSource, since its Name and Type are read directly.
            viewportTitleUserControl.TextBlockVideoName.Text = dataSource.Name;

            PanelTitle.Controls.Add(elementHostTitle);
            // For a client area of 756 by 477, the centring below gives (378 - 50, 238 - 50) =
            // (328, 188), where 50 is half of the 100-pixel host and the division is integer.
            PanelFiller.Controls.Add(elementHostLoading);

            //动画的位置
            elementHostLoading.Location = new Point((PanelFiller.ClientRectangle.Width / 2) - (100 / 2), (PanelFiller.ClientRectangle.Height / 2) - (100 / 2));

            //开始动画
            frameAnimationUserControl.Start();
            frameAnimationUserControl.ListBoxFrameList.Background = frameAnimationBackColor;

            // The factory chooses the filler from the source type alone. The result must also be a
            // Control, because it is cast and docked below.
            currentFiller = ViewportFillerFactory.Create(dataSource.Type);
            currentFiller.MouseLeftClick += this.CurrentFiller_MouseLeftClick;
            currentFiller.MouseLeftDoubleClick += this.CurrentFiller_MouseLeftDoubleClick;
            currentFiller.MouseMove += CurrentFiller_MouseMove;
            currentFiller.ButtonCloseClick += CurrentFiller_ButtonCloseClick;
            currentFiller.Loaded += CurrentFiller_Loaded;
            currentFiller.DropAction += new Action<IPCameraViewModel>(currentFiller_DropAction);

            var ctrl = currentFiller as Control;
            ctrl.Dock = DockStyle.Fill;
            // SendToBack keeps the filler below the loading host that was added first, so the
            // animation stays visible until Loaded removes it.
            ctrl.SendToBack();
            //添加元素
            PanelFiller.Controls.Add(ctrl);

            // Opening is set before the filler's Open runs, and the filler's return code is handed
            // back to the caller.
            this.status = ViewportStatusEnum.Opening;
            return currentFiller.Open(dataSource);
        }


        /// <summary>
        /// 关闭播放窗口
        /// </summary>
        /// <returns></returns>
        public int Close()
        {
            // Collapsing row 0 to 0 hides the title row while the tile is empty.
            tableLayoutPanel1.RowStyles[0].SizeType = SizeType.Absolute;
            tableLayoutPanel1.RowStyles[0].Height = 0;
            LabelErrorMessage.Text = null;
            // The animation is stopped only when running, since Loaded may already have stopped
            // it.
            if (frameAnimationUserControl.Status == FrameAnimationUserControl.AnimationStatusEnum.Started)
            {
                frameAnimationUserControl.Stop();
            }

            // Clearing both panels detaches the title host, the filler, the loading host and any
            // overlay in one step.
            PanelTitle.Controls.Clear();
            PanelFiller.Controls.Clear();

            // Close requires a prior Open, because currentFiller is dereferenced without a null
            // check.
            currentFiller.MouseLeftClick -= this.CurrentFiller_MouseLeftClick;
            currentFiller.MouseLeftDoubleClick -= this.CurrentFiller_MouseLeftDoubleClick;
            currentFiller.MouseMove -= CurrentFiller_MouseMove;
            currentFiller.ButtonCloseClick -= CurrentFiller_ButtonCloseClick;
            currentFiller.Loaded -= CurrentFiller_Loaded;

            // Close runs before Destroy; the filler is then dropped so Filler reports null.
            currentFiller.Close();
            currentFiller.Destroy();
            currentFiller = null;

            dataSource = null;
            //用户信息
            this.Password = null;
            this.PinCode = null;
            // A fresh placeholder is rebuilt, which puts the tile back in its initial look.
            LoadUnSelectedCamera();

            this.status = ViewportStatusEnum.Closed;
            // Always returns 0.
            return 0;
        }

        /// <summary>
        /// 摄像打开失败,设置错误信息
        /// </summary>
        /// <param name="errMsg"></param>
        /// <param name="errorCode"></param>
        /// <param name="deviceID"></param>
        public void SetErrorMessage(string errMsg, int errorCode, string deviceID = null)
        {
            // Clears the filler, the loading host and the placeholder too, so only the error
            // overlay remains.
            PanelFiller.Controls.Clear();
            elementHostSetError.Dock = DockStyle.Fill;
            elementHostSetError.SendToBack();
            //添加元素
            PanelFiller.Controls.Add(elementHostSetError);
            // The message, code and optional device ID are handed to the overlay as given;
            // deviceID defaults to null.
            setErrorUserControl.SetErrorMsg(errMsg, errorCode, deviceID);
        }

        /// <summary>
        /// 设置title大小
        /// </summary>
        /// <param name="height"></param>
        public void SetTitleHeight(int height)
        {
            // Same title-row mechanism as Open and Close, with a height chosen by the caller.
            tableLayoutPanel1.RowStyles[0].SizeType = SizeType.Absolute;
            tableLayoutPanel1.RowStyles[0].Height = height;
        }

        /// <summary>
        /// 关闭错误信息
        /// </summary>
        public void CloseSetErrorMessage()
        {
            // Removes only the overlay, so the panel is empty afterwards because SetErrorMessage
            // cleared everything else.
            PanelFiller.Controls.Remove(elementHostSetError);
        }

        /// <summary>
        /// 输入IPCamera密码显示
        /// </summary>
        /// <param name="selectedViewport"></param>
        /// <param name="selected"></param>
        public void ShowPasswordVerification(ViewportUserControl selectedViewport, IPCameraViewModel selected)
        {
            // Init receives both arguments, and they come back later through PasswordOK or
            // PasswordClose.
            passwordVerificationUserControl.Init(selectedViewport, selected);
            elementHostPasswordVerification.Dock = DockStyle.Fill;
            elementHostPasswordVerification.BringToFront();
            //添加元素
            PanelFiller.Controls.Add(elementHostPasswordVerification);

            // The placeholder is hidden rather than removed, so ClosePasswordVerification can show
            // it again. This assumes the tile is closed, since Open sets
            // elementHostUnselectedCamera to null.
            elementHostUnselectedCamera.Visible = false;
        }

        /// <summary>
        /// 关闭密码验证界面
        /// </summary>
        public void ClosePasswordVerification()
        {
            // Cancelling the password returns the tile to closed and drops its data source.
            Status = ViewportStatusEnum.Closed;
            DataSource = null;

            PanelFiller.Controls.Remove(elementHostPasswordVerification);

            elementHostUnselectedCamera.Visible = true;
        }

        /// <summary>
        /// 获取摄像句柄
        /// </summary>
        /// <returns></returns>
        public int GetVideoHandle()
        {
            // Returns 0 when no filler is open or when no child of PanelFiller has the filler's
            // exact runtime type.
            int result = 0;
            if (currentFiller != null)
            {

                foreach (Control item in PanelFiller.Controls)
                {
                    // Matching is by exact type, so a subclass does not match. If several children
                    // match, the last one wins.
                    if (item.GetType() == currentFiller.GetType())
                    {
                        // The matched child is read as a VideoFiller to get its handle.
                        result = (item as VideoFiller).VideoHandle;
                    }
                }
            }

            return result;
        }
        public bool IsFocused()
        {
            return this.IsSelected;
        }

        /// <summary>
        /// 设置可见性
        /// </summary>
        /// <param name="value"></param>
        public void SetVisibility(bool value)
        {
            // The flag is stored even when no filler exists, and it is forwarded to the filler
            // only if one is open.
            this.IsVisible = value;
            if (this.Filler != null)
            {
                this.Filler.SetVisibility(value);
            }
        }


        #region SetLoad
        /// <summary>
        /// 设置加载
        /// </summary>
        public void Reloading()
        {
            //选择摄像头的时候出来的效果
            PanelFiller.Controls.Add(elementHostLoading);
            //动画的位置
            elementHostLoading.Location = new Point((PanelFiller.ClientRectangle.Width / 2) - (100 / 2), (PanelFiller.ClientRectangle.Height / 2) - (100 / 2));

            //开始动画
            frameAnimationUserControl.Start();
        }

        /// <summary>
        /// 设置播放器动画中间显示的内容
        /// </summary>
        /// <param name="msg"></param>
        public void SetLoadinShowMessage(string msg)
        {
            // The message is shown only if the animation control exists.
            if (frameAnimationUserControl != null)
            {
                //显示动画中间显示的内容
                frameAnimationUserControl.SetShowMessage(msg);
            }
        }
        #endregion

        #region Paint

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        //  绘制边框
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The border is drawn after the base background, so the fill does not cover it.
            base.OnPaintBackground(e);

            //划线
            if (isSelected)
            {
                // Width and height are reduced by 1 because DrawRectangle paints its right and
                // bottom edges at X + Width and Y + Height. For a 756 by 507 tile the rectangle
                // spans pixels 0 to 755 and 0 to 506.
                Rectangle rect = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1,
                   ClientRectangle.Height - 1);

                // Selected tiles get the 3-pixel highlight pen and others get the grey normal pen;
                // the IsSelected setter triggers the repaint.
                e.Graphics.DrawRectangle(HightlightBorderPen, rect);
            }
            else
            {
                Rectangle rect = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1,
                    ClientRectangle.Height - 1);

                e.Graphics.DrawRectangle(NormalBorderPen, rect);
            }
        }
        #endregion

        #region UserControlEvent

        //点击
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Clicks directly on the tile surface are reported the same way as clicks on any
            // child.
            this.NotifyMouseLeftClick();

        }

        //双击UserControl
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            this.NotifyMouseLeftDoubleClick();
        }

        //移动
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);


        }


        /// <summary>
        /// 标题关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The title bar's close button and the filler's close button both raise
            // ButtonCloseClick with this tile.
            if (ButtonCloseClick != null)
            {
                ButtonCloseClick.Invoke(this);
            }
        }

        /// <summary>
        /// 对填充窗口操作
        /// </summary>
        /// <param name="sender"></param>
        private void CurrentFiller_MouseLeftDoubleClick(object sender)
        {
            // A double-click during Opening or Closed is dropped; only an Opened tile passes it
            // on.
            if (this.status != ViewportStatusEnum.Opened)
            {
                return;
            }

            this.NotifyMouseLeftDoubleClick();
        }

        /// <summary>
        /// 对填充窗口内鼠标点击
        /// </summary>
        /// <param name="sender"></param>
        private void CurrentFiller_MouseLeftClick(object sender)
        {

            NotifyMouseLeftClick();
        }

        private void CurrentFiller_MouseMove(object sender)
        {
        }

        private void CurrentFiller_ButtonCloseClick(object sender)
        {
            if (ButtonCloseClick != null)
            {
                ButtonCloseClick.Invoke(this);
            }
        }

        private void CurrentFiller_Loaded(object sender)
        {
            // Invoke runs the removal on the control's own thread and blocks until it finishes, so
            // Loaded can be raised from a worker thread.
            Invoke(new Action(() =>
            {
                PanelFiller.Controls.Remove(elementHostLoading);
                // Stopping after removal means a later Reloading can start the animation again.
                frameAnimationUserControl.Stop();
            }));
        }

        #endregion
        /// <summary>
        /// 动画双击
        /// </summary>
        private void frameAnimationUserControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.NotifyMouseLeftDoubleClick();
        }

        /// <summary>
        /// The PanelFiller click and double-click handlers cover the empty areas of the panel not
        /// occupied by hosted children.
        /// </summary>
        private void PanelFiller_DoubleClick(object sender, EventArgs e)
        {
            this.NotifyMouseLeftDoubleClick();
        }

        /// <summary>
        /// A left press on the animation counts as a click on the tile, so the tile can be selected
        /// while it loads.
        /// </summary>
        private void frameAnimationUserControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.NotifyMouseLeftClick();
        }

        private void PanelFiller_Click(object sender, EventArgs e)
        {
            this.NotifyMouseLeftClick();
        }

        /// <summary>
        /// 填充窗口绑定摄像
        /// </summary>
        /// <param name="dropInfo"></param>
        private void PanelFiller_DropAction(DropInfo dropInfo)
        {
            // Only IPCameraViewModel data is forwarded; any other drop is silently ignored.
            if (dropInfo.Data is IPCameraViewModel)
            {
                this.NotifyDropAction(dropInfo.Data as IPCameraViewModel);
            }
        }

        /// <summary>
        /// The filler has already extracted the camera, so no type check is needed here.
        /// </summary>
        private void currentFiller_DropAction(IPCameraViewModel ipCamera)
        {
            this.NotifyDropAction(ipCamera);
        }

        /// <summary>
        /// 未选中摄像头控件绑定摄像头
        /// </summary>
        /// <param name="dropInfo"></param>
        private void unSelectedCarameraUserControl_DropAction(DropInfo dropInfo)
        {
            // Same filter as the panel drop, applied to drops on the closed-state placeholder.
            if (dropInfo.Data is IPCameraViewModel)
            {
                this.NotifyDropAction(dropInfo.Data as IPCameraViewModel);
            }
        }

        /// <summary>
        /// 未选中摄像头控件点击
        /// </summary>
        /// <param name="sender"></param>
        private void unSelectedCarameraUserControl_MouseLeftClick(object sender)
        {
            this.NotifyMouseLeftClick();
        }

        private void setErrorUserControl_DropAction(DropInfo dropInfo)
        {
            // Lets a camera be dropped onto a tile that is showing an error, which is the usual
            // way to retry with a different device.
            if (dropInfo.Data is IPCameraViewModel)
            {
                this.NotifyDropAction(dropInfo.Data as IPCameraViewModel);
            }
        }

        /// <summary>
        /// 改变播放器窗口显示比例
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewportUserControl_Resize(object sender, EventArgs e)
        {
            // Only a VideoFiller is told to resize its video panel; other filler types, or no
            // filler, are left alone.
            if (currentFiller is VideoFiller)
            {
                VideoFiller filler = currentFiller as VideoFiller;
                filler.SetVideoPanelResize();
            }

        }
        private void setErrorUserControl_MouseLeftClick(object sender)
        {
            this.NotifyMouseLeftClick();
        }

        /// <summary>
        /// sender is ignored. The host receives this tile instead.
        /// </summary>
        private void setErrorUserControl_OnRefresh(object sender, bool isSleep)
        {
            // The refresh request is re-raised with this tile as the first argument.
            this.NotifyOnRefresh(isSleep);
        }

        /// <summary>
        /// 关闭密码验证
        /// </summary>
        /// <param name="viewport"></param>
        /// <param name="ipCamera"></param>
        private void passwordVerificationUserControl_PasswordClose(ViewportUserControl viewport, IPCameraViewModel ipCamera)
        {
            // Cancelling the password resets the tile through ClosePasswordVerification.
            ClosePasswordVerification();
        }

        private void passwordVerificationUserControl_PasswordOK(ViewportUserControl viewport, IPCameraViewModel ipCamera)
        {
            // The viewport and camera from the password control pass straight through to
            // PasswordOK.
            NotifyPasswordOK(viewport, ipCamera);
        }


        /// <summary>
        /// 输入摄像头密码视窗点击出发
        /// </summary>
        /// <param name="sender"></param>
        private void passwordVerificationUserControl_MouseLeftClick(object sender)
        {
            // Clicks on the password overlay also select the tile.
            this.NotifyMouseLeftClick();
        }
    }
}
