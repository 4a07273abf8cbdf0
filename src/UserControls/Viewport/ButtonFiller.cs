/*
 * Serves as a viewport filler made of one button that fills the whole control. Open, Close and
 * Destroy do nothing and return 0, and SetVisibility only stores a flag. A button Click raises
 * MouseLeftClick, the timing between MouseClick events produces MouseLeftDoubleClick, and mouse
 * moves over the control raise MouseMove.
 */
using System;
using System.Windows.Forms;
using VideoClient.ViewModels;

namespace VideoClient.UserControls.Viewport
{
    public partial class ButtonFiller : UserControl, IViewportFiller
    {
        public event Action<object> MouseLeftClick;
        public event Action<object> MouseLeftDoubleClick;
        public event Action<object> MouseMove;
        public event Action<object> ButtonCloseClick;
        public event Action<object> Loaded;
        protected bool isVisible = false;
        /// <summary>
        /// A button's MouseClick always carries one click, so a double click is two clicks within
        /// the system double-click time.
        /// </summary>
        private DateTime lastClickTime = DateTime.MinValue;

        public event Action<IPCameraViewModel> DropAction;

        public ButtonFiller()
        {
            InitializeComponent();
        }

        #region IViewportFiller 成员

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

        public void SetVisibility(bool value)
        {
            isVisible = value;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (MouseLeftClick != null)
            {
                MouseLeftClick(this);
            }
        }

        private void button1_MouseClick(object sender, MouseEventArgs e)
        {
            // With a 500 ms DoubleClickTime, clicks at 0 and 300 ms make a double click. The reset
            // to MinValue means a third click at 450 ms starts a new pair instead of counting as
            // another double click. The first click ever compares against MinValue, so it is never
            // a double click.
            bool isDoubleClick = (DateTime.Now - lastClickTime).TotalMilliseconds <= SystemInformation.DoubleClickTime;
            lastClickTime = isDoubleClick ? DateTime.MinValue : DateTime.Now;
            if (isDoubleClick && MouseLeftDoubleClick != null)
            {
                MouseLeftDoubleClick(this);
            }
        }

        /// <summary>
        /// Only moves over the UserControl's own surface reach this override, because moves over
        /// the docked button go to the button.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (MouseMove != null)
            {
                MouseMove(this);
            }
        }



    }
}
