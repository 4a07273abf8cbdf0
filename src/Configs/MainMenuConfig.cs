using System.Collections.Generic;
using System.Xml.Serialization;

namespace VideoClient.Configs
{
    /// <summary>
    /// 主导航栏配置, 由嵌入的MainMenuConfig.xml读出
    /// </summary>
    [XmlRoot("MainMenuConfig")]
    public class MainMenuConfig
    {
        /// <summary>
        /// 导航栏的菜单项, 每项的文字即ListBox中显示的内容
        /// </summary>
        [XmlArray("MenuItems")]
        [XmlArrayItem("MenuItem")]
        public List<string> MenuItems { get; set; }
    }
}
