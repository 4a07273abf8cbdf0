/*
 * A WPF message window whose text can be set from any thread through SetMessage, or through the
 * Msg dependency property, whose change callback writes the TextBlock. Alt+F4 is swallowed by
 * tracking the Alt state in one static flag shared by every instance.
 */
using System;
using System.Windows;
using System.Windows.Input;


namespace VideoClient.Windows
{
    /// <summary>
    /// ProcessingMsgBox.xaml 的交互逻辑
    /// </summary>
    public partial class ProcessingMsgBox : Window
    {
        public ProcessingMsgBox()
        {
            InitializeComponent();
            PreviewKeyDown += OnPreviewKeyDown;
            PreviewKeyUp += OnPreviewKeyUp;
        }

        public void SetMessage(string message)
        {
            // Invoke runs synchronously on the window's UI thread, so worker threads can call this
            // method, and the caller waits until the text has been set.
            this.Dispatcher.Invoke(new Action(() =>
            {
                TextBlockMsg.Text = message;
            }));
        }

        public static readonly DependencyProperty MsgProperty =
        DependencyProperty.Register("Msg", typeof(string), typeof(ProcessingMsgBox),
        new UIPropertyMetadata(
            (d,e) =>
            {
                // The callback gets a DependencyObject, so the cast is guarded before the
                // TextBlock is touched.
                if (d is ProcessingMsgBox)
                {
                    (d as ProcessingMsgBox).TextBlockMsg.Text = e.NewValue as string;
                }
            })
        );
        public string Msg
        {
            get { return (string)GetValue(MsgProperty); }
            set { SetValue(MsgProperty, value); }
        }

        /// <summary>
        /// This flag is static, so one instance's Alt press or release also affects every other
        /// instance.
        /// </summary>
        static bool AltDown = false;

        private static void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports keys as Key.System, so Alt and F4 are checked through
            // SystemKey rather than Key.
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                AltDown = true;
            }
            else if (e.SystemKey == Key.F4 && AltDown)
            {
                // 防止alt+f4关闭窗口
                e.Handled = true;
            }
        }

        private static void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                AltDown = false;
            }
        }
    }
}
