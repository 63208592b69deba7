/*
 * Hosts the Xamarin.Forms app on Android. OnCreate sets up the platform libraries, builds the
 * dependency container when no resolver is set yet, loads the shared App and records any file or
 * push notification payload from the launching intent. It adapts Android input to the shared
 * pages: filtered key presses go to a page command, and focus is hidden during touch dispatch for
 * editors that must stay open. As the IHealthKitHelper it links to Google Fit.
 * RequestAccessToHealthData checks a permission and starts a sign-in through a helper,
 * OnActivityResult stores the account, and the data methods read through it. The shared _account
 * field ties these steps together, so health reads return nothing until a sign-in has succeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics.Drawables;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common;
using Android.Gms.Fitness;
using Android.Gms.Fitness.Data;
using Android.Gms.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AMSApp.Droid.Helpers;
using AMSApp.Droid.Helpers.Health;
using AMSApp.Droid.Renderers;
using AMSApp.Helpers;
using AMSApp.Helpers.Interfaces;
using AMSApp.Platform.Implementations;
using AMSApp.Platform.Interfaces;
using AMSApp.Renderers;
using AMSApp.Shared;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Android;
using FenlaNor.AMS.Xamarin.Core;
using FFImageLoading.Forms.Platform;
using Firebase;
using Microsoft.Identity.Client;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using FCMClient;
using AMSApp.Shared.Helpers;
using Xamarin.Essentials;
using static AMSApp.Helpers.HealthKitHelper;
using DevExpress.XamarinForms.Charts;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Droid
{
    /// <summary>
    /// Handling screen size and orientation changes in ConfigurationChanges means rotation does not
    /// recreate the activity, so OnCreate and its one-time setup do not rerun on rotation.
    /// </summary>
    [Activity(
        Label = "AMS",
        Name = "com.dalnetor.AMSDataEntry.Main",
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,
        Exported = true)]
    public class MainActivity : 
        XFormsApplicationDroid, 
        IHealthKitHelper,
        INotifyPropertyChanged
    {
        /// <summary>
        /// Google Fit connection for the data types last requested. It is replaced when a request
        /// asks for a different set of types, and its presence gates whether sign-in results are
        /// accepted.
        /// </summary>
        private GoogleApiClientHelper _googleApiClientHelper;
        /// <summary>
        /// Last activity that ran OnCreate. It is never cleared, so the container lambdas and
        /// UpdateIsRotating always see the newest instance.
        /// </summary>
        private static MainActivity instance;
        public FileViewer FileViewer { get; set; }

        protected override void OnStop()
        {
            base.OnStop();
            // Only the account is dropped and the helper is kept. The next
            // RequestAccessToHealthData call therefore reconnects, and GetHealthDataFromStore
            // returns an empty container until it does.
            if (_googleApiClientHelper != null)
            {
                _account = null;
            }
        }

        public Page Page { get; set; }
        public App App { get; set; }

        public static MainActivity CurrentActivity
        {
            get
            {
                return instance;
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            // Set before anything else, because the fingerprint resolver, SetIoc and the
            // container's factory lambdas all reach the activity through CurrentActivity.
            instance = this;
            base.OnCreate(bundle);

            Xamarin.Essentials.Platform.Init(this, bundle);
            var securityProtocol = ServicePointManager.SecurityProtocol;

            CrossFingerprint.SetCurrentActivityResolver(() => this);

            Forms.Init(this, bundle);

            // The resolver is static and outlives the activity. A later OnCreate in the same
            // process keeps the existing container and only points the registered app at this new
            // activity.
            if (!Resolver.IsSet)
            {
                SetIoc();
            }
            else
            {
                (Resolver.Resolve<IXFormsApp>() as IXFormsApp<XFormsApplicationDroid>).AppContext = this;
            }

            FirebaseApp.InitializeApp(this);

            // Created before HandleOpenPlaylist, which writes the intent's file and notification
            // parameters into it.
            AndroidPlatformApp = new AndroidPlatformApp();

            App = new App();
            AppHelper.UIParent = this;

            // UIParent is assigned before the AppHelper is constructed and initialised.
            AppHelper.FPCurrent = new AppHelper(App);
            AppHelper.FPCurrent.Init();

            LoadApplication(App);

            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;

            CachedImageRenderer.Init(true);

            // Replaces the process-wide callback for ServicePointManager connections with
            // Validator.
            ServicePointManager.ServerCertificateValidationCallback = Validator;

            Initializer.Init();

            if (ActionBar != null)
            {
                // On every modal pop, the action bar is recoloured from the store's nav bar
                // colour, read as a uint ARGB value, so the bar matches the page being returned
                // to.
                Xamarin.Forms.Application.Current.ModalPopping += (sender, e) =>
                {
                    ActionBar.SetBackgroundDrawable(new ColorDrawable(Color.FromUint((uint)AppHelper.FPCurrent.DALContainer.UserContext.GetStore().IOSAssessmentEntryAppNavBarBackgroundColor).ToAndroid()));
                };

                ActionBar.SetIcon(Android.Resource.Color.Transparent);
            }

            HandleOpenPlaylist();

            // Posted to the main thread, so the app's async start runs after OnCreate has returned
            // and the application has been loaded.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await AppHelper.FPCurrent.StartAsync();
            });
        }

        /// <summary>
        /// Read by the CurrentFocus override. It is true only while DispatchTouchEvent is running
        /// the base dispatch.
        /// </summary>
        private bool _lieAboutCurrentFocus = false;

        public override Android.Views.View CurrentFocus
        {
            get { return _lieAboutCurrentFocus ? null : base.CurrentFocus; }
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            var currentFocus = CurrentFocus;
            // Focus is hidden only when the focused view sits directly inside an
            // FPEditorViewRenderer whose entry has KeepOpen set. Every other view reports its real
            // focus.
            var lieAboutCurrentFocus = currentFocus != null && (currentFocus.Parent is FPEditorViewRenderer vRend) && vRend.TypedEntry.KeepOpen;

            _lieAboutCurrentFocus = lieAboutCurrentFocus;

            // hier findet der eigentliche Aufruf statt, aber CurrentFocus gibt nun null zurück
            var res = base.DispatchTouchEvent(ev);

            // Reset right after dispatch, so CurrentFocus reads outside a touch event return the
            // real focused view.
            _lieAboutCurrentFocus = false;

            return res;
        }

        /// <summary>
        /// Swaps the menu item's icon for a spinning ImageView while the toolbar item is rotating,
        /// and restores the normal item otherwise. A null menu item is ignored.
        /// </summary>
        public static void UpdateIsRotating(IMenuItem menuItem, HideableToolbarItem custom)
        {
            if (menuItem is null)
            {
                return;
            }

            if (custom.IsRotating)
            {
                var animSet = new AnimationSet(true)
                {
                    Interpolator = new LinearInterpolator(),
                    FillAfter = true,
                    FillEnabled = true
                };

                ImageView imageView = new ImageView(CurrentActivity.ApplicationContext)
                {
                    Tag = "rotating"
                };

                imageView.SetPadding(50, 0, 50, 0);
                // Mutate gives the view its own copy of the icon's drawable state, so the
                // animation does not affect other users of the same drawable.
                imageView.SetImageDrawable(menuItem.Icon.Mutate());
                // Replaces the string tag from the initializer with the toolbar item, wrapped as a
                // Java object so it can be stored on the view.
                imageView.Tag = new JavaObject<HideableToolbarItem>(custom);

                menuItem.SetActionView(imageView);

                // An action view replaces the item's default click handling, so tapping the
                // spinning icon has to activate the toolbar item explicitly.
                imageView.Click += (object s, EventArgs e) =>
                {
                    (custom as IMenuItemController).Activate();
                };

                // A full turn around the image centre (0.5 of its own width and height) every 1000
                // ms. A RepeatCount of -1 repeats it indefinitely until the animation is cleared.
                RotateAnimation rotateAnimation = new RotateAnimation(0, 360, Android.Views.Animations.Dimension.RelativeToSelf, 0.5f, Android.Views.Animations.Dimension.RelativeToSelf, 0.5f)
                {
                    RepeatMode = Android.Views.Animations.RepeatMode.Restart,
                    RepeatCount = -1,
                    Duration = 1000,
                    FillAfter = true
                };
                animSet.AddAnimation(rotateAnimation);
                imageView.StartAnimation(animSet);
            }
            else if (!custom.IsRotating)
            {
                DisableRotating(menuItem);
            }
        }

        public static void DisableRotating(IMenuItem menuItem)
        {
            // The animation is cleared before the action view is removed, and removing it brings
            // back the item's normal icon. Items with no action view are left alone.
            if (menuItem is not null && menuItem.ActionView is not null)
            {
                menuItem.ActionView.ClearAnimation();
                menuItem.SetActionView(null);
            }
        }
        public AndroidPlatformApp AndroidPlatformApp { get; set; }

        private void HandleOpenPlaylist()
        {
            var sentUri = Intent.Data;

            // Content URIs take their name from the provider's display name column and may return
            // an empty string. File URIs use the last path segment, so ".../files/list.pl" gives
            // "list.pl". In both cases the whole stream is read into memory.
            if (Intent.Scheme == "content")
            {
                var fileName = GetContentName(ContentResolver, sentUri);
                byte[] bytes = EncryptedFileManager.ReadFully(ContentResolver.OpenInputStream(sentUri));

                AndroidPlatformApp.PlaylistParams = new PlaylistParams(fileName, bytes);
            }

            if (Intent.Scheme == "file")
            {
                var fileName = sentUri.LastPathSegment;
                byte[] bytes = EncryptedFileManager.ReadFully(ContentResolver.OpenInputStream(sentUri));

                AndroidPlatformApp.PlaylistParams = new PlaylistParams(fileName, bytes);
            }

            // Checked independently of the URI scheme. Only a StoredFile notification is copied,
            // and it supplies just the file name and id.
            var notificationMessage = MyFirebaseIIDService.Create(Intent);

            if (notificationMessage != null)
            {
                if (notificationMessage.Type == PushNotificationMessageType.StoredFile)
                {
                    AndroidPlatformApp.StoredFileParams = new StoredFileParams()
                    {
                        FileName = notificationMessage.StoredFileParams.FileName,
                        StoredFileId = notificationMessage.StoredFileParams.StoredFileId
                    };
                }
            }
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Keys reach the page command only when the current page is an FPContentPage with a
            // KeyPressCommand. The key is still passed to the base handler afterwards, so normal
            // Android handling also runs.
            if (AppHelper.FPCurrent.GetCurrentPage() is FPContentPage fpContentPage && fpContentPage.KeyPressCommand != null)
            {
                char ch = (char)e.UnicodeChar;
                string str = ch.ToString();

                // Letters, digits and - + _ = are forwarded, along with the four D-pad arrows,
                // whatever character those arrows carry.
                if ("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890-+_=".Contains(str, StringComparison.InvariantCultureIgnoreCase) ||
                        keyCode == Keycode.DpadLeft || keyCode == Keycode.DpadRight ||
                        keyCode == Keycode.DpadUp || keyCode == Keycode.DpadDown)
                {
                    fpContentPage.KeyPressCommand.Execute(Translate(keyCode, e));
                }
            }

            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Converts a key event into the command argument. A character key gives its upper-case
        /// form, so 'q' gives "Q". D-pad keys give the arrow names, which take precedence over the
        /// character.
        /// </summary>
        public static string Translate(Keycode value, KeyEvent e)
        {
            char ch = (char)e.UnicodeChar;

            string rv = ch.ToString().ToUpperInvariant();

            if (value == Keycode.DpadUp)
                rv = "UpArrow";
            else if (value == Keycode.DpadDown)
                rv = "DownArrow";
            else if (value == Keycode.DpadLeft)
                rv = "LeftArrow";
            else if (value == Keycode.DpadRight)
                rv = "RightArrow";

            return rv;
        }

        /// <summary>
        /// Returns the provider's display name. It returns an empty string when the query has no
        /// row, the "_display_name" column is missing or the value is null or empty.
        /// </summary>
        private string GetContentName(ContentResolver resolver, Android.Net.Uri uri)
        {
            string name = string.Empty;
            ICursor cursor = resolver.Query(uri, null, null, null, null);
            if (cursor.MoveToFirst())
            {
                var columnIndex = cursor.GetColumnIndex("_display_name");
                if (columnIndex >= 0)
                {
                    var result = cursor.GetString(columnIndex);
                    if (!String.IsNullOrEmpty(result))
                    {
                        name = result;
                    }
                }
            }
            // The cursor is closed whether or not a name was found.
            cursor.Close();
            return name;
        }

        /// <summary>
        /// Unhandled exceptions raised through the Android environment are passed to the platform
        /// app's error log.
        /// </summary>
        void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            AndroidPlatformApp.LogError(e.Exception);
        }

        /// <summary>
        /// Registers all services into a new SimpleContainer and installs it as the global
        /// resolver. Entries built with CurrentActivity or AppHelper.FPCurrent read those values
        /// when the lambda runs, not when it is registered.
        /// </summary>
        void SetIoc()
        {
            var dependencyContainer = new SimpleContainer();

            var xFormsApp = new XFormsAppDroid();
            xFormsApp.Init(this);

            // Register your dependencies.
            dependencyContainer
                .Register<IDevice>(t => AndroidDevice.CurrentDevice)
                .Register<ILinkProvider>(t => new XamarinFormsLinkProvider())
                .Register<IDisplay>(t => t.Resolve<IDevice>().Display)
                .Register<ILocalVideoStore>(t => CurrentActivity.AndroidPlatformApp.SupportsOfflineVideo ? DependencyService.Get<ILocalVideoStore>() : null)
                .Register<IMediaPicker>(t => DependencyService.Get<IMediaPicker>())
                .Register<IResources>(t => new ResourcesHelper())
                .Register<IUserDialogs>(t => DependencyService.Get<IUserDialogs>())
                .Register<IStorageInfo>(t => new AndroidStorageInfo(CurrentActivity))
                .Register<IFPNotificationStore>(t => DependencyService.Get<IFPNotificationStore>())
                .Register<IFPFileStorage>(t => DependencyService.Get<IFPFileStorage>())
                .Register<IAMSStrings>(t => DependencyService.Get<IAMSStrings>())
                .Register<IFilePicker>(t => DependencyService.Get<IFilePicker>())
                .Register<IReachability>(t => DependencyService.Get<IReachability>())
                .Register<IRuntimePlatform>(t => DependencyService.Get<IRuntimePlatform>())
                .Register<IVideoStore>(t => CurrentActivity.AndroidPlatformApp.SupportsOfflineVideo ? DependencyService.Get<IVideoStore>() : null)
                .Register<IFPTimer>(t => DependencyService.Get<IFPTimer>(DependencyFetchTarget.NewInstance))
                .Register<IPushNotificationManager>(t => DependencyService.Get<IPushNotificationManager>())
                .Register<IMainThread>(t => DependencyService.Get<IMainThread>())
                .Register<IMenuSwipeHelper>(t => new MenuSwipeHelper())
                .Register<IKeyboardService>(t => new AndroidKeyboardService())
                .Register<IUserPreferences>(t => DependencyService.Get<IUserPreferences>())
                .Register<DbAccessLayerContainer>(t => AppHelper.FPCurrent.DALContainer)
                .Register<IAccessibilityHelper>(t => DependencyService.Get<IAccessibilityHelper>())
                .Register<IDialog>(t => DialogFactory.Get(AppHelper.FPCurrent.GetCurrentPage()))
                .Register<IPlatformApp>(t => CurrentActivity.AndroidPlatformApp)
                .Register<IUserDialogs>(t => DependencyService.Get<IUserDialogs>())
                .Register<IFPDevice>(t => XamarinFormsFPDevice.Create())
                .Register<IFPAccessibilityProperties>(t => XamarinFormsFPAccessibilityProperties.Create())
                .Register<ICommandFactory>(t => new CommandFactory())
                .Register<IPasswordHasherHelper>(t => DependencyService.Get<IPasswordHasherHelper>())
                .Register<IAssessmentEntryServiceFactory>(t => DependencyService.Get<IAssessmentEntryServiceFactory>())
                .Register<IFPNotificationStore>(t => DependencyService.Get<IFPNotificationStore>())
                .Register<IFPCryptoTransform>(t => DependencyService.Get<IFPCryptoTransform>())
                .Register<ISettingsManager>(t => DependencyService.Get<ISettingsManager>())
                .Register<INotificationManager>(t => new AndroidNotificationManager(CurrentActivity))
                .Register<IPhoneService>(t => DependencyService.Get<IPhoneService>())
                .Register<IFingerprint>(t => CrossFingerprint.Current)
                .Register<IEmailService>(t => DependencyService.Get<IEmailService>())
                .Register<IFileViewer>(t => DependencyService.Get<IFileViewer>())
                .Register<IFileUpload>(t => DependencyService.Get<IFileUpload>())
                .Register<IVideoExporterFactory>(t => DependencyService.Get<IVideoExporterFactory>())
                .Register<IDBHelperFactoryLoader>(t => DependencyService.Get<IDBHelperFactoryLoader>())
                .Register<IBackgroundableHttpClientFactory>(t => new AndroidBackgroundHttpClientFactory())
                .Register<IHealthKitHelper>(t => CurrentActivity)

                .Register<IPasswordHasherFactory>(t => AMSPasswords.HasherFactory)
                .Register<IAppDataAccess>(t => AppHelper.FPCurrent.DALContainer.OpenDAL())
                .Register<IGADataAccess>(t => AppHelper.FPCurrent.DALContainer.OpenGADataAccess())
                .Register<INavigationHelper>(t => new NavigationHelper(FPNavigationFactory.Get(AppHelper.FPCurrent.GetCurrentPage().Navigation), NavigationHelperMappings.Instance))
                .Register<IDependencyContainer>(dependencyContainer)
                .Register<IXFormsApp>(xFormsApp);


            // From here on, Resolver.Resolve uses these registrations. OnCreate's else branch
            // relies on IXFormsApp being registered here.
            Resolver.SetResolver(dependencyContainer.GetResolver());
        }

        /// <summary>
        /// Accepts a server certificate only when the platform's own checks reported no SSL policy
        /// error. A name mismatch or an untrusted chain makes it return false.
        /// </summary>
        public static bool Validator(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        public static Version GetOSVersion()
        {
            // The OS version string must have two to four dot-separated numbers, such as "12.0";
            // otherwise the Version constructor throws.
            return new Version(AndroidPlatformApp.GetOSVersionString());
        }

        public void RaiseReceivedNotification(NotificationMessage value)
        {
            AndroidPlatformApp.RaiseReceivedNotification(value);
        }

        public void SetNavbarSecondaryMenuBackgroundColor(Color color)
        {
        }

        /// <summary>
        /// The base handler runs first. Any result code is then checked for a Google sign-in, and
        /// every result is passed on to the identity client.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A sign-in result is used only when a Google Fit helper exists and data was returned.
            // Otherwise the helper is told neither success nor failure.
            if (requestCode == 9001)
            {
                if (_googleApiClientHelper != null && data != null)
                {
                    var task = GoogleSignIn.GetSignedInAccountFromIntent(data);
                    if (task != null && task.IsSuccessful)
                    {
                        _account = task.Result as GoogleSignInAccount;

                        _googleApiClientHelper.TaskCompleted();
                    }
                    else
                    {
                        _googleApiClientHelper.TaskFailed();
                    }
                }
            }

            // Runs for every request code, so the Microsoft identity client can finish an
            // interactive login it started through this activity.
            AuthenticationContinuationHelper.SetAuthenticationContinuationEventArgs(requestCode, resultCode, data);
        }

        private bool _isBusy;

        /// <summary>
        /// Returns whether a Google account is held once the permission check and any connection
        /// attempt have finished. Within this class that account is set only in OnActivityResult.
        /// If the permission is refused, an account kept from earlier still makes the result true.
        /// </summary>
        public async Task<bool> RequestAccessToHealthData(IList<FenlaNor.AMS.Metadata.QuantityType> quantityTypes, IList<FenlaNor.AMS.Metadata.CategoryType> categoryTypes)
        {
            if (await AndroidPlatformApp.GetPermissions(
                    Manifest.Permission.ActivityRecognition, 
                    "This app wants to access your health data in order" +
                        " to share it with the AMS.")) 
            {
                //Google Fit Stuff...
                var list = quantityTypes.Where(x => GoogleFitHelperDroid.IsSupportedDataType(x)).Select(x => GoogleFitHelperDroid.GetDataType(x)).ToList();
                // When the newly requested data types differ from those the helper was built for,
                // both the helper and the account are dropped, so a fresh sign-in covers the new
                // set.
                if (_googleApiClientHelper != null && !GoogleApiClientHelper.DataTypesAreEqual(list, _googleApiClientHelper.GetDataTypes()))
                {
                    _account = null;
                    _googleApiClientHelper = null;
                }
                // If none of the quantity types is supported by Google Fit, no helper is created
                // and the result depends only on whether an account is already held.
                if (list.Count > 0)
                {
                    if (_googleApiClientHelper == null)
                    {
                        _googleApiClientHelper = GoogleApiClientHelper.Create(this, list);
                    }
                    if (_googleApiClientHelper != null && _account == null)
                    {
                        await _googleApiClientHelper.ConnectAsync();
                    }
                }

                IsBusy = false;
            }
            return _account != null;
        }

        /// <summary>
        /// Every permission result signals the platform app, whatever the request code or the grant
        /// values.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            AndroidPlatformApp.SetCompleted();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged(nameof(IsBusy));
                }
            }
        }

        public bool CanAccessHealthData
        {
            get
            {
                return AndroidPlatformApp.SupportsHealthData;
            }
        }

        /// <summary>
        /// Totals come from the quantity types the site parameters select and the current account,
        /// which may be null if no sign-in has succeeded.
        /// </summary>
        public Task<int> GetTotal(SiteParametersContext siteParametersContext, DateTime? fromDate, DeviceAnchorData anchor)
        {
            var qtList = GoogleFitHelperDroid.GetQuantityTypesToUse(siteParametersContext);

            return GoogleFitHelperDroid.GetTotal(_account, qtList, fromDate, anchor, this);
        }

        public Task<bool> RequestAccessToHealthData(DbAccessLayerContainer dalContainer)
        {
            // The DAL stays open only while the store is read and the request is started. The
            // returned task continues after it has been disposed.
            using (dalContainer.OpenDAL())
            {
                var store = dalContainer.UserContext.GetStore();
                var qt = HealthKitHelper.GetQuantityTypes(store);
                var ct = HealthKitHelper.GetCategoryTypes(store);

                return RequestAccessToHealthData(qt, ct);
            }
        }

        /// <summary>
        /// Observing health data is not supported here, so SetObservable has nothing to act on.
        /// </summary>
        public bool SupportsObservable => false;

        /// <summary>
        /// Signed-in Google account used for every Google Fit read. It is set in OnActivityResult
        /// and cleared in OnStop or when the requested data types change.
        /// </summary>
        private Android.Gms.Auth.Api.SignIn.GoogleSignInAccount _account;

        /// <summary>
        /// Reads are made only when both a helper and an account exist. IsBusy is true while the
        /// read runs, and an empty container is returned when there is no sign-in.
        /// </summary>
        public async Task<HealthDataContainer> GetHealthDataFromStore(IDataAccess dal, UserContext userContext, SiteParametersContext siteParametersContext,
            DateTime? fromDate, DeviceAnchorData anchor)
        {
            IsBusy = true;
            if (_googleApiClientHelper != null && _account != null)
            {
                var res = await GoogleFitHelperDroid.GetData(_account, userContext, dal, siteParametersContext, fromDate, anchor, this);
                IsBusy = false;
                return res;
            }
            IsBusy = false;
            return new HealthDataContainer();
        }

        /// <summary>
        /// Does nothing; SupportsObservable returns false on this platform.
        /// </summary>
        public void SetObservable(bool enabled, SiteParametersContext store)
        {
        }
    }
}
