/*
 * Holds the connection string and hub path for registering with a notification hub, and decides
 * whether registration is possible. When debug is true, fixed values are used; otherwise both come
 * from the site parameters store. ToDictionary splits a delimited string, such as a connection
 * string, into key/value pairs whose keys can be matched against the three constants.
 */
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace AMSApp.Helpers
{
    public class NotificationConnectionInfo
    {
        public const string SharedAccessKey = "SharedAccessKey";
        public const string SharedAccessKeyName = "SharedAccessKeyName";
        public const string Endpoint = "Endpoint";

        public string ConnectionString { get; set; }
        public string NotificationHubPath { get; set; }

        public static bool CanRegisterForRemoteNotifications(NotificationConnectionInfo notificationInfo)
        {

            bool retVal = false;
            if (notificationInfo != null)
            {
                // A null info object, an empty connection string or an empty hub path gives false.
                if ((!string.IsNullOrEmpty(notificationInfo.ConnectionString)) && (!string.IsNullOrEmpty(notificationInfo.NotificationHubPath)))
                {
                    retVal = true;
                }
            }

            return retVal;
        }


        public static NotificationConnectionInfo GetNotificationConnectionInfo(bool debug, SiteParametersContext store)
        {
            NotificationConnectionInfo connectionInfo = null;

            // The store is read only when debug is false, so it may be null in the debug case.
            if (debug)
            {
                connectionInfo = new NotificationConnectionInfo();
                connectionInfo.ConnectionString = "Endpoint=sb://notifications.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
                connectionInfo.NotificationHubPath = "notification-hub";
            }
            else
            {
                connectionInfo = new NotificationConnectionInfo();
                connectionInfo.ConnectionString = store.NotificationHubListenSharedAccessSignature;
                connectionInfo.NotificationHubPath = store.NotificationHubPath;
            }
            return connectionInfo;
        }

        public static IDictionary<string, string> ToDictionary(string s, char valueDelim, char pairDelim)
        {
            // With '=' and ';', the input "A=1;B=x=y;;C" gives A→1, B→x=y (each pair splits only
            // at its first '='), and C→empty, while the empty pair is skipped; a repeated key
            // makes ToDictionary throw.
            return s.Split(new[] { pairDelim }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(item => item.Split(new[] { valueDelim }, 2, StringSplitOptions.RemoveEmptyEntries))
                    .Select(kvp => new KeyValuePair<string, string>(kvp[0], kvp.Length > 1 ? kvp[1] : string.Empty))   // Allow the value part to be omitted
                    .ToDictionary(k => k.Key, v => v.Value);
        }
    }
}
