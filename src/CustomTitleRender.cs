/*
 * Adds close, maximize and minimize buttons, in that order, to the host form's title bar, each
 * with normal, hover and pressed images read through ClientUtils.TryReadBitmap. Each button is 24
 * by 24 and sits 5 pixels down, with left edges at 5, 31 and 57, so every button starts 2 pixels
 * after the previous one ends. The maximize button also takes a second image set for its maximized
 * state. All the work runs inside one try with an empty catch, so a failure drops the remaining
 * buttons without any report.
 */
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
            // Buttons already passed to AddButton before an exception stay in place; only the
            // later ones are skipped.
            try
            {
                System.Drawing.Image closeNormalImage;
                // The return value of TryReadBitmap is ignored, so the button is still built with
                // whatever the out parameter holds after a failed read.
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.CloseButtonNormal.png", out closeNormalImage);
                System.Drawing.Image closeHoverImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.CloseButtonHover.png", out closeHoverImage);
                System.Drawing.Image closeDownImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.CloseButtonDown.png", out closeDownImage);
                // The offset is measured from the title box, and close takes the first slot at x =
                // 5.
                CloseButton closeButton = new CloseButton(this.m_HostForm)
                {
                    TitleBoxOffset = new System.Drawing.Point(5, 5),
                    TitleBoxSize = new System.Drawing.Size(24, 24),
                    NormalImage = closeNormalImage,
                    HoverImage = closeHoverImage,
                    PressedImage = closeDownImage
                };
                // Close is added before maximize and minimize, matching the x order 5, 31, 57.
                base.AddButton(closeButton);
                System.Drawing.Image maxNormalImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MaxButtonNormal.png", out maxNormalImage);
                System.Drawing.Image maxHoverImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MaxButtonHover.png", out maxHoverImage);
                System.Drawing.Image maxDownImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MaxButtonDown.png", out maxDownImage);
                System.Drawing.Image restoreNormalImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.RestoreButtonNormal.png", out restoreNormalImage);
                System.Drawing.Image restoreHoverImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.RestoreButtonHover.png", out restoreHoverImage);
                System.Drawing.Image restoreDownImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.RestoreButtonDown.png", out restoreDownImage);
                MaximizeButton maximizeButton = new MaximizeButton(this.m_HostForm);
                // 31 = 5 + 24 + 2, which leaves a 2-pixel gap after the close button.
                maximizeButton.TitleBoxOffset = new System.Drawing.Point(31, 5);
                maximizeButton.TitleBoxSize = new System.Drawing.Size(24, 24);
                maximizeButton.NormalImage = maxNormalImage;
                maximizeButton.HoverImage = maxHoverImage;
                maximizeButton.PressedImage = maxDownImage;
                // The restore images go into the Max* properties, which are kept apart from the
                // Normal/Hover/Pressed set used in the other state.
                maximizeButton.MaxNormalImage = restoreNormalImage;
                maximizeButton.MaxHoverImage = restoreHoverImage;
                maximizeButton.MaxPressedImage = restoreDownImage;
                base.AddButton(maximizeButton);
                System.Drawing.Image miniNormalImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MiniButtonNormal.png", out miniNormalImage);
                System.Drawing.Image miniHoverImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MiniButtonHover.png", out miniHoverImage);
                System.Drawing.Image miniDownImage;
                ClientUtils.TryReadBitmap("VideoClient.Images.PrideRix.MiniButtonDown.png", out miniDownImage);
                MinimizeButton minimizeButton = new MinimizeButton(this.m_HostForm);
                // 57 = 31 + 24 + 2, which keeps the same 2-pixel gap after the maximize button.
                minimizeButton.TitleBoxOffset = new System.Drawing.Point(57, 5);
                minimizeButton.TitleBoxSize = new System.Drawing.Size(24, 24);
                minimizeButton.NormalImage = miniNormalImage;
                minimizeButton.HoverImage = miniHoverImage;
                minimizeButton.PressedImage = miniDownImage;
                base.AddButton(minimizeButton);
            }
            catch
            {
            }
        }
    }
}
