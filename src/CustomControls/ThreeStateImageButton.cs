/*
 * Extends Button with six dependency properties, an image and a brush for each of the normal,
 * hover and pressed states, so that templates, styles and bindings can read them. The class holds
 * no logic of its own that looks at these values, so switching between states has to happen in
 * whatever template or trigger uses them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VideoClient.CustomControls
{
    /// <summary>
    /// 具有三种状态(正常状态/鼠标经过/鼠标按下)进行切换的图片的按钮
    /// </summary>
    public class ThreeStateImageButton : Button
    {
        public BitmapImage NormalImage
        {
            // The getter reads the dependency-property store rather than a backing field, so a
            // value set through XAML, a style, a binding or an animation is what it returns; when
            // nothing is set, the as-cast yields null.
            get { return base.GetValue(NormalImageProperty) as BitmapImage; }
            set { base.SetValue(NormalImageProperty, value); }
        }
        public BitmapImage HoverImage
        {
            get { return base.GetValue(HoverImageProperty) as BitmapImage; }
            set { base.SetValue(HoverImageProperty, value); }
        }
        public BitmapImage DownImage
        {
            get { return base.GetValue(DownImageProperty) as BitmapImage; }
            set { base.SetValue(DownImageProperty, value); }
        }

        public Brush NormalBrush
        {
            get { return base.GetValue(NormalBrushProperty) as Brush; }
            set { base.SetValue(NormalBrushProperty, value); }
        }
        public Brush HoverBrush
        {
            get { return base.GetValue(HoverBrushProperty) as Brush; }
            set { base.SetValue(HoverBrushProperty, value); }
        }
        public Brush DownBrush
        {
            get { return base.GetValue(DownBrushProperty) as Brush; }
            set { base.SetValue(DownBrushProperty, value); }
        }

        /// <summary>
        /// Registered without PropertyMetadata, so the default is null and no change callback runs;
        /// the name string must match the CLR wrapper's name for XAML and bindings to resolve it.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register(
            "NormalImage",
            typeof(BitmapImage),
            typeof(ThreeStateImageButton));

        public static readonly DependencyProperty HoverImageProperty = DependencyProperty.Register(
            "HoverImage",
            typeof(BitmapImage),
            typeof(ThreeStateImageButton));

        public static readonly DependencyProperty DownImageProperty = DependencyProperty.Register(
            "DownImage",
            typeof(BitmapImage),
            typeof(ThreeStateImageButton));
        /// <summary>
        /// SetValue checks values against the registered type, so assigning something that is not a
        /// Brush to these properties throws instead of being stored.
        /// </summary>
        public static readonly DependencyProperty NormalBrushProperty = DependencyProperty.Register(
            "NormalBrush",
            typeof(Brush),
            typeof(ThreeStateImageButton));

        public static readonly DependencyProperty HoverBrushProperty = DependencyProperty.Register(
            "HoverBrush",
            typeof(Brush),
            typeof(ThreeStateImageButton));

        public static readonly DependencyProperty DownBrushProperty = DependencyProperty.Register(
            "DownBrush",
            typeof(Brush),
            typeof(ThreeStateImageButton));
    }
}
