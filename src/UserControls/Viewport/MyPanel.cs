using System;
using System.Windows.Forms;
using VideoClient.DragDrop;
using VideoClient.ViewModels;

namespace VideoClient.UserControls.Viewport
{
    /// <summary>
    /// 播放窗口的填充面板，接收拖入的摄像头（WinForms拖放）
    /// </summary>
    public class MyPanel : Panel
    {
        /// <summary>
        /// 拖入摄像头，DropInfo.Data为IPCameraViewModel
        /// </summary>
        public event Action<DropInfo> DropAction;

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);

            // Only a camera is accepted: the camera list (WPF) hands its ID on as text, the only
            // part WinForms can read. WinForms keeps this effect for the following DragOver events.
            if (drgevent.Data.GetDataPresent(DataFormats.Text))
            {
                drgevent.Effect = DragDropEffects.Move;
            }
            else
            {
                drgevent.Effect = DragDropEffects.None;
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            IPCameraViewModel ipCamera;
            if (AppContext.Context.GetIPCameraViewModelByID(drgevent.Data.GetData(DataFormats.Text) as string, out ipCamera) && DropAction != null)
            {
                DropAction(new DropInfo(ipCamera));
            }
        }
    }
}
