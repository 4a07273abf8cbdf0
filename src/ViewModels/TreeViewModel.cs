using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoClient.ViewModels
{
	/// <summary>
	///     ViewModel (MVVM pattern) for a tree view which 
	///     contains a hierarchical collection of item view model's.
	/// </summary>
	public class TreeViewModel : ViewModelBase
	{
		public static IPCameraViewModel VirtualRoot = new IPCameraViewModel
		{
			ID = "VirtualRoot",
			Name = "加载摄像头列表中...",
			IsSelected = false,
			IsExpanded = false
		};

		public static IPCameraViewModel FailureRoot = new IPCameraViewModel
		{
			ID = "FailureRoot",
			Name = "加载失败",
			IsSelected = false,
			IsExpanded = false
		};

		/// <summary>
		/// Root is static, so every TreeViewModel shares this node and its Children.
		/// </summary>
		public static IPCameraRoot Root = new IPCameraRoot
		{
			ID = "Root",
			Name = "根节点",
			IsSelected = false,
			IsExpanded = true
		};

		/// <summary>
		/// 存放树节点的Dict，ID为键
		/// </summary>
		private Dictionary<string, TreeItemViewModel> items;

		/// <summary>
		///     Returns a read-only collection containing the tree's root item view models.
		/// </summary>
		public ObservableCollection<TreeItemViewModel> Roots { get; private set; }

		#region 构造函数
		/// <summary>
		///     Initializes a new instance of the <see cref="TreeViewModel" /> class.
		/// </summary>
		public TreeViewModel()
		{
			items = new Dictionary<string, TreeItemViewModel>();
			Roots = new ObservableCollection<TreeItemViewModel>();
		}
		#endregion
		#region 公共方法
		/// <summary>
		/// 添加树节点
		/// </summary>
		/// <param name="newChild"></param>
		public void AddChild(TreeItemViewModel newChild)
		{
			// A repeated ID replaces the map entry, but the earlier node stays in the tree.
			items[newChild.ID] = newChild;
			if (!string.IsNullOrEmpty(newChild.ParentID))
			{
				TreeItemViewModel itemVM;
				// The parent must be added first; otherwise the node is indexed but shows up
				// nowhere in the tree.
				if (items.TryGetValue(newChild.ParentID, out itemVM))
				{
					itemVM.Children.Add(newChild);
				}
			}
			else
			{
				Roots.Add(newChild);
			}
		}

		/// <summary>
		/// 删除ID为childID的树节点
		/// </summary>
		/// <param name="childID"></param>
		public void RemoveChild(string childID)
		{
			TreeItemViewModel child;
			if (!items.TryGetValue(childID, out child))
			{
				return;
			}
			if (!string.IsNullOrEmpty(child.ParentID))
			{
				TreeItemViewModel parent;
				if (items.TryGetValue(child.ParentID, out parent))
				{
					parent.Children.Remove(child);
				}
			}
			else
			{
				Roots.Remove(child);
			}
			// Only this node leaves the map; entries for its descendants remain.
			items.Remove(childID);
		}

		/// <summary>
		/// 试图以字符串格式的视频设备标识符（PhysicalDeviceID）获取对应的视频设备包装对象
		/// </summary>
		/// <param name="deviceID"></param>
		/// <param name="device"></param>
		/// <returns></returns>
		public bool TryGetDeviceViewModel(string deviceID, out IPCameraViewModel device)
		{
			device = null;
			TreeItemViewModel treeNode;
			// An existing node with this ID that is not a camera also yields false, with device
			// left null.
			if (items.TryGetValue(deviceID, out treeNode) && treeNode is IPCameraViewModel)
			{
				device = treeNode as IPCameraViewModel;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 重置树
		/// </summary>
		public void Clear()
		{
			// Root is static, so this empties it for every instance, not just this tree.
			Root.Children.Clear();
			items.Clear();
			Roots.Clear();
		}

		#endregion
	}
}
