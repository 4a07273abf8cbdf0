using System;
using System.Drawing;
using System.Windows.Forms;
using VideoClient.IPCameraManager.AVFrameHandler;
using VideoClient.IPCameraManager.Enumeration;
using VideoClient.ViewModels;

namespace VideoClient.UserControls.Viewport
{
    /// <summary>
    /// 视频填充控件：播放器把视频画到PanelVideo（句柄VideoHandle）中；
    /// 作为帧处理器时，收到第一帧视频即视为加载完成。解码和绘制不在此处。
    /// </summary>
    public partial class VideoFiller : UserControl, IViewportFiller, IAVFrameHandler
    {
        public event Action<object> MouseLeftClick;
        public event Action<object> MouseLeftDoubleClick;
        public new event Action<object> MouseMove;
        public event Action<object> ButtonCloseClick;
        public event Action<object> Loaded;
        protected bool isVisible = false;

        public event Action<IPCameraViewModel> DropAction;

        /// <summary>
        /// 视频流的大小，Empty表示未知（视频面板铺满）
        /// </summary>
        private Size videoSize = Size.Empty;

        /// <summary>
        /// Not ready until Initialize; ParamIllegal is the enum's only failure code.
        /// </summary>
        private ConstantCodeEnum status = ConstantCodeEnum.ParamIllegal;

        /// <summary>
        /// 是否已收到第一帧视频
        /// </summary>
        private bool hasVideoFrame = false;

        public VideoFiller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 视频面板的窗口句柄，播放器在其中绘制
        /// </summary>
        public int VideoHandle
        {
            get { return PanelVideo.Handle.ToInt32(); }
        }

        #region IViewportFiller 成员

        /// <summary>
        /// Open, Close and Destroy do nothing and always report 0; the stream is started by the
        /// caller with VideoHandle or with this control as the frame handler.
        /// </summary>
        public int Open(ViewportDataSource dataSource)
        {
            return 0;
        }

        public int Close()
        {
            return 0;
        }

        public int Destroy()
        {
            return 0;
        }
        #endregion

        /// <summary>
        /// Only stores the flag; the control's own Visible is left unchanged.
        /// </summary>
        public void SetVisibility(bool value)
        {
            isVisible = value;
        }

        /// <summary>
        /// 视频已加载：通知播放窗口结束加载动画。可在任意线程调用，可重复调用。
        /// </summary>
        public void LoadVoideo()
        {
            if (Loaded != null)
            {
                Loaded(this);
            }
        }

        /// <summary>
        /// 记录视频流大小并重新调整视频面板。播放器回调线程调用时转到UI线程。
        /// </summary>
        public void SetVideoPanelSize(Size size)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Size>(SetVideoPanelSize), size);
                return;
            }

            videoSize = size;
            SetVideoPanelResize();
        }

        /// <summary>
        /// 按视频流的宽高比把视频面板缩放到控件中并居中；视频大小未知时铺满。
        /// </summary>
        public void SetVideoPanelResize()
        {
            Size client = this.ClientSize;
            Rectangle bounds = new Rectangle(Point.Empty, client);

            if (videoSize.Width > 0 && videoSize.Height > 0 && client.Height > 0)
            {
                // Example: a 800x450 area with a 640x480 stream is fitted by height to 600x450,
                // with 100 px left and right.
                if ((client.Width / (float)client.Height) > (videoSize.Width / (float)videoSize.Height))     //按照高度缩放
                {
                    bounds.Width = videoSize.Width * client.Height / videoSize.Height;
                }
                else
                {
                    bounds.Height = client.Width * videoSize.Height / videoSize.Width;
                }
                bounds.X = (client.Width - bounds.Width) / 2;
                bounds.Y = (client.Height - bounds.Height) / 2;
            }

            PanelVideo.Bounds = bounds;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            SetVideoPanelResize();
        }

        #region IAVFrameHandler 成员

        public ConstantCodeEnum Status
        {
            get { return status; }
        }

        public int Initialize()
        {
            hasVideoFrame = false;
            status = ConstantCodeEnum.NoError;
            return (int)ConstantCodeEnum.NoError;
        }

        public int Release()
        {
            status = ConstantCodeEnum.ParamIllegal;
            return (int)ConstantCodeEnum.NoError;
        }

        /// <summary>
        /// Called on the channel's receive thread. Only the first frame is used: it raises Loaded,
        /// on the UI thread once the control has a handle.
        /// </summary>
        public void HandleVideoFrame(IntPtr data, int size, IntPtr frameInfo)
        {
            if (hasVideoFrame)
            {
                return;
            }
            hasVideoFrame = true;

            if (IsHandleCreated)
            {
                BeginInvoke(new Action(LoadVoideo));
            }
            else
            {
                LoadVoideo();
            }
        }

        /// <summary>
        /// Audio is not played by this control.
        /// </summary>
        public void HandleAudioFrame(IntPtr data, int size, IntPtr frameInfo)
        {
        }
        #endregion

        private void VideoFiller_Click(object sender, EventArgs e)
        {
            if (MouseLeftClick != null)
            {
                MouseLeftClick(this);
            }
        }

        private void VideoFiller_DoubleClick(object sender, EventArgs e)
        {
            if (MouseLeftDoubleClick != null)
            {
                MouseLeftDoubleClick(this);
            }
        }

        private void VideoFiller_MouseMove(object sender, MouseEventArgs e)
        {
            if (MouseMove != null)
            {
                MouseMove(this);
            }
        }

        /// <summary>
        /// 拖入摄像头：摄像头列表(WPF)拖出的数据里以文本带着摄像头ID，WinForms只能读这部分
        /// </summary>
        private void VideoFiller_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void VideoFiller_DragDrop(object sender, DragEventArgs e)
        {
            IPCameraViewModel ipCamera;
            if (AppContext.Context.GetIPCameraViewModelByID(e.Data.GetData(DataFormats.Text) as string, out ipCamera) && DropAction != null)
            {
                DropAction(ipCamera);
            }
        }
    }
}
