// Stands in for the device's own settings of the Android head: where the app's files live (the app's data
// folder on a phone) and which server it talks to. Read from hostsettings.json beside the host; any entry
// can be given on the command line as Name=value (e.g. DataFolder=/tmp/ams-data).
using System;
using System.IO;
using System.Text.Json;

namespace AMSApp.Host
{
    public sealed class HostSettings
    {
        /// <summary>The app's data folder; empty = AMSApp.Host under the user's local application data.</summary>
        public string DataFolder { get; set; } = string.Empty;

        /// <summary>The server stand-in (stubs/CentralServer): the app's site addresses are the ones it gives.</summary>
        public string ServerAddress { get; set; } = "http://127.0.0.1:5199";

        /// <summary>The app's central address (site lookup, app info, audit); empty = ServerAddress.</summary>
        public string CentralAddress { get; set; } = string.Empty;

        /// <summary>A playlist file that the app is opened with, as a phone opens the app from a file; empty = none.</summary>
        public string OpenFile { get; set; } = string.Empty;

        /// <summary>How many rows of a list are shown at once (scroll shows the next ones).</summary>
        public int RowsPerList { get; set; } = 20;

        public static HostSettings Load(string[] args)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "hostsettings.json");
            HostSettings settings = File.Exists(file)
                ? JsonSerializer.Deserialize<HostSettings>(File.ReadAllText(file), new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip })
                : new HostSettings();
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                if (eq <= 0)
                    throw new ArgumentException("settings are given as Name=value: " + arg);
                string name = arg.Substring(0, eq).TrimStart('-');
                string value = arg.Substring(eq + 1);
                switch (name.ToLowerInvariant())
                {
                    case "datafolder": settings.DataFolder = value; break;
                    case "serveraddress": settings.ServerAddress = value; break;
                    case "centraladdress": settings.CentralAddress = value; break;
                    case "openfile": settings.OpenFile = value; break;
                    case "rowsperlist": settings.RowsPerList = int.Parse(value); break;
                    default: throw new ArgumentException("no such setting: " + name);
                }
            }
            if (string.IsNullOrEmpty(settings.DataFolder))
                settings.DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "AMSApp.Host");
            settings.DataFolder = Path.GetFullPath(settings.DataFolder);
            return settings;
        }
    }
}
