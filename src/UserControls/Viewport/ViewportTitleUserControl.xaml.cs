/*
 * Lets the viewport title act as a drop target through IDropHandler: OnDragOver accepts drags that
 * carry file-drop data by setting a move effect and an insert adorner, and OnDrop checks for the
 * same format.
 */
using System.Windows;
using System.Windows.Controls;
using VideoClient.DragDrop;

namespace VideoClient.UserControls.Viewport
{
    /// <summary>
    /// ViewportTitleUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class ViewportTitleUserControl : UserControl, IDropHandler
    {
        public ViewportTitleUserControl()
        {
            InitializeComponent();
        }

        public void OnDragOver(DropInfo dropInfo)
        {
            // A drag without file-drop data leaves dropInfo unchanged, so this control sets no
            // effect or adorner for it.
            if (dropInfo.DragEventArgs.Data.GetDataPresent(DataFormats.FileDrop))
            {
                dropInfo.Effects = DragDropEffects.Move;
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            }
        }

        public void OnDrop(DropInfo dropInfo)
        {
            if (dropInfo.DragEventArgs.Data.GetDataPresent(DataFormats.FileDrop))
            {
                
            }
        }
    }
}
