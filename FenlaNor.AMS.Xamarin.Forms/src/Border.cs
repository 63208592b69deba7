/*
 * Declares a content view that carries border settings as bindable properties: a thickness that
 * defaults to zero on every side, a color that defaults to black, and a per-corner radius that
 * defaults to zero. The class has no drawing code. Each value is stored and read only through
 * GetValue and SetValue, so bindings and styles can set it like any other bindable property.
 */
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
	public class Border : ContentView, IBorderable
	{
        /// <summary>
        /// Defaults to a Thickness of zero on all four sides. Bindings flow one way, from the
        /// source into this view.
        /// </summary>
        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(propertyName: nameof(BorderThickness),
                                    returnType: typeof(Thickness),
                                    declaringType: typeof(Border),
                                    defaultValue: new Thickness(0),
                                    defaultBindingMode: BindingMode.OneWay);

        public Thickness BorderThickness { 
            get => (Thickness) GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(propertyName: nameof(BorderColor),
                                    returnType: typeof(Color),
                                    declaringType: typeof(Border),
                                    defaultValue: Color.Black,
                                    defaultBindingMode: BindingMode.OneWay);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>
        /// The parameterless CornerRadius used as the default has all four radii at zero.
        /// </summary>
        public static readonly BindableProperty MultiCornerRadiusProperty =
            BindableProperty.Create(propertyName: nameof(MultiCornerRadius),
                                    returnType: typeof(CornerRadius),
                                    declaringType: typeof(Border),
                                    defaultValue: new CornerRadius(),
                                    defaultBindingMode: BindingMode.OneWay);


        /// <summary>
        /// The converter lets XAML give this property as a string instead of building a
        /// CornerRadius in code.
        /// </summary>
        [TypeConverter(typeof(CornerRadiusTypeConverter))]
        public CornerRadius MultiCornerRadius
        {
            get => (CornerRadius)GetValue(MultiCornerRadiusProperty);
            set => SetValue(MultiCornerRadiusProperty, value);
        }
    }
}
