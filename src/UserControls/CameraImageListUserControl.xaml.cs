/*
 * Shows the application's shared camera list in a list box and lets the user step through it with
 * previous and next buttons. A double click raises onCameraSelected with the selected camera, and
 * pressing on an item starts a drag that carries that camera. As a drop handler, the control marks
 * file drags with a move effect and an insert marker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoClient.DragDrop;
using VideoClient.ViewModels;

namespace VideoClient.UserControls
{
    public partial class CameraImageListUserControl : UserControl, IDropHandler
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger("CameraImageListUserControl");

        public CameraImageListUserControl()
        {
            InitializeComponent();
            InitializeUserControl();
        }

        #region Initialize

        private void InitializeUserControl()
        {
            // Binds to the shared camera list, so every instance of this control shows the same
            // collection.
            this.DataContext = AppContext.Context.IPCameraList;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with this control as sender; the camera is null when the selected item is not an
        /// IPCameraViewModel.
        /// </summary>
        public event Action<object, IPCameraViewModel> onCameraSelected;

        #endregion

        #region Methods

        private void MovePrevious()
        {
            // SelectedIndex is -1 when nothing is selected, so this does nothing then, just as it
            // does at the first item.
            if (ListBoxVideos.SelectedIndex > 0)
            {
                ListBoxVideos.SelectedIndex--;
                ScrollIntoView();
            }
        }

        private void MoveNext()
        {
            // With no selection in a three-item list, -1 < 2 holds and the first item becomes
            // selected; in an empty list -1 < -1 fails and nothing changes.
            if (ListBoxVideos.SelectedIndex < ListBoxVideos.Items.Count - 1)
            {
                ListBoxVideos.SelectedIndex++;
                ScrollIntoView();
            }
        }

        private void ScrollIntoView()
        {
            // ContainerFromIndex yields null while the item has no generated container, for
            // example when virtualized off-screen, and then no scrolling happens.
            var listviewItem =
               ListBoxVideos.ItemContainerGenerator.ContainerFromIndex(ListBoxVideos.SelectedIndex) as ListBoxItem;        
            if (listviewItem != null)
            {
                listviewItem.BringIntoView();
            }
        }

        private void NotifyOnCameraSelected(IPCameraViewModel value)
        {
            if (onCameraSelected != null)
            {
                onCameraSelected(this, value);
            }
        }
        #endregion

        #region UIEvents

        #region Navigation

        private void ButtonPreviousImage_Click(object sender, RoutedEventArgs e)
        {
            MovePrevious();
        }

        private void ButtonNextImage_Click(object sender, RoutedEventArgs e)
        {
            MoveNext();
        }

        #endregion

        private void ListBoxVideos_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try {
                // Acts on the current selection, which may differ from the item under the pointer.
                var selectedItem = ListBoxVideos.SelectedItem;
                if (selectedItem == null) {
                    return;
                }
                NotifyOnCameraSelected(selectedItem as IPCameraViewModel);                 
            }
            catch (Exception ex) {
                // Exceptions from the selection handlers are logged here instead of escaping the
                // input event.
                logger.Error("打开选中的摄像头异常", ex);
            }
        }

        #endregion

        #region IDropHandler Members

        public void OnDragOver(DropInfo dropInfo)
        {
            // Only file drags get the move effect and insert marker; other drags keep their
            // effects.
            if (dropInfo.DragEventArgs.Data.GetDataPresent(DataFormats.FileDrop))
            {
                dropInfo.Effects = DragDropEffects.Move;
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            }
        }

        public void OnDrop(DropInfo dropInfo)
        {
            try
            {
                var dataPresent = dropInfo.DragEventArgs.Data.GetDataPresent(DataFormats.FileDrop);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        private void ListBoxItemPlayList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts dragging the camera under the mouse; a pane that takes the drop opens it.
            // WPF targets read the camera itself, the WinForms video pane its ID as text.
            ListBoxItem item = sender as ListBoxItem;
            IPCameraViewModel ipCamera = item == null ? null : item.DataContext as IPCameraViewModel;
            if (ipCamera != null)
            {
                DataObject data = new DataObject(ipCamera);
                data.SetText(ipCamera.ID);
                // DoDragDrop blocks until the drop completes or is cancelled.
                System.Windows.DragDrop.DoDragDrop(item, data, DragDropEffects.Move);
            }
        }

        private void ListBoxVideoList_Drop(object sender, DragEventArgs e)
        {
           
        }

        private void ListBoxVideoList_PreviewDrop(object sender, DragEventArgs e)
        {
        }
    }
}
