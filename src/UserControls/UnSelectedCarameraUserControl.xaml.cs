/*
 * Acts as a drop target and click source for a camera view. As an IDropHandler it marks any drag
 * over it as a move and passes a finished drop to DropAction subscribers. A left mouse press on
 * its grid raises MouseLeftClick with the control itself as the argument. With no subscriber,
 * nothing happens.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VideoClient.DragDrop;
using VideoClient.ViewModels;

namespace VideoClient.UserControls
{
    /// <summary>
    /// UnSelectedCarameraUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class UnSelectedCarameraUserControl: IDropHandler
    {
        public event Action<DropInfo> DropAction;
        public event Action<object> MouseLeftClick;

        public UnSelectedCarameraUserControl()
        {
            InitializeComponent();
        }

        public void OnDragOver(DropInfo dropInfo)
        {
            // Setting Move here is what lets the drag continue over this control.
            dropInfo.Effects = DragDropEffects.Move;
        }

        public void OnDrop(DropInfo dropInfo)
        {
            if (DropAction != null)
            {
                DropAction(dropInfo);
            }
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Raised for the left button only.
            if (e.ChangedButton == MouseButton.Left && MouseLeftClick != null)
            {
                MouseLeftClick(this);
            }
        }
    }
}
