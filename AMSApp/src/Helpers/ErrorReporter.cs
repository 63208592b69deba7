using System;
using System.Globalization;
using AMSApp.WebServices;

namespace AMSApp.Helpers
{
    public static class ErrorReporter
    {
        /// <summary>
        /// Sends the error, with who met it and on which app and device, to the site's error log.
        /// A site that can't be reached (the error may be just that) gets no report.
        /// </summary>
        public static void Report(Exception exception, int userId, int roleMembershipId, int siteId, string siteUrl, string appVersion, string osVersion)
        {
            string text = string.Format(CultureInfo.InvariantCulture, "User {0}, role membership {1}, site {2}, app {3}, OS {4}{5}{6}",
                userId, roleMembershipId, siteId, appVersion, osVersion, Environment.NewLine, exception);
            try
            {
                AppServiceClient.ReportError(siteUrl, text);
            }
            catch (System.Net.WebException)
            {
            }
        }
    }
}
