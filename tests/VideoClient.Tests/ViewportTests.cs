using System.Reflection;
using System.Windows.Forms;
using VideoClient.UserControls.Viewport;
using Xunit;

namespace VideoClient.Tests
{
    /// <summary>
    /// The viewport fillers that load under Mono.
    /// </summary>
    public class ViewportTests
    {
        [Fact]
        public void DoubleClickOnButtonFillerRaisesItsDoubleClick()
        {
            using (ButtonFiller filler = new ButtonFiller())
            {
                int doubleClicks = 0;
                filler.MouseLeftDoubleClick += sender => doubleClicks++;
                Button button = (Button)filler.Controls[0];
                MethodInfo onMouseClick = typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);

                // A button reports each click of a double click with a click count of one.
                onMouseClick.Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                onMouseClick.Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });

                Assert.Equal(1, doubleClicks);
            }
        }
    }
}
