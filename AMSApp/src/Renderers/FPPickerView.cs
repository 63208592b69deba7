using System.Windows.Input;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// Picker with a border, inner padding and a Font. Its items are list items, shown by their
    /// Text. Searchable asks for a list that can be filtered by typing (layout fields in display
    /// mode 4). SelectedItemChangedCommand runs with the new item each time the selection changes,
    /// once the change has settled.
    /// </summary>
    public class FPPickerView : Picker, IListView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(FPPickerView), Color.Default, BindingMode.OneWay);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create("BorderWidth", typeof(double), typeof(FPPickerView), 0d, BindingMode.OneWay);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(FPPickerView), new Thickness(0), BindingMode.OneWay);
        public static readonly BindableProperty SearchableProperty = BindableProperty.Create("Searchable", typeof(bool), typeof(FPPickerView), false, BindingMode.OneWay);
        public static readonly BindableProperty SelectedItemChangedCommandProperty = BindableProperty.Create("SelectedItemChangedCommand", typeof(ICommand), typeof(FPPickerView), null, BindingMode.OneWay);

        private bool _selectionChangedPending;

        public FPPickerView()
        {
            ItemDisplayBinding = new Binding(nameof(FenlaNor.AMS.App.IListItem.Text));
            SelectedIndexChanged += (sender, e) =>
            {
                // Runs once the selection has settled: a selection that the command itself sets
                // (reloading the items) while the picker is still setting this one is queued by the
                // picker, and would run the command again with a passing item.
                if (_selectionChangedPending)
                {
                    return;
                }
                _selectionChangedPending = true;
                Device.BeginInvokeOnMainThread(() =>
                {
                    _selectionChangedPending = false;
                    if (SelectedItemChangedCommand != null && SelectedItemChangedCommand.CanExecute(SelectedItem))
                    {
                        SelectedItemChangedCommand.Execute(SelectedItem);
                    }
                });
            };
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public bool Searchable
        {
            get { return (bool)GetValue(SearchableProperty); }
            set { SetValue(SearchableProperty, value); }
        }

        public ICommand SelectedItemChangedCommand
        {
            get { return (ICommand)GetValue(SelectedItemChangedCommandProperty); }
            set { SetValue(SelectedItemChangedCommandProperty, value); }
        }

        /// <summary>
        /// Spreads a Font over the picker's own font properties; a font without a size keeps the
        /// current FontSize.
        /// </summary>
        public void SetFont(Font font)
        {
            FontFamily = font.FontFamily;
            FontAttributes = font.FontAttributes;
            if (FontExtensions.GetSize(font) > 0)
            {
                FontSize = FontExtensions.GetSize(font);
            }
        }
    }
}
