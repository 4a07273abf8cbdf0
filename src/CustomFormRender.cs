/*
 * Sets up the base form renderer: the icon sits in a 20 by 20 box at (5, 5), form text is gray and
 * a shadow is shown.
 */
using Client.UI.Base.Configs;
using Client.UI.Base.Render;
using System.Drawing;

namespace VideoClient
{
    public class CustomFormRender : FormRender
    {
        public override void FormRenderConfigInit(FormRenderConfig config)
        {
            config.IconRect = new Rectangle(5, 5, 20, 20);
            config.FormTextColor = Color.Gray;
            config.IsShowShadow = true;
        }
    }
}
