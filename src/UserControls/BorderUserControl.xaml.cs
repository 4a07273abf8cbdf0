/*
 * Code-behind whose only work is loading the control's XAML markup in its constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoClient.UserControls
{
	public partial class BorderUserControl : UserControl
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public BorderUserControl()
		{
			InitializeComponent();
		}
	}
}
