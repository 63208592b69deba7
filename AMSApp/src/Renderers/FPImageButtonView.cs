/*
 * Extends a Button with four one-way bindable properties for an image: its source, its orientation
 * relative to the text, and requested image height and width. Each property is a plain
 * GetValue/SetValue wrapper over its static BindableProperty, so the values take part in bindings
 * and styles. Nothing in this class reads them to lay out or draw the image. A Source given as a
 * string, for example in XAML, is turned into an ImageSource by ImageSourceConverter.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class FPImageButtonView : Button, IFPImage
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create("Source", typeof(ImageSource), typeof(FPImageButtonView), default(ImageSource), BindingMode.OneWay,
                propertyChanged: (bindable, oldvalue, newvalue) =>
                 {
                     var target = (VisualElement)bindable;
                     target.ToString();
                 });

		/// <summary>
		/// Lets a string Source become an ImageSource: an absolute URI that is not a file URI is
		/// loaded as a URI image, and any other string is treated as a file name.
		/// </summary>
		[TypeConverter(typeof(ImageSourceConverter))]
		public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Defaults to ImageToLeft when no orientation is set.
        /// </summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create("Orientation", typeof(ImageOrientation), typeof(FPImageButtonView), ImageOrientation.ImageToLeft, BindingMode.OneWay);

        public ImageOrientation Orientation
        {
            get { return (ImageOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Defaults to 0, and this class puts no range on it.
        /// </summary>
        public static readonly BindableProperty ImageHeightRequestProperty =
            BindableProperty.Create("ImageHeightRequest", typeof(int), typeof(FPImageButtonView), 0, BindingMode.OneWay);

        public int ImageHeightRequest
        {
            get { return (int)GetValue(ImageHeightRequestProperty); }
            set { SetValue(ImageHeightRequestProperty, value); }
        }

        /// <summary>
        /// Defaults to 0, like the height request.
        /// </summary>
        public static readonly BindableProperty ImageWidthRequestProperty =
            BindableProperty.Create("ImageWidthRequest", typeof(int), typeof(FPImageButtonView), 0, BindingMode.OneWay);

        public int ImageWidthRequest
        {
            get { return (int)GetValue(ImageWidthRequestProperty); }
            set { SetValue(ImageWidthRequestProperty, value); }
        }
    }
}
