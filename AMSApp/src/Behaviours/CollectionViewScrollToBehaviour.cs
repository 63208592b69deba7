/*
 * Exposes a scroll command for a CollectionView to the view model: the behaviour builds an
 * ICommand<ScrollToParams> and pushes it out through a OneWayToSource binding, and invoking that
 * command scrolls the attached collection to the given item and group index. The command is
 * rebuilt on each binding context change, after BehaviorBase has copied the new context, so it
 * reaches the current view model.
 */
using System;
using AMSApp.Helpers;
using Xamarin.Forms;

namespace AMSApp.Behaviours
{
    public class CollectionViewScrollToBehaviour : BehaviorBase<VisualElement>
    {
        public static readonly BindableProperty ScrollToCommandProperty =
            BindableProperty.Create(
                propertyName: "ScrollToCommand",
                returnType: typeof(ICommand<ScrollToParams>),
                declaringType: typeof(CollectionView),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWayToSource);

        public ICommand<ScrollToParams> ScrollToCommand
        {
            get => (ICommand<ScrollToParams>) GetValue(ScrollToCommandProperty);
            set => SetValue(ScrollToCommandProperty, value);
        }
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var element = AssociatedObject;
            if (element is CollectionView collection)
            {
                // Only a CollectionView gets a command; on any other element ScrollToCommand keeps
                // its previous value. The lambda captures this particular collection instance.
                ScrollToCommand = _commandFactory.Create<ScrollToParams>(x =>
                {
                    collection.ScrollTo(x.Index, x.GroupIndex, ToXF(x.Position), x.Animate);
                });
            }
        }

        public static ScrollToPosition ToXF(FPScrollToPosition value)
        {
            // Any value outside the four listed cases falls back to MakeVisible.
            ScrollToPosition result = ScrollToPosition.MakeVisible;
            switch (value)
            {
                case FPScrollToPosition.MakeVisible:
                    result = ScrollToPosition.MakeVisible;
                    break;
                case FPScrollToPosition.Start:
                    result = ScrollToPosition.Start;
                    break;
                case FPScrollToPosition.Center:
                    result = ScrollToPosition.Center;
                    break;
                case FPScrollToPosition.End:
                    result = ScrollToPosition.End;
                    break;
            }

            return result;
        }
    }
}
