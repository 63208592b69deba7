/*
 * Keeps one TapGestureRecognizer per behavior, made in the constructor, which is added to the view
 * on attach and removed on detach. A tap writes SelectedItem, and its property-changed callback
 * sets the visual state. UpdateState also runs on attach and whenever CommandParameter changes, so
 * the state stays right when a recycled view gets a new item.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace AMSApp.Behaviours
{
    /// <summary>
    /// Makes an item's view selectable by tapping: a tap makes CommandParameter (the item) the
    /// SelectedItem and runs Command with it. The view shows the "Selected" visual state while its
    /// item is the selected one, "Normal" otherwise.
    /// </summary>
    public class SelectableItemsClickBehaviour : BehaviorBase<View>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SelectableItemsClickBehaviour), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SelectableItemsClickBehaviour), null,
                propertyChanged: (b, o, n) => ((SelectableItemsClickBehaviour)b).UpdateState());

        /// <summary>
        /// The two-way binding pushes a tap's selection back to the bound source. When that source
        /// changes elsewhere, this view's callback moves it back to Normal.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsClickBehaviour), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SelectableItemsClickBehaviour)b).UpdateState());

        readonly TapGestureRecognizer _tap;

        public SelectableItemsClickBehaviour()
        {
            _tap = new TapGestureRecognizer { Command = new Command(OnTapped) };
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.GestureRecognizers.Add(_tap);
            UpdateState();
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.GestureRecognizers.Remove(_tap);
            base.OnDetachingFrom(bindable);
        }

        void OnTapped()
        {
            var item = CommandParameter;
            // SelectedItem is set before the command runs, so the command sees the selection in
            // place and the view already shows Selected.
            SelectedItem = item;
            if (Command != null && Command.CanExecute(item))
            {
                Command.Execute(item);
            }
        }

        void UpdateState()
        {
            if (AssociatedObject != null)
            {
                // A null CommandParameter never counts as selected. For example, with both values
                // null, Equals would be true, but the view still shows Normal.
                VisualStateManager.GoToState(AssociatedObject, CommandParameter != null && Equals(CommandParameter, SelectedItem) ? "Selected" : "Normal");
            }
        }
    }
}
