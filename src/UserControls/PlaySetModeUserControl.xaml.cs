/*
 * Turns clicks on five layout radio buttons into SetLayoutMode events carrying the matching
 * LayoutModeEnum, and logs each choice. SetLayoutModeRadioButton goes the other way and checks the
 * button for a mode chosen elsewhere. It sets IsChecked directly instead of clicking, so it raises
 * no event.
 */
using log4net;
using System;
using System.Windows;
using System.Windows.Controls;
using VideoClient.IPCameraManager;

namespace VideoClient.UserControls
{
	/// <summary>
	/// PlaySetModeUserControl.xaml 的交互逻辑
	/// </summary>
	public partial class PlaySetModeUserControl : UserControl
	{
		/// <summary>
		/// The logger is named by the string shown, not by this class, so its entries appear under
		/// that name.
		/// </summary>
		private static ILog logger = LogManager.GetLogger("RealTimeVideoPlayUserControl");

		public PlaySetModeUserControl()
		{
			InitializeComponent();
		}

		//显示模式设置 一分格
		//显示模式设置 二分格
		//显示模式设置 四分格
		//显示模式设置 六分格
		//显示模式设置 九分格
		public event Action<LayoutModeEnum> SetLayoutMode;

		private void NotifySetLayoutMode(LayoutModeEnum layoutMode)
		{
			// With no subscribers the event is null, and this check keeps a click from throwing.
			if (SetLayoutMode != null)
			{
				SetLayoutMode(layoutMode);
			}
		}

		/// <summary>
		/// 设置RadioButton控件选中状态
		/// </summary>
		/// <param name="layoutMode"></param>
		public void SetLayoutModeRadioButton(LayoutModeEnum layoutMode)
		{
			switch (layoutMode)
			{
				case LayoutModeEnum.Single:
					RadioButtonOne.IsChecked = true;
					break;
				case LayoutModeEnum.Double:
					RadioButtonTwo.IsChecked = true;
					break;
				case LayoutModeEnum.Quad:
					RadioButtonFour.IsChecked = true;
					break;
				case LayoutModeEnum.Six:
					RadioButtonSix.IsChecked = true;
					break;
				case LayoutModeEnum.Nine:
					RadioButtonNine.IsChecked = true;
					break;
				// A mode outside the five listed leaves every button's state unchanged.
				default:
					break;
			}
		}

		private void RadioButton_Click(object sender, RoutedEventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			// Dispatches on the button's Name from the XAML, so renaming a button there without
			// updating these strings silently drops its clicks.
			switch (rb.Name)
			{
				case "RadioButtonOne":
					logger.Info(AppConstants.LOGUIACTIONLOG + "设置一分格");
					NotifySetLayoutMode(LayoutModeEnum.Single);
					break;

				case "RadioButtonTwo":
					logger.Info(AppConstants.LOGUIACTIONLOG + "设置二分格");
					NotifySetLayoutMode(LayoutModeEnum.Double);
					break;

				case "RadioButtonFour":
					logger.Info(AppConstants.LOGUIACTIONLOG + "设置四分格");
					NotifySetLayoutMode(LayoutModeEnum.Quad);
					break;

				case "RadioButtonSix":
					logger.Info(AppConstants.LOGUIACTIONLOG + "设置六分格");
					NotifySetLayoutMode(LayoutModeEnum.Six);
					break;

				case "RadioButtonNine":
					logger.Info(AppConstants.LOGUIACTIONLOG + "设置九分格");
					NotifySetLayoutMode(LayoutModeEnum.Nine);
					break;

				default:
					break;
			}
		}
	}
}
