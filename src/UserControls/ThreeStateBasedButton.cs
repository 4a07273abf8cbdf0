/*
 * A WPF Button subclass that only stores three images, BaseImage, ImageOver and ImageDown, as
 * dependency properties so they can be bound and styled. None of them is drawn here; they appear
 * only where a style's template for this type binds them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoClient.UserControls
{
	public class ThreeStateBasedButton : Button
	{
		public static readonly DependencyProperty BaseImageProperty;
		public static readonly DependencyProperty ImageOverProperty;
		public static readonly DependencyProperty ImageDownProperty;

		static ThreeStateBasedButton()
		{
			BaseImageProperty = DependencyProperty.Register("BaseImage", typeof(ImageSource), typeof(ThreeStateBasedButton), new UIPropertyMetadata(null));
			ImageOverProperty = DependencyProperty.Register("ImageOver", typeof(ImageSource), typeof(ThreeStateBasedButton), new UIPropertyMetadata(null));
			ImageDownProperty = DependencyProperty.Register("ImageDown", typeof(ImageSource), typeof(ThreeStateBasedButton), new UIPropertyMetadata(null));
			// WPF then looks up a default style keyed by this type instead of Button's, which is
			// where a template can use the three images.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ThreeStateBasedButton), new FrameworkPropertyMetadata(typeof(ThreeStateBasedButton)));
		}

		public ImageSource BaseImage
		{
			get { return (ImageSource)GetValue(BaseImageProperty); }
			set { SetValue(BaseImageProperty, value); }
		}

		public ImageSource ImageOver
		{
			get { return (ImageSource)GetValue(ImageOverProperty); }
			set { SetValue(ImageOverProperty, value); }
		}

		public ImageSource ImageDown
		{
			get { return (ImageSource)GetValue(ImageDownProperty); }
			set { SetValue(ImageDownProperty, value); }
		}
	}
}
