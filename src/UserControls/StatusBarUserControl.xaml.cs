/*
 * Status bar control that shows the current date and time. A System.Timers.Timer, created and
 * started from the constructor, fires every 5000 ms and rewrites the time text.
 */
using System;
using System.Windows.Controls;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace VideoClient.UserControls
{
    /// <summary>
    /// StatusBarUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class StatusBarUserControl : UserControl
    {
        //系统时间定时器
        private Timer nowTimer;
        //刷新计时器间隔（毫秒）
        private const int timerInterval = 5000;

        public StatusBarUserControl()
        {
            InitializeComponent();
            InitializeUserControl();
        }

        /// <summary>
        /// 初始化用户控件
        /// </summary>
        private void InitializeUserControl()
        {
            nowTimer = new Timer();
            nowTimer.Interval = timerInterval;
            nowTimer.Elapsed += nowTimer_Elapsed;
            nowTimer.Start();
        }

        /// <summary>
        /// 计时器，刷新系统时间
        /// </summary>
        void nowTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            //更新系统时间
            Dispatcher.Invoke(new Action(() =>
            {
                // Elapsed is raised on a thread-pool thread, so the text is set through
                // Dispatcher.Invoke on the UI thread.
                TextBlockNowTime.Text = DateTime.Now.ToString("yyyy年MM月dd日 HH:mm");
            }));
        }
    }
}
