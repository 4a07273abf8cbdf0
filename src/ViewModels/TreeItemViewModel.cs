/*
 * Base for the nodes shown in the camera tree. IsSelected and IsExpanded raise change
 * notifications so a TreeView can bind to them both ways, and Children exists only for subclasses
 * whose HasChildren is true; both subclasses here, a group and the camera root, report true.
 */
using System.Collections.ObjectModel;
using VideoClient.ViewModels.Enumeration;

namespace VideoClient.ViewModels
{
    /// <summary>
    /// 树型节点的基类
    /// </summary>
    public abstract class TreeItemViewModel : ViewModelBase
    {
        private bool isSelected;
        private bool isExpanded;

        /// <summary>
        /// An empty or null ParentID makes TreeViewModel.AddChild put the node among the roots;
        /// otherwise it is attached only if a node with that ID was added before.
        /// </summary>
        public string ParentID { get; set; }
        /// <summary>
        /// 节点是否有子节点
        /// </summary>
        public abstract bool HasChildren { get; }

        public ObservableCollection<TreeItemViewModel> Children { get; private set; }

        public abstract TreeItemTypeEnum ItemType { get; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Notifies even when the value is unchanged.
                isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                NotifyPropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// HasChildren is read during the base constructor, before subclass constructors run, so
        /// overrides must not depend on subclass fields; leaf nodes keep Children null, and adding
        /// a child under one would throw.
        /// </summary>
        public TreeItemViewModel()
        {
            if (HasChildren)
            {
                Children = new ObservableCollection<TreeItemViewModel>();
            }
        }
    }

    public class GroupViewModel : TreeItemViewModel
    {
        public override bool HasChildren
        {
            get { return true; }
        }

        public override TreeItemTypeEnum ItemType
        {
            get { return TreeItemTypeEnum.GroupViewModel; }
        }
    }

    /// <summary>
    /// IPCamera总根节点
    /// </summary>
    public class IPCameraRoot : TreeItemViewModel
    {
        public override bool HasChildren
        {
            get { return true; }
        }

        public override TreeItemTypeEnum ItemType
        {
            get { return TreeItemTypeEnum.IPCameraRoot; }
        }
    }
}
