/*
 * Turns presses on four pan buttons into camera PTZ commands raised through OnPTZCommand. A press
 * raises the single-step pan command at once, stores the matching long-pan command in
 * playerPTZCommand and enables ptzTimer. The timer's Elapsed handler then re-raises that stored
 * command every interval until the mouse-up handler disables the timer.
 */
using System;
using System.Windows.Input;
using System.Timers;
using VideoClient.Interop;
using System.Windows.Controls;

namespace VideoClient.UserControls
{
    /// <summary>
    /// PTZControlUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class PTZControlUserControl : UserControl
    {
        public event Action<InteropConstants.PlayerPTZCommand> OnPTZCommand;
        /// <summary>
        /// 云控定时器间隔
        /// </summary>
        private int ptzTimerInterval = 500;
        /// <summary>
        /// 云台控制定时器
        /// </summary>
        private Timer ptzTimer;
        /// <summary>
        /// 当前云台控制命令
        /// </summary>
        private InteropConstants.PlayerPTZCommand playerPTZCommand;

        public PTZControlUserControl()
        {
            InitializeComponent();

            Initialize();
        }

        private void Initialize()
        {
            //初始化长按定时器
            ptzTimer = new Timer();
            // The field is read only here, so changing ptzTimerInterval after construction has no
            // effect on the timer.
            ptzTimer.Interval = ptzTimerInterval;
            ptzTimer.Elapsed += ptzTimer_Elapsed;
            ptzTimer.Enabled = false;
        }

        private void NotifyOnPTZCommand(InteropConstants.PlayerPTZCommand ptzCommand)
        {
            if (OnPTZCommand != null)
            {
                OnPTZCommand(ptzCommand);
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so subscribers receive the
        /// repeated commands off the UI thread and must marshal any UI work themselves.
        /// </summary>
        private void ptzTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            NotifyOnPTZCommand(playerPTZCommand);
        }

        #region 云台控制

        private void ButtonPTZControlTop_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NotifyOnPTZCommand(InteropConstants.PlayerPTZCommand.PlayerPTZ_PanUp);
            // The long command is stored before the timer is enabled, so the first tick already
            // sends the right direction.
            playerPTZCommand = InteropConstants.PlayerPTZCommand.PlayerPTZ_LongPanUp;
            ptzTimer.Enabled = true;
        }

        private void ButtonPTZControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The first tick comes one full interval (500 ms) after the press, so a release sooner
            // than that sends only the single-step command.
            ptzTimer.Enabled = false;
        }

        private void ButtonPTZControlLef_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NotifyOnPTZCommand(InteropConstants.PlayerPTZCommand.PlayerPTZ_PanLeft);
            playerPTZCommand = InteropConstants.PlayerPTZCommand.PlayerPTZ_LongPanLeft;
            ptzTimer.Enabled = true;
        }

        private void ButtonPTZControlRight_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NotifyOnPTZCommand(InteropConstants.PlayerPTZCommand.PlayerPTZ_PanRight);
            playerPTZCommand = InteropConstants.PlayerPTZCommand.PlayerPTZ_LongPanRight;
            ptzTimer.Enabled = true;
        }

        private void ButtonPTZControlDown_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NotifyOnPTZCommand(InteropConstants.PlayerPTZCommand.PlayerPTZ_PanDown);
            playerPTZCommand = InteropConstants.PlayerPTZCommand.PlayerPTZ_LongPanDown;
            ptzTimer.Enabled = true;
        }

        #endregion
    }
}
