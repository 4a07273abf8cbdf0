/*
 * Shows the client version and, if the embedded product-introduction resource can be read, parses
 * it as XML and lists its introductions.
 */
using System.Windows.Controls;
using VideoClient.Configs;
using VideoClient.Utils;
using JalmeBex.Utility.Misc;

namespace VideoClient.UserControls
{
    public partial class WelcomeUserControl : UserControl
    {
        public WelcomeUserControl()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent, because it writes to named XAML elements that exist
            // only then.
            this.InitializeUserControl();
        }


        private void InitializeUserControl()
        {
            TextBlockVersion.Text = "版本 " + ClientUtils.GetClientVersion().ToString();
            string sContent;
            // When the read fails, the list box is left without an item source and stays empty.
            if (ClientUtils.TryReadEmbeddedResource(AppConstants.EMBEDDED_RESOURCE_NAME_PRODUCTINTRODUCTION, out sContent))
            {
                ProductIntroduction item = XmlHelper.Parse<ProductIntroduction>(sContent);
                ListBoxIntroductions.ItemsSource = item.Introductions;
            }
        }
    }
}
