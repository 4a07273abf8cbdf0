// Plain stand-in for the vendor's WinForms skin library Client.UI (a form renderer, not rebuilt): only the members that
// CustomFormRender and CustomTitleRender use, holding their settings so the project's code compiles and runs.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Client.UI.Base.Configs;
using Client.UI.Base.Forms.Title;

namespace Client.UI.Base.Configs
{
    public class FormRenderConfig
    {
        public Rectangle IconRect { get; set; }
        public Color FormTextColor { get; set; }
        public bool IsShowShadow { get; set; }
    }
}

namespace Client.UI.Base.Render
{
    public class FormRender
    {
        public virtual void FormRenderConfigInit(FormRenderConfig config)
        {
        }
    }

    public class TitleRender
    {
        protected Form m_HostForm;
        protected readonly List<TitleButton> m_Buttons = new List<TitleButton>();

        public virtual void AddCustomButtons()
        {
        }

        protected void AddButton(TitleButton button)
        {
            m_Buttons.Add(button);
        }
    }
}

namespace Client.UI.Base.Forms.Title
{
    public abstract class TitleButton
    {
        protected TitleButton(Form hostForm)
        {
            HostForm = hostForm;
        }

        public Form HostForm { get; private set; }
        public Point TitleBoxOffset { get; set; }
        public Size TitleBoxSize { get; set; }
        public Image NormalImage { get; set; }
        public Image HoverImage { get; set; }
        public Image PressedImage { get; set; }
    }

    public class CloseButton : TitleButton
    {
        public CloseButton(Form hostForm) : base(hostForm) { }
    }

    public class MaximizeButton : TitleButton
    {
        public MaximizeButton(Form hostForm) : base(hostForm) { }

        public Image MaxNormalImage { get; set; }
        public Image MaxHoverImage { get; set; }
        public Image MaxPressedImage { get; set; }
    }

    public class MinimizeButton : TitleButton
    {
        public MinimizeButton(Form hostForm) : base(hostForm) { }
    }
}
