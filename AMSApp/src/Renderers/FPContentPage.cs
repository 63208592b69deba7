/*
 * Provides a Xamarin.Forms base page that passes its lifecycle events (appearing, disappearing,
 * parent set, popped, back navigation) on to its BindingContext through optional interfaces, and
 * drives back navigation. GoBack calls OnGoBack, which lets the binding context and then the
 * OnPageBackButtonPressed handler cancel through OnBackEventArgs. If neither cancels, OnGoBack
 * removes the page through FPNavigationFactory and GoBack then calls OnPopped, which disposes the
 * binding context once. The _loading and _popping flags make GoBack do nothing before the first
 * OnAppearing and while a removal is running. The bindable properties carry nav bar colours,
 * status bar style, keyboard resizing and safe-area settings; UseSafeArea is applied on each
 * appearance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using iOSNavigationPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.NavigationPage;

namespace AMSApp.Renderers
{
	public class FPContentPage : ContentPage, INavBarPage
	{
		public const string ValidCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890-+_=";

		public static readonly BindableProperty KeyPressCommandProperty = BindableProperty.Create("KeyPressCommand", typeof(ICommand), typeof(FPContentPage), null, BindingMode.TwoWay, null, null, null, null, null);

		public static readonly BindableProperty BackButtonTextProperty = BindableProperty.Create("BackButtonText", typeof(string), typeof(FPContentPage), string.Empty, BindingMode.TwoWay, null, null, null, null, null);

		public static readonly BindableProperty NavBackgroundColorProperty = BindableProperty.Create("NavBackgroundColor", typeof(Color), typeof(FPContentPage), NamedColors.Default, BindingMode.TwoWay, null, null, null, null, null);

		public static readonly BindableProperty NavTextColorProperty = BindableProperty.Create("NavTextColor", typeof(Color), typeof(FPContentPage), NamedColors.Default, BindingMode.TwoWay, null, null, null, null, null);

		public static readonly BindableProperty StatusBarStyleProperty = BindableProperty.Create("StatusBarStyle", typeof(StatusBarStyle), typeof(FPContentPage), StatusBarStyle.Default, BindingMode.TwoWay, null, null, null, null, null);

		public static readonly BindableProperty ResizeToFitKeyboardProperty = BindableProperty.Create("ResizeToFitKeyboard", typeof(bool), typeof(FPContentPage), false, BindingMode.TwoWay, null, null, null, null, null);

		/// <summary>
		/// Defaults to true and is read on every OnAppearing, where SafeAreaHelper applies it to
		/// the page.
		/// </summary>
		public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(FPContentPage), true, BindingMode.TwoWay, null, UseSafeArea_PropertyChanged, null, null, null);

		/// <summary>
		/// While a sync runs the page shows itself busy, as the pages that bind IsBusy to the sync do.
		/// IsBusy is set without removing a binding that the page has on it, so the page's own busy
		/// state still comes through when it next changes.
		/// </summary>
		public static readonly BindableProperty IsSyncInProgressProperty = BindableProperty.Create("IsSyncInProgress", typeof(bool), typeof(FPContentPage), false, BindingMode.OneWay, null,
			(b, o, n) => ((IElementController)b).SetValueFromRenderer(Page.IsBusyProperty, n));

		/// <summary>
		/// Resolved in a field initializer, so an IFPDevice must be resolvable before any page of
		/// this type is constructed.
		/// </summary>
		protected IFPDevice _device = Resolver.Resolve<IFPDevice>();

		/// <summary>
		/// A public delegate field rather than an event, so assigning it replaces any earlier
		/// handler; OnGoBack calls it after the binding context and it may set Cancel.
		/// </summary>
		public EventHandler<OnBackEventArgs> OnPageBackButtonPressed;

		/// <summary>
		/// True only during the synchronous RemovePage call, so a GoBack that arrives while the
		/// page is being removed is ignored.
		/// </summary>
		private bool _popping;

		/// <summary>
		/// Starts true so GoBack does nothing until the first OnAppearing; it is never set back to
		/// true.
		/// </summary>
		private bool _loading = true;

		public bool IsDisposed { get; set; }

		public ICommand KeyPressCommand
		{
			get
			{
				return (ICommand)GetValue(KeyPressCommandProperty);
			}
			set
			{
				SetValue(KeyPressCommandProperty, value);
			}
		}

		public bool IsSyncInProgress
		{
			get
			{
				return (bool)GetValue(IsSyncInProgressProperty);
			}
			set
			{
				SetValue(IsSyncInProgressProperty, value);
			}
		}

		public string BackButtonText
		{
			get
			{
				return (string)GetValue(BackButtonTextProperty);
			}
			set
			{
				SetValue(BackButtonTextProperty, value);
			}
		}

		public bool ResizeToFitKeyboard
		{
			get
			{
				return (bool)GetValue(ResizeToFitKeyboardProperty);
			}
			set
			{
				SetValue(ResizeToFitKeyboardProperty, value);
			}
		}

		public bool UseSafeArea
		{
			get
			{
				return (bool)GetValue(UseSafeAreaProperty);
			}
			set
			{
				SetValue(UseSafeAreaProperty, value);
			}
		}

		public Color NavBackgroundColor
		{
			get
			{
				return (Color)GetValue(NavBackgroundColorProperty);
			}
			set
			{
				SetValue(NavBackgroundColorProperty, value);
			}
		}

		public Color NavTextColor
		{
			get
			{
				return (Color)GetValue(NavTextColorProperty);
			}
			set
			{
				SetValue(NavTextColorProperty, value);
			}
		}

		public StatusBarStyle StatusBarStyle
		{
			get
			{
				return (StatusBarStyle)GetValue(StatusBarStyleProperty);
			}
			set
			{
				SetValue(StatusBarStyleProperty, value);
			}
		}

		public List<HideableToolbarItem> AllToolbarItems { get; set; } = new List<HideableToolbarItem>();


		/// <summary>
		/// Disposal is guarded by IsDisposed so it runs once, but ISupportPopped is notified on
		/// every call, repeated ones included.
		/// </summary>
		public virtual void OnPopped()
		{
			if (!IsDisposed)
			{
				IsDisposed = true;
				// Busy is cleared before the binding context is disposed.
				base.IsBusy = false;
				IDisposable disposable;
				if ((disposable = (base.BindingContext as IDisposable)) != null)
				{
					disposable.Dispose();
				}
			}
			ISupportPopped supportPopped;
			if ((supportPopped = (base.BindingContext as ISupportPopped)) != null)
			{
				supportPopped.OnPopped();
			}
		}

		private static void UseSafeArea_PropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
		}

		/// <summary>
		/// The binding context is told whether the page was removed (true) or attached (false).
		/// </summary>
		protected override void OnParentSet()
		{
			base.OnParentSet();
			ISupportOnParentSet supportOnParentSet;
			if ((supportOnParentSet = (base.BindingContext as ISupportOnParentSet)) != null)
			{
				supportOnParentSet.OnParentSet(base.Parent == null);
			}
			if (base.Parent == null)
			{
				// On removal the IsBusy binding is dropped, so a detached page no longer follows
				// its binding source's busy state.
				base.IsBusy = false;
				RemoveBinding(Page.IsBusyProperty);
			}
		}

		/// <summary>
		/// Any page disappearing turns translucency off on the nearest iOS NavigationPage ancestor;
		/// without an ancestor the ?. gives null and nothing is set.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			ISupportDisappearing supportDisappearing;
			if ((supportDisappearing = (base.BindingContext as ISupportDisappearing)) != null)
			{
				supportDisappearing.OnDisappearing();
			}
			IPlatformElementConfiguration<Xamarin.Forms.PlatformConfiguration.iOS, Xamarin.Forms.NavigationPage> navigationConfiguration = VisualTreeHelper.GetAncestor<Xamarin.Forms.NavigationPage>(this)?.On<Xamarin.Forms.PlatformConfiguration.iOS>();
			if (navigationConfiguration != null)
			{
				iOSNavigationPage.SetIsNavigationBarTranslucent(navigationConfiguration, value: false);
			}
		}

		/// <summary>
		/// async void, so the caller does not wait for the binding context's OnAppearing, and an
		/// exception from it is not seen by the caller; every step before the await runs
		/// synchronously.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			// The first appearance is what enables GoBack.
			_loading = false;
			SafeAreaHelper.SetDefaultPageSettings(this, UseSafeArea);
			AccessibilityPageChanged();
			ISupportAppearing supportAppearing;
			if ((supportAppearing = (base.BindingContext as ISupportAppearing)) != null)
			{
				await supportAppearing.OnAppearing();
			}
		}

		/// <summary>
		/// A binding context that handles accessibility page changes itself takes precedence;
		/// otherwise PageChanged(null) is posted to the main thread, and ?. skips it when no helper
		/// resolves.
		/// </summary>
		protected virtual void AccessibilityPageChanged()
		{
			IAccessibilityPageChanged accessibilityPageChanged;
			if ((accessibilityPageChanged = (base.BindingContext as IAccessibilityPageChanged)) != null)
			{
				accessibilityPageChanged.OnAccessibilityPageChanged();
			}
			else
			{
				_device.BeginInvokeOnMainThread(delegate
				{
					Resolver.Resolve<IAccessibilityHelper>()?.PageChanged(null);
				});
			}
		}

		/// <summary>
		/// Example: if the binding context sets Cancel to true, the page is neither removed nor
		/// popped, and a later GoBack can try again.
		/// </summary>
		public async Task GoBack()
		{
			OnBackEventArgs args = new OnBackEventArgs();
			if (!_popping && !_loading)
			{
				await OnGoBack(args);
				if (!args.Cancel)
				{
					OnPopped();
				}
			}
		}

		/// <summary>
		/// The binding context is awaited first, and the handler still runs even if the context
		/// already cancelled; either one can cancel the removal.
		/// </summary>
		public virtual async Task OnGoBack(OnBackEventArgs args)
		{
			ISupportBackNavigation supportBackNavigation;
			if ((supportBackNavigation = (base.BindingContext as ISupportBackNavigation)) != null)
			{
				await supportBackNavigation.OnGoBack(args);
			}
			OnPageBackButtonPressed?.Invoke(this, args);
			if (!args.Cancel)
			{
				_popping = true;
				FPNavigationFactory.Get(base.Navigation).RemovePage(this);
				_popping = false;
			}
		}
	}
}
