// Stands in for the app's Android start, AMSApp.Droid/src/MainActivity.cs (OnCreate and SetIoc) with the
// Android head's DependencyService classes: the same registrations in the same order, the project's own
// classes where they exist (002's Shared, 001) and the host's stand-ins (DeviceServices.cs) for the device's
// own services; then what OnCreate does, in its order. Built only with -p:HostWithApp=true.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Helpers.Interfaces;
using AMSApp.Platform.Interfaces;
using AMSApp.Shared;
using AMSApp.Shared.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Core;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Forms;
using static AMSApp.Helpers.HealthKitHelper;

namespace AMSApp.Host
{
    public static class AppStart
    {
        /// <summary>MainActivity.AndroidPlatformApp: made after SetIoc; the registrations read it when they run.</summary>
        public static HostPlatformApp PlatformApp { get; private set; }

        public static App App { get; private set; }

        /// <summary>MainActivity.OnCreate, in its order. Forms.Init (the platform services) the host has done already.</summary>
        public static void OnCreate(Host host)
        {
            // The app's central address (site lookup, app info, audit): the host's CentralAddress setting, else the server stand-in.
            MobileAuthServiceClient._fenlaNorWebsiteUrl = string.IsNullOrEmpty(host.Settings.CentralAddress) ? host.Settings.ServerAddress : host.Settings.CentralAddress;

            // Xamarin.Essentials.Platform.Init, CrossFingerprint.SetCurrentActivityResolver: Android's activity hooks; none here.
            if (!Resolver.IsSet)
            {
                SetIoc(host);
            }
            else
            {
                (Resolver.Resolve<IXFormsApp>() as IXFormsApp<Host>).AppContext = host;
            }

            // FirebaseApp.InitializeApp: the push service, which this host does not have.
            PlatformApp = new HostPlatformApp(host.Settings.DataFolder);

            App = new App();
            AppHelper.UIParent = host;

            AppHelper.FPCurrent = new AppHelper(App);
            AppHelper.FPCurrent.Init();

            host.LoadApplication(App);

            AppDomain.CurrentDomain.UnhandledException += (s, e) => PlatformApp.LogError(e.ExceptionObject as Exception);

            // CachedImageRenderer.Init: the image loader's Android renderer; the host shows no images.
            ServicePointManager.ServerCertificateValidationCallback = Validator;

            DevExpress.XamarinForms.Core.Initializer.Init();

            // The action bar's colour on ModalPopping: this host has no action bar.

            HandleOpenPlaylist(host.Settings);

            Device.BeginInvokeOnMainThread(async () =>
            {
                await AppHelper.FPCurrent.StartAsync();
            });
        }

        /// <summary>A file that the app is started with (Android: the intent's content or file), from the OpenFile setting.</summary>
        private static void HandleOpenPlaylist(HostSettings settings)
        {
            if (!string.IsNullOrEmpty(settings.OpenFile))
                PlatformApp.PlaylistParams = new PlaylistParams(Path.GetFileName(settings.OpenFile), File.ReadAllBytes(settings.OpenFile));
        }

        public static bool Validator(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>The Android head's DependencyService classes: its own [assembly: Dependency] implementations.</summary>
        private static void RegisterDependencies(Host host)
        {
            string data = host.Settings.DataFolder;
            DependencyService.RegisterSingleton<IMediaPicker>(new HostMediaPicker(data));
            DependencyService.RegisterSingleton<IUserDialogs>(new HostUserDialogs());
            DependencyService.RegisterSingleton<IFPNotificationStore>(new HostNotificationStore(host.Main));
            DependencyService.Register<IFPFileStorage, IsolatedFPFileStorage>();
            DependencyService.Register<IAMSStrings, AMSStringsHelper>();
            DependencyService.RegisterSingleton<IFilePicker>(new HostFilePicker());
            DependencyService.RegisterSingleton<IReachability>(new HostReachability());
            DependencyService.Register<IRuntimePlatform, RuntimePlatform>();
            DependencyService.Register<IFPTimer, FPTimer>();
            DependencyService.RegisterSingleton<IMainThread>(new HostMainThreadService(host.Main));
            DependencyService.RegisterSingleton<IUserPreferences>(new HostUserPreferences(data));
            DependencyService.RegisterSingleton<IAccessibilityHelper>(new HostAccessibilityHelper());
            DependencyService.Register<IPasswordHasherHelper, PasswordHasherHelper>();
            DependencyService.Register<IAssessmentEntryServiceFactory, AssessmentEntryServiceFactory>();
            DependencyService.Register<IFPCryptoTransform, FPCryptoTransform>();
            DependencyService.Register<ISettingsManager, SettingsManager>();
            DependencyService.RegisterSingleton<IPhoneService>(new HostPhoneService());
            DependencyService.RegisterSingleton<IEmailService>(new HostEmailService());
            DependencyService.RegisterSingleton<IFileViewer>(new HostFileViewer(data));
            DependencyService.RegisterSingleton<IFileUpload>(new HostFileUpload(host.Main));
            DependencyService.RegisterSingleton<IVideoExporterFactory>(new HostVideoExporterFactory());
            DependencyService.Register<IDBHelperFactoryLoader, DBHelperFactoryLoader>();
            DependencyService.RegisterSingleton<IFileStorage>(new HostFileStorage());
            DependencyService.RegisterSingleton<IMeasureFonts>(new HostMeasureFonts());
            DependencyService.Register<ISyncErrorHandler, SyncErrorHandler>();
            var videoStore = new HostVideoStore(data, host.Main);
            DependencyService.RegisterSingleton<IVideoStore>(videoStore);
            DependencyService.RegisterSingleton<ILocalVideoStore>(videoStore);
        }

        /// <summary>
        /// MainActivity.SetIoc, in its order. The factories read PlatformApp and AppHelper.FPCurrent when they run.
        /// </summary>
        private static void SetIoc(Host host)
        {
            RegisterDependencies(host);
            var dependencyContainer = new SimpleContainer();

            var xFormsApp = new HostXFormsApp();
            xFormsApp.Init(host);

            var device = new HostDevice();
            var healthData = new HostHealthData();
            dependencyContainer
                .Register<IDevice>(t => device)
                .Register<ILinkProvider>(t => new XamarinFormsLinkProvider())
                .Register<IDisplay>(t => t.Resolve<IDevice>().Display)
                .Register<ILocalVideoStore>(t => PlatformApp.SupportsOfflineVideo ? DependencyService.Get<ILocalVideoStore>() : null)
                .Register<IMediaPicker>(t => DependencyService.Get<IMediaPicker>())
                .Register<IResources>(t => new ResourcesHelper())
                .Register<IUserDialogs>(t => DependencyService.Get<IUserDialogs>())
                .Register<IStorageInfo>(t => new HostStorageInfo())
                .Register<IFPNotificationStore>(t => DependencyService.Get<IFPNotificationStore>())
                .Register<IFPFileStorage>(t => DependencyService.Get<IFPFileStorage>())
                .Register<IAMSStrings>(t => DependencyService.Get<IAMSStrings>())
                .Register<IFilePicker>(t => DependencyService.Get<IFilePicker>())
                .Register<IReachability>(t => DependencyService.Get<IReachability>())
                .Register<IRuntimePlatform>(t => DependencyService.Get<IRuntimePlatform>())
                .Register<IVideoStore>(t => PlatformApp.SupportsOfflineVideo ? DependencyService.Get<IVideoStore>() : null)
                .Register<IFPTimer>(t => DependencyService.Get<IFPTimer>(DependencyFetchTarget.NewInstance))
                // IPushNotificationManager: registered on Android, but no file defines or asks for it.
                .Register<IMainThread>(t => DependencyService.Get<IMainThread>())
                .Register<IMenuSwipeHelper>(t => new HostMenuSwipeHelper())
                .Register<IKeyboardService>(t => new HostKeyboardService())
                .Register<IUserPreferences>(t => DependencyService.Get<IUserPreferences>())
                .Register<DbAccessLayerContainer>(t => AppHelper.FPCurrent.DALContainer)
                .Register<IAccessibilityHelper>(t => DependencyService.Get<IAccessibilityHelper>())
                .Register<IDialog>(t => DialogFactory.Get(AppHelper.FPCurrent.GetCurrentPage()))
                .Register<IPlatformApp>(t => PlatformApp)
                .Register<IUserDialogs>(t => DependencyService.Get<IUserDialogs>())
                .Register<IFPDevice>(t => XamarinFormsFPDevice.Create())
                .Register<IFPAccessibilityProperties>(t => XamarinFormsFPAccessibilityProperties.Create())
                .Register<ICommandFactory>(t => new CommandFactory())
                .Register<IPasswordHasherHelper>(t => DependencyService.Get<IPasswordHasherHelper>())
                .Register<IAssessmentEntryServiceFactory>(t => DependencyService.Get<IAssessmentEntryServiceFactory>())
                .Register<IFPNotificationStore>(t => DependencyService.Get<IFPNotificationStore>())
                .Register<IFPCryptoTransform>(t => DependencyService.Get<IFPCryptoTransform>())
                .Register<ISettingsManager>(t => DependencyService.Get<ISettingsManager>())
                .Register<INotificationManager>(t => new HostNotificationManager())
                .Register<IPhoneService>(t => DependencyService.Get<IPhoneService>())
                .Register<IFingerprint>(t => CrossFingerprint.Current)
                .Register<IEmailService>(t => DependencyService.Get<IEmailService>())
                .Register<IFileViewer>(t => DependencyService.Get<IFileViewer>())
                .Register<IFileUpload>(t => DependencyService.Get<IFileUpload>())
                .Register<IVideoExporterFactory>(t => DependencyService.Get<IVideoExporterFactory>())
                .Register<IDBHelperFactoryLoader>(t => DependencyService.Get<IDBHelperFactoryLoader>())
                // IBackgroundableHttpClientFactory: registered on Android, but no file defines or asks for it.
                .Register<IHealthKitHelper>(t => healthData)

                .Register<IPasswordHasherFactory>(t => AMSPasswords.HasherFactory)
                .Register<IAppDataAccess>(t => AppHelper.FPCurrent.DALContainer.OpenDAL())
                .Register<IGADataAccess>(t => AppHelper.FPCurrent.DALContainer.OpenGADataAccess())
                .Register<INavigationHelper>(t => new NavigationHelper(FPNavigationFactory.Get(AppHelper.FPCurrent.GetCurrentPage().Navigation), NavigationHelperMappings.Instance))
                .Register<IDependencyContainer>(dependencyContainer)
                .Register<IXFormsApp>(xFormsApp);

            Resolver.SetResolver(dependencyContainer.GetResolver());
        }
    }
}
