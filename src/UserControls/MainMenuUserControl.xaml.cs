/*
 * Shows the main navigation list: InitMenus stores the given configuration and binds its MenuItems
 * to the list box, so the list stays empty until InitMenus is called.
 */
using System.Windows;
using System.Windows.Controls;
using VideoClient.Configs;

namespace VideoClient.UserControls
{
    /// <summary>
    /// MainMenuUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class MainMenuUserControl : UserControl
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger("MainMenuUserControl");

        public MainMenuConfig MainMenuConfig
        { get; private set; }

        public MainMenuUserControl()
        {
            InitializeComponent();
            
        }

        public void InitMenus(MainMenuConfig mainMenuConfig)
        {
            MainMenuConfig = mainMenuConfig;
            // A null argument throws here, after the MainMenuConfig property has already been set
            // to null.
            this.ListBoxMenuList.ItemsSource = MainMenuConfig.MenuItems;
        }
    }
}
