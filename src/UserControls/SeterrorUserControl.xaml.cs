/*
 * Shows an error panel over a device snapshot. SetErrorMsg sets the message text and loads the
 * device's saved .jpg, or a default image, as the background. It records that image's size, fits
 * the inner grid to the configured aspect mode, and decides from the error code whether the
 * reconnect button shows. The stored image size is reused on every resize so the fit follows the
 * control. Clicks, reconnect presses and drops are not handled here but raised as events to the
 * host, and the reconnect event reports whether the last error code was the device-sleep code.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoClient.DragDrop;
using VideoClient.ViewModels.Enumeration;

namespace VideoClient.UserControls
{
    /// <summary>
    /// SeterrorUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class SetErrorUserControl : UserControl, IDropHandler
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger("RealTimeVideoUserControl");

        /// <summary>
        /// 容器大小
        /// </summary>
        private Size? ContainerSize;
        /// <summary>
        /// 图像大小
        /// </summary>
        private Size? PlayerSize;

        /// <summary>
        /// Last code passed to SetButtonRefreshVisible; NotifyButtonRefresh reads it later to build
        /// the second argument of OnRefresh.
        /// </summary>
        private int errorCode;
        public event Action<DropInfo> DropAction;
        public event Action<object> MouseLeftClick;
        /// <summary>
        /// Raised by the reconnect button; the bool is true only when the stored errorCode equals
        /// CODE_DEVICE_SLEEP.
        /// </summary>
        public event Action<object, bool> OnRefresh;

        public SetErrorUserControl()
        {
            this.InitializeComponent();
        }

        #region  私有函数
        /// <summary>
        /// 计算图像适合大小
        /// </summary>
        /// <param name="containerSize">图像容器大小</param>
        /// <param name="playerSize">图像源的大小</param>
        private void CaculateFitSize(Size containerSize, Size playerSize)
        {
            // The configured mode is read on every call, so a changed setting takes effect at the
            // next SetErrorMsg or resize.
            int nScale = AppContext.Context.AppCfg.VideoScale;

            // Starts as the whole container, so any branch that cannot compute a ratio (zero
            // sizes, or an unknown mode) leaves the grid filling the container.
            Size scaleSize = containerSize; //缩放后的图像大小
            switch ((VideoScaleEnum)nScale)
            {
                case VideoScaleEnum.Auto:
                    if (playerSize.Height > 0 && playerSize.Width > 0)
                    {
                        // Letterbox: if the container is wider than the image, height is kept and
                        // width is scaled. Example: a 800x450 container (1.78) and a 640x480 image
                        // (1.33) give 640*450/480 = 600, so the result is 600x450.
                        if ((containerSize.Width / (float)containerSize.Height) > (playerSize.Width / (float)playerSize.Height))     //按照高度缩放
                        {
                            scaleSize = new Size((int)(playerSize.Width * containerSize.Height / playerSize.Height), containerSize.Height);
                        }
                        else
                        {
                            // Container narrower or equal in ratio: width is kept. Example:
                            // 400x400 with 640x480 gives 400*480/640 = 300, so 400x300.
                            scaleSize = new Size(containerSize.Width, (int)(containerSize.Width * playerSize.Height / playerSize.Width));
                        }
                    }
                    break;
                case VideoScaleEnum.Four_Three:
                    if (containerSize.Height > 0)
                    {
                        // Same rule against a fixed 4:3 ratio, ignoring the image size; 800x450
                        // gives 600x450.
                        if ((containerSize.Width / (float)containerSize.Height) > 4.0 / 3)     //按照高度缩放
                        {
                            scaleSize = new Size(4.0 * containerSize.Height / 3, containerSize.Height);
                        }
                        else
                        {
                            scaleSize = new Size(containerSize.Width, containerSize.Width * 3.0 / 4);
                        }
                    }
                    break;
                case VideoScaleEnum.Sixteen_Nie:
                    if (containerSize.Height > 0)
                    {
                        // Fixed 16:9 ratio; 800x600 (1.33) is narrower, so width 800 is kept and
                        // height is 800*9/16 = 450.
                        if ((containerSize.Width / (float)containerSize.Height) > 16.0 / 9)     //按照高度缩放
                        {
                            scaleSize = new Size(16.0 * containerSize.Height / 9, containerSize.Height);
                        }
                        else
                        {
                            scaleSize = new Size(containerSize.Width, containerSize.Width * 9.0 / 16);
                        }
                    }
                    break;
                case VideoScaleEnum.Full:
                    break;
                default:
                    break;
            }

            // In Full mode GridRoot is not touched at all, so it keeps whatever size and margin it
            // had before; the default case still applies the full container size.
            if (nScale != (int)VideoScaleEnum.Full)
            {
                GridRoot.Height = scaleSize.Height;
                GridRoot.Width = scaleSize.Width;

                // Equal margins on both sides centre the fitted grid; the difference is truncated
                // to int before halving.
                int horizMargin = (int)(this.Width - GridRoot.Width) / 2;
                int vertMargin = (int)(this.Height - GridRoot.Height) / 2;

                GridRoot.Margin = new System.Windows.Thickness(horizMargin, vertMargin, horizMargin, vertMargin);
            }
        }

        private BitmapImage GetBitmapImage(string imagePath)
        {
            try
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                // OnLoad decodes the whole file at EndInit, so the file is not read again after
                // this call returns.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.UriSource = new Uri(imagePath);
                bitmap.EndInit();

                // A frozen bitmap is immutable and can be used from threads other than the one
                // that created it.
                bitmap.Freeze();

                // The default image does not update PlayerSize, so showing it keeps the size
                // recorded from the previous device image, or null if none was loaded.
                if (imagePath != AppContext.Context.CameraDefaultImage)
                {
                    PlayerSize = new Size(bitmap.Width, bitmap.Height);
                }

                return bitmap;
            }
            catch (Exception ex)
            {
                // A bad path or unreadable file clears PlayerSize, which makes callers skip the
                // fit, and returns null so the background brush shows no image.
                PlayerSize = null;
                logger.ErrorFormat("设置错误提示异常，异常信息为：{0}", ex);
                return null;
            }
        }

        /// <summary>
        /// 通知连通按钮
        /// </summary>
        private void NotifyButtonRefresh()
        {
            if (this.OnRefresh != null)
            {
                // Only the device-sleep code sends true; every other code, including
                // CODE_DEVICE_SLEEP_FAILD, sends false.
                if (this.errorCode == AppConstants.CODE_DEVICE_SLEEP)
                {
                    this.OnRefresh(this, true);
                }
                else
                {
                    this.OnRefresh(this, false);
                }
            }
        }

        /// <summary>
        /// 设置重连按钮是否可见
        /// </summary>
        /// <param name="errorCode"></param>
        private void SetButtonRefreshVisible(int errorCode)
        {
            // Stored before the switch so a later reconnect press reports the code of the most
            // recent message.
            this.errorCode = errorCode;

            switch (errorCode)
            {
                case AppConstants.CODE_DEVICE_SLEEP_FAILD:
                case AppConstants.CODE_DEVICE_SLEEP:
                case AppConstants.CODE_ER_IOTC_CHANNEL_IN_USED:
                case AppConstants.CODE_ER_TIMEOUT:
                case AppConstants.CODE_ER_INVALID_SID:
                case AppConstants.CODE_ER_DEVICE_EXCEED_MAX_SESSION:
                case AppConstants.CODE_ER_FAIL_SETUP_RELAY:
                case AppConstants.CODE_ER_FAIL_CONNECT_SEARCH:
                case AppConstants.CODE_ER_DEVICE_NOT_LISTENING:
                case AppConstants.CODE_ER_FAIL_CREATE_SOCKET:
                case AppConstants.CODE_FORMAT:
                case AppConstants.CODE_RETCODE_UNKNOWN:
                case AppConstants.CODE_DEVICE_CONNECT_ERROR:
                case AppConstants.CODE_DEVICE_CONNECT_FAILURE:
                case AppConstants.CODE_STATUS:
                case AppConstants.CODE_STREAM_PARSE_FAIL:
                case AppConstants.CODE_STREAM_DECODE_FAIL:
                case AppConstants.CODE_STREAM_ENCODE_FAIL:
                case AppConstants.CODE_STREAM_RENDER_FAIL:
                case AppConstants.CODE_OPEN_VIDEO_FAILED:
                case AppConstants.CODE_OPEN_AUDIO_FAILED:
                case AppConstants.CODE_OPEN_DEVICE_FAILURE:
                    // The message border gets the same 300x100 size in every branch; only the
                    // button visibility differs between groups.
                    this.ButtonRefresh.Visibility = Visibility.Visible;
                    this.BorderMsg.Width = 300;
                    this.BorderMsg.Height = 100;
                    break;

                case AppConstants.CODE_APP_EXCEPTION:
                case AppConstants.CODE_USER_OR_PAW_ERROR:
                case AppConstants.CODE_DEVICE_OFFLINE:
                case AppConstants.CODE_DEVICE_ID_INVALID:
                case AppConstants.CODE_ER_UNLICENSE:
                case AppConstants.CODE_DEVICE_CAPABILITY:
                case AppConstants.CODE_OPEN_CHANNEL_RESOURE:
                case AppConstants.CODE_RETCODE_PARA:
                case AppConstants.CODE_RETCODE_NOTIMPL:
                case AppConstants.CODE_RETCODE_UNINSTALL:
                case AppConstants.CODE_RETCODE_STOP:
                case AppConstants.CODE_RETCODE_GETFAIL:
                    // These codes hide the reconnect button.
                    this.ButtonRefresh.Visibility = Visibility.Collapsed;
                    this.BorderMsg.Width = 300;
                    this.BorderMsg.Height = 100;
                    break;

                // Codes not listed above show the reconnect button.
                default:
                    this.ButtonRefresh.Visibility = Visibility.Visible;
                    this.BorderMsg.Width = 300;
                    this.BorderMsg.Height = 100;
                    break;
            }
        }
        #endregion

        #region IDropHandler 成员

        public void OnDragOver(DropInfo dropInfo)
        {
            // Every drag over this control is offered as a move, whatever is being dragged.
            dropInfo.Effects = DragDropEffects.Move;
        }

        public void OnDrop(DropInfo dropInfo)
        {
            if (this.DropAction != null)
            {
                // The drop is forwarded unchanged; nothing happens here if no handler is
                // subscribed.
                this.DropAction(dropInfo);
            }
        }

        #endregion

        #region 公共函数

        /// <summary>
        /// 设置错误信息
        /// <para>设置错误信息，如果图片文件存在，则显示文件对应的缩略图；
        /// 如果文件不存在，则显示默认的图片</para>
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="errorCode"></param>
        /// <param name="deviceID"></param>
        public void SetErrorMsg(string msg, int errorCode, string deviceID)
        {
            this.TextBlockErrorMsg.Text = msg;

            //修改图片
            string imageFile = AppContext.Context.CameraImagePath + "\\" + deviceID + ".jpg";
            if (!File.Exists(imageFile))
            {
                imageFile = AppContext.Context.CameraDefaultImage;
            }

            // The image must load first, because the fit below depends on the PlayerSize this call
            // records.
            this.ImageBrushBackground.ImageSource = GetBitmapImage(imageFile);

            if (this.PlayerSize != null)
            {
                // Uses the rendered size; before the first layout this can be zero, and the
                // SizeChanged handler redoes the fit once real sizes exist.
                this.CaculateFitSize(new Size(this.ActualWidth, this.ActualHeight), this.PlayerSize.Value);
            }

            // Runs even when the image failed to load, so the button state always follows the
            // latest code.
            SetButtonRefreshVisible(errorCode);
        }

        #endregion

        #region 界面事件

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.MouseLeftClick != null)
            {
                // Raised for any button press on the grid, with this control as the argument.
                this.MouseLeftClick(this);
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Nothing is fitted until an image size has been recorded by SetErrorMsg.
            if (this.PlayerSize != null)
            {
                this.CaculateFitSize(new Size(this.ActualWidth, this.ActualHeight), this.PlayerSize.Value);
            }
        }

        /// <summary>
        /// 重新连接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonRefresh_Click(object sender, RoutedEventArgs e)
        {
            NotifyButtonRefresh();
        }
        #endregion
    }
}
