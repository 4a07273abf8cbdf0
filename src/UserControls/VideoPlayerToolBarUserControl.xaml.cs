/*
 * Shows a camera's name and a mute button. It reports audio on/off requests and a return request
 * to subscribers without acting on them itself. Init stores the camera and at once requests audio
 * on. The IsOpen flag and the button image change only when OpenAudio or CloseAudio is called
 * back. A mute click therefore requests the opposite of the last confirmed state. Return requests
 * audio off and then cancels single play, in that order.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using VideoClient.ViewModels;

namespace VideoClient.UserControls
{
    /// <summary>
    /// VideoPlayerToolBarUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class VideoPlayerToolBarUserControl
    {
        public event Action<bool, IPCameraViewModel> SetAudioStatus;
        public event Action<object> CancelSinglePlay;

        /// <summary>
        /// The image name and ".png" are appended to this base, e.g. "OpenAudio" becomes
        /// ".../Images/Main/OpenAudio.png".
        /// </summary>
        private const string imageUri = "pack://application:,,,/VideoClient;component/Images/Main/";
        private IPCameraViewModel ipCamera;
        private bool IsOpen;

        public VideoPlayerToolBarUserControl()
        {
            InitializeComponent();
        }

        private void NotifyCancelSinglePlay()
        {
            if (CancelSinglePlay != null)
            {
                CancelSinglePlay(this);
            }
        }

        private void SetThreeStateBasedButtonImage(string imageName, string toolTip)
        {
            string imageSource = imageUri + imageName + ".png";
            // BeginInvoke queues the update on the control's dispatcher, so callers on any thread
            // may use it. The image changes after this method returns. Setting the base, down and
            // over images to the same picture keeps the button from changing look on hover or
            // press.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ButtonMute.BaseImage = new BitmapImage(new Uri(imageSource));
                ButtonMute.ImageDown = new BitmapImage(new Uri(imageSource));
                ButtonMute.ImageOver = new BitmapImage(new Uri(imageSource));
                ButtonMute.ToolTip = toolTip;
            }));
        }

        private void NotifySetAudioStatus(bool isOpen)
        {
            if (SetAudioStatus != null)
            {
                SetAudioStatus(isOpen, ipCamera);
            }
        }

        public void Init(IPCameraViewModel ipCamera)
        {
            this.TextBlockDeivceName.Text = ipCamera.Name;

            this.ipCamera = ipCamera;

            // IsOpen stays false here until a subscriber calls OpenAudio.
            NotifySetAudioStatus(true);
        }

        public void OpenAudio()
        {
            this.IsOpen = true;

            SetThreeStateBasedButtonImage("OpenAudio", "静音");
        }

        public void CloseAudio()
        {
            this.IsOpen = false;

            SetThreeStateBasedButtonImage("CloseAudio", "打开");
        }

        private void ButtonMute_Click(object sender, RoutedEventArgs e)
        {
            // The request is not applied here; IsOpen flips only through OpenAudio or CloseAudio.
            if (IsOpen)
            {
                NotifySetAudioStatus(false);
            }
            else
            {
                NotifySetAudioStatus(true);
            }
        }

        private void ButtonReturn_Click(object sender, RoutedEventArgs e)
        {
            NotifySetAudioStatus(false);

            NotifyCancelSinglePlay();
        }
    }
}
