// Stands in for Android starting the app: the process's entry point. It reads the host's settings, gives the
// app its own data folder and its server, and runs the app's start (AppStart, the part of MainActivity.OnCreate)
// in the host.
using System;
using System.IO;

namespace AMSApp.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            HostSettings settings = HostSettings.Load(args);
            Prepare(settings);
#if HOST_WITH_APP
            return new Host(settings).Run(AppStart.OnCreate);
#else
            Console.Error.WriteLine("This host was built without the app: build it with -p:HostWithApp=true (needs AMSApp and AMSApp.Shared's AMSApp.Shared to compile).");
            return 2;
#endif
        }

        /// <summary>The app's files go under the data folder (the app's private storage on a phone).</summary>
        public static void Prepare(HostSettings settings)
        {
            Directory.CreateDirectory(settings.DataFolder);
            // Where .NET puts the user's application data on Linux (Environment.SpecialFolder.ApplicationData and
            // LocalApplicationData, which the app's file store and isolated storage use).
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings.DataFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", settings.DataFolder);
        }
    }
}
