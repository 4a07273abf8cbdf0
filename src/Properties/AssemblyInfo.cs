using System.Windows;

// 主题资源在本程序集的Themes/Generic.xaml中(ThreeStateBasedButton的默认样式), 没有按系统主题区分的资源字典
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
