// Stand-in for DevExpress.XamarinForms.Editors (TextEdit, DateEdit, ComboBoxEdit; the library is not served).
using System;
using System.Collections;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Editors {
    /// <summary>A text editor: an Entry whose Text and Keyboard follow this view's.</summary>
    public class TextEdit : ContentView {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextEdit), null, BindingMode.TwoWay);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(TextEdit), Keyboard.Default);
        /// <summary>
        /// Only an Entry with Text and Keyboard is built here. The library's TextEdit also has
        /// properties such as LabelText, PlaceholderText and HelpText, which this stub does not
        /// offer.
        /// </summary>
        public TextEdit() {
            var entry = new Entry { BindingContext = this };
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay));
            entry.SetBinding(InputView.KeyboardProperty, new Binding(nameof(Keyboard)));
            Content = entry;
        }
        public string Text {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public Keyboard Keyboard {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }
    }

    public class DateChangedEventArgs : EventArgs {
        public DateChangedEventArgs(DateTime oldDate, DateTime newDate) {
            OldDate = oldDate;
            NewDate = newDate;
        }
        public DateTime OldDate { get; }
        public DateTime NewDate { get; }
    }

    /// <summary>A date editor: a DatePicker bound to Date; DateChanged is raised for each change.</summary>
    public class DateEdit : ContentView {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(DateEdit), DateTime.Today, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((DateEdit)b).DateChanged?.Invoke(b, new DateChangedEventArgs((DateTime)o, (DateTime)n)));
        public DateEdit() {
            var picker = new DatePicker { BindingContext = this };
            picker.SetBinding(DatePicker.DateProperty, new Binding(nameof(Date), BindingMode.TwoWay));
            Content = picker;
        }
        public DateTime Date {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }
        public event EventHandler<DateChangedEventArgs> DateChanged;
    }

    /// <summary>A drop-down editor: a Picker over ItemsSource whose selection is SelectedItem.</summary>
    public class ComboBoxEdit : ContentView {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(ComboBoxEdit), null);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ComboBoxEdit), null, BindingMode.TwoWay);
        public ComboBoxEdit() {
            var picker = new Picker { BindingContext = this };
            picker.SetBinding(Picker.ItemsSourceProperty, new Binding(nameof(ItemsSource)));
            picker.SetBinding(Picker.SelectedItemProperty, new Binding(nameof(SelectedItem), BindingMode.TwoWay));
            Content = picker;
        }
        public IList ItemsSource {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        public object SelectedItem {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
    }
}
