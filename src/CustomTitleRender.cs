using Client.UI.Base.Forms.Title;
using VideoClient.Utils;

namespace VideoClient
{
    /// <summary>
    /// 自定义标题
    /// </summary>
    public class CustomTitleRender: Client.UI.Base.Render.TitleRender
    {
        /// <summary>
        /// 自定义操作按钮
        /// </summary>
        public override void AddCustomButtons()
        {
            // An exception stops the remaining buttons from being added; buttons already added are
            // not removed here.
            try
            {
                System.Drawing.Image image;
                // Images are read by full embedded resource name, so renaming an image file or its
                // folder changes the string needed here.
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.CloseButtonNormal.png", out image);
                System.Drawing.Image image_1;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.CloseButtonHover.png", out image_1);
                System.Drawing.Image image_2;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.CloseButtonDown.png", out image_2);
                // Each button is 24 px wide with a 2 px gap, so the offsets step by 26: close at x
                // 5, maximise at 5 + 26 = 31, minimise at 31 + 26 = 57.
                CloseButton closeButton = new CloseButton(this.m_HostForm)
                {
                    TitleBoxOffset = new System.Drawing.Point(5, 5),
                    TitleBoxSize = new System.Drawing.Size(24, 24),
                    NormalImage = image,
                    HoverImage = image_1,
                    PressedImage = image_2
                };
                // Buttons are added in close, maximise, minimise order, matching their rising x
                // offsets.
                base.AddButton(closeButton);
                System.Drawing.Image image_3;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MaxButtonNormal.png", out image_3);
                System.Drawing.Image image_4;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MaxButtonHover.png", out image_4);
                System.Drawing.Image image_5;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MaxButtonDown.png", out image_5);
                System.Drawing.Image image_6;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.RestoreButtonNormal.png", out image_6);
                System.Drawing.Image image_7;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.RestoreButtonHover.png", out image_7);
                System.Drawing.Image image_8;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.RestoreButtonDown.png", out image_8);
                MaximizeButton maximizeButton = new MaximizeButton(this.m_HostForm);
                maximizeButton.TitleBoxOffset = new System.Drawing.Point(31, 5);
                maximizeButton.TitleBoxSize = new System.Drawing.Size(24, 24);
                maximizeButton.NormalImage = image_3;
                maximizeButton.HoverImage = image_4;
                maximizeButton.PressedImage = image_5;
                // The Max* slots take the restore images rather than a second maximise set.
                maximizeButton.MaxNormalImage = image_6;
                maximizeButton.MaxHoverImage = image_7;
                maximizeButton.MaxPressedImage = image_8;
                base.AddButton(maximizeButton);
                System.Drawing.Image image_9;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MiniButtonNormal.png", out image_9);
                System.Drawing.Image image_10;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MiniButtonHover.png", out image_10);
                System.Drawing.Image image_11;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MiniButtonDown.png", out image_11);
                MinimizeButton minimizeButton = new MinimizeButton(this.m_HostForm);
                minimizeButton.TitleBoxOffset = new System.Drawing.Point(57, 5);
                minimizeButton.TitleBoxSize = new System.Drawing.Size(24, 24);
                minimizeButton.NormalImage = image_9;
                minimizeButton.HoverImage = image_10;
                minimizeButton.PressedImage = image_11;
                base.AddButton(minimizeButton);
            }
            catch
            {
            }
        }
    }
}
