/*
 * Binds the page to the given view model, and when an item in the collection view is tapped,
 * passes that item to the view model's label-selected command and then pops the page.
 */
namespace DevExpress.XamarinForms.Scheduler {
    using System;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using DevExpress.XamarinForms.CollectionView;
    using DevExpress.XamarinForms.Scheduler.Internal;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorItemSelectPage : ContentPage {
        ColorItemSelectViewModel viewModel;

        public ColorItemSelectPage(ColorItemSelectViewModel viewModel) {
            InitializeComponent();
            this.viewModel = viewModel;
            BindingContext = viewModel;
        }

        async void OnLabelTapped(object sender, CollectionViewGestureEventArgs e) {
            // With no view model or no command, the tap is ignored and the page stays open.
            if (viewModel == null)
                return;
            if (viewModel.LabelSelectedCommand == null)
                return;
            if (viewModel.LabelSelectedCommand.CanExecute(e.Item))
                viewModel.LabelSelectedCommand.Execute(e.Item);
            // The page is popped even when CanExecute rejects the item.
            await Navigation?.PopAsync();
        }
    }
}
