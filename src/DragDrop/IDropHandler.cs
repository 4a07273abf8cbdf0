namespace VideoClient.DragDrop
{
    /// <summary>
    /// Implemented by a drop target. OnDragOver sets DropInfo.Effects (and optionally
    /// DropTargetAdorner) to accept the drag; OnDrop receives the dropped data.
    /// </summary>
    public interface IDropHandler
    {
        void OnDragOver(DropInfo dropInfo);

        void OnDrop(DropInfo dropInfo);
    }
}
