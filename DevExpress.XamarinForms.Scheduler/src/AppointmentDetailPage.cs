/*
 * Shows a content page for one appointment. It binds to an AppointmentDetailViewModel and routes
 * that view model's alert and selection dialogs back through this page's DisplayAlert and
 * DisplayActionSheet. Both public constructors chain to the private one, which builds the XAML and
 * merges theme resources. They then set the view model, register the page as its dialog service
 * and pick toolbar icons. The edit action replaces this page with an edit page, and the delete
 * action pops the page once the view model reports a removal. Theme changes reload resources and
 * icons.
 */
using System.Threading.Tasks;
using DevExpress.XamarinForms.Core.Themes;
using DevExpress.XamarinForms.Scheduler.Internal;
using DevExpress.XamarinForms.Scheduler.Themes;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace DevExpress.XamarinForms.Scheduler {
	public partial class AppointmentDetailPage : ContentPage, IThemeChangingHandler, IDialogService {
		const string EditIconName = "edit";
		const string DeleteIconName = "delete";
		const string LightThemePostfix = "_light";
		const string DarkThemePostfix = "_dark";
		const string FileResolution = ".png";
		readonly AppointmentDetailViewModel viewModel;
		readonly bool useThemeableToolbarIcons;
		/// <summary>
		/// Set when the edit page push starts so repeated taps are ignored; cleared each time the
		/// page appears again.
		/// </summary>
		bool inNavigation;
		public AppointmentDetailPage(AppointmentItem appointment, SchedulerDataStorage storage, bool useThemeableToolbarIcons = false) 
			: this() {
			BindingContext = viewModel = new AppointmentDetailViewModel(appointment, storage);
			viewModel.DialogService = this;
			this.useThemeableToolbarIcons = useThemeableToolbarIcons;
			UpdateToolbarItems();
		}
		public AppointmentDetailPage(AppointmentDetailViewModel viewModel, bool useThemeableToolbarIcons = false)
			: this() {
			BindingContext = this.viewModel = viewModel;
			viewModel.DialogService = this;
			this.useThemeableToolbarIcons = useThemeableToolbarIcons;
			UpdateToolbarItems();
		}
		public Page CreateAppointmentEditPage(AppointmentEditViewModel viewModel) {
			return new AppointmentEditPage(viewModel, true);
		}
		AppointmentDetailPage() {
			InitializeComponent();
			LoadTheme();
		}
		protected override void OnAppearing() {
			base.OnAppearing();
			inNavigation = false;
			ApplySafeInsets();
			// Subscribed here and removed in OnDisappearing, so insets are recomputed on resize
			// only while the page is visible.
			SizeChanged += OnSizeChanged;
		}
		protected override void OnDisappearing() {
			base.OnDisappearing();
			SizeChanged -= OnSizeChanged;
		}
		void OnSizeChanged(object sender, System.EventArgs e) {
			ApplySafeInsets();
		}
		async void OnEditTapped(object sender, System.EventArgs e) {
			if(Navigation == null || inNavigation)
				return;
			inNavigation = true;
			var viewModel = this.viewModel.CreateAppointmentEditViewModel();
			var appointmentEditPage = CreateAppointmentEditPage(viewModel);
			await Navigation.PushAsync(appointmentEditPage);
			// Removing this page after the push means that going back from the edit page skips the
			// detail page.
			Navigation.RemovePage(this);
		}
		async void OnDeleteTapped(object sender, System.EventArgs e) {
			if(await viewModel.RemoveAppointment())
				await Navigation?.PopAsync();
		}
		void IThemeChangingHandler.OnThemeChanged() {
			LoadTheme();
			UpdateToolbarItems();
		}
		void ApplySafeInsets () {
			var insets = this.On<iOS> ().SafeAreaInsets ();
			root.Margin = new Thickness (insets.Left, insets.Top, insets.Left, insets.Bottom);
		}
		void LoadTheme() {
			if(ThemeManager.ThemeName == "Light")
				Application.Current.Resources.MergedDictionaries.Add(new EditorLightTheme());
			if(ThemeManager.ThemeName == "Dark")
				Application.Current.Resources.MergedDictionaries.Add(new EditorDarkTheme());
		}
		void UpdateToolbarItems() {
			// For example, with themeable icons on and the Dark theme, the edit icon file is
			// edit_dark.png; with them off, or under any other theme name, it is edit.png.
			var themePostfix = string.Empty;
			if(useThemeableToolbarIcons) {
				switch (ThemeManager.ThemeName) {
					case "Light":
						themePostfix = LightThemePostfix;
						break;
					case "Dark":
						themePostfix = DarkThemePostfix;
						break;
				}
			}
			editToolbarItem.Icon = new FileImageSource() { File = $"{EditIconName}{themePostfix}{FileResolution}" };
			deleteToolbarItem.Icon = new FileImageSource() { File = $"{DeleteIconName}{themePostfix}{FileResolution}" };
		}
		Task<bool> IDialogService.DisplayAlertMessage(string title, string message, string accept, string cancel) {
			return base.DisplayAlert(title, message, accept, cancel);
		}
		Task<string> IDialogService.DisplaySelectItemDialog(string title, string cancel, params string[] options) {
			return base.DisplayActionSheet(title, cancel, null, options);
		}
	}
}
