/*
 * Builds a settings row as a two-column grid: column 0 holds a label bound to Text, and column 1
 * holds whatever view AccessoryView is set to. Changing AccessoryView swaps the right-hand view
 * through SetAccessoryView and leaves the label in place. The ICell members expose the cell's
 * visibility flag and its base heights, so code that works with ICell can hide rows.
 */
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// A table row with its text on the left and a control of the page's choosing (a picker, a
    /// date picker, ...) on the right, as settings pages build them. It can be hidden like the
    /// other table cells.
    /// </summary>
    public class AccessoryViewCell : ViewCell, ICell
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(AccessoryViewCell), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty AccessoryViewProperty =
            BindableProperty.Create(nameof(AccessoryView), typeof(View), typeof(AccessoryViewCell), null, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((AccessoryViewCell)b).SetAccessoryView((View)n));

        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(AccessoryViewCell), true, BindingMode.TwoWay);

        private readonly Grid _grid;

        public AccessoryViewCell()
        {
            // The first column sizes to the label and the second takes the rest of the width, so
            // the accessory view gets whatever the text leaves.
            _grid = new Grid { Padding = new Thickness(15, 0), ColumnSpacing = 12, MinimumHeightRequest = 44 };
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var label = new Label { VerticalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation };
            // The binding source is this cell, so the label follows the cell's own Text property
            // rather than the row's BindingContext.
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            _grid.Children.Add(label, 0, 0);
            View = _grid;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public View AccessoryView
        {
            get => (View)GetValue(AccessoryViewProperty);
            set => SetValue(AccessoryViewProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        double ICell.Height => base.Height;

        double ICell.RenderHeight => base.RenderHeight;

        private void SetAccessoryView(View view)
        {
            // Removes every grid child except index 0, which is the label. It walks backwards so
            // that removals don't shift the indices still to visit. The old accessory is always
            // dropped before the new one is added, and a null view leaves only the label.
            for (int i = _grid.Children.Count - 1; i > 0; i--)
            {
                _grid.Children.RemoveAt(i);
            }
            if (view != null)
            {
                view.VerticalOptions = LayoutOptions.Center;
                _grid.Children.Add(view, 1, 0);
            }
        }
    }
}
