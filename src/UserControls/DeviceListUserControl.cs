/*
 * Shows a tree of IP cameras and reports which camera the user picks. Double-clicking a tree item
 * raises TreeViewItemDeviceMouseDoubleClick with the selected camera view model, but only when a
 * handler is attached and the selection is a camera. The button asks the shared AppContext to
 * reload the tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoClient.Properties;
using VideoClient.ViewModels;

namespace VideoClient.UserControls
{
    /// <summary>
    /// DeviceListUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceListUserControl : UserControl
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger("DeviceListUserControl");

        public event System.Action<object, IPCameraViewModel> TreeViewItemDeviceMouseDoubleClick;
        public VideoClient.DataAccess.IDataAccessor DataAccessor
        {
            get
            {
                // Read from the shared context on every access rather than cached.
                return AppContext.Context.DataAccessor;
            }
        }

        public DeviceListUserControl()
        {
            this.InitializeComponent();
            this.InitializeUserControl();
        }

        private void InitializeUserControl()
        {
        }

        public bool TryGetSelectedDevice(out IPCameraViewModel selectedDevice)
        {
            // The `as` cast yields null when nothing is selected or the selected node isn't a
            // camera view model, so both cases return false.
            selectedDevice = this.TreeViewIPCameraList.SelectedItem as IPCameraViewModel;
            if (selectedDevice == null)
            {
                return false;
            }

            return true;
        }

        #region Event Handler

        private void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            IPCameraViewModel selectedDevice;
            // Double-clicking a node that isn't a camera, or having no subscribers, does nothing.
            if (TreeViewItemDeviceMouseDoubleClick != null && this.TryGetSelectedDevice(out selectedDevice))
            {
                TreeViewItemDeviceMouseDoubleClick(this, selectedDevice);
            }
        }

        private void ThreeStateImageButton_Click(object sender, RoutedEventArgs e)
        {
            // The returned value isn't awaited or kept, so the click handler returns before the
            // reload finishes.
            AppContext.Context.LoadIPCameraTreeViewModelAsync();
        }

        #endregion
    }
}
