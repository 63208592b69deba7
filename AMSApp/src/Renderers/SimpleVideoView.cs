/*
 * A content view that only carries a bindable one-way string Src, empty by default, for whatever
 * renders it.
 */
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class SimpleVideoView : ContentView
    {

        public string Src
        {
            get => (string)GetValue(SrcProperty);
            set => SetValue(SrcProperty, value);
        }
        public static readonly BindableProperty SrcProperty =
            BindableProperty.Create(nameof(Src), typeof(string), typeof(SimpleVideoView), string.Empty, BindingMode.OneWay);
    }
}
