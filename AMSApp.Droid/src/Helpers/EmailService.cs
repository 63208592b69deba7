/*
 * Builds an Android ActionSend intent carrying recipients, subject, body and optional attachments,
 * then hands it to StartActivity. One overload takes to, cc and bcc arrays; the other takes a
 * single recipient.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using FenlaNor.AMS.Xamarin;
using FenlaNor.AMS.Xamarin.Android;
using FenlaNor.AMS.Xamarin.Core;
using System.Collections.Generic;

namespace AMSApp.Droid.Helpers
{
    public class EmailService : IEmailService
    {
        #region IEmailService Implementation

        /// <summary>
        /// Reports true in every case, without checking whether any app can handle the intent.
        /// </summary>
        public bool CanSend
        {
            get { return true; }
        }

        public void ShowDraft(string subject, string body, bool html, string[] to, string[] cc, string[] bcc, IEnumerable<string> attachments = null)
        {
            var email = new Intent(Intent.ActionSend);
            email.SetType(html ? "text/html" : "text/plain");
            email.PutExtra(Intent.ExtraEmail, to);
            email.PutExtra(Intent.ExtraCc, cc);
            email.PutExtra(Intent.ExtraBcc, bcc);
            email.PutExtra(Intent.ExtraSubject, (subject ?? string.Empty));
            // An HTML body is converted to styled text with FromHtml and sent as text/html. A null
            // plain body becomes empty.
            if (html)
            {
                email.PutExtra(Intent.ExtraText, FromHtml(body));
            }
            else
            {
                email.PutExtra(Intent.ExtraText, body ?? string.Empty);
            }

            if (attachments != null)
            {
                email.AddAttachments(attachments);
            }

            this.StartActivity(email);
        }

        public static ISpanned FromHtml(string html)
        {
            // On Android N and later the overload that takes a mode is used. ModeLegacy matches
            // the behaviour of the one-argument overload used on older versions.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                return Android.Text.Html.FromHtml(html, FromHtmlOptions.ModeLegacy);
            }
            else
            {
                return Android.Text.Html.FromHtml(html);
            }
        }

        public void ShowDraft(string subject, string body, bool html, string to, IEnumerable<string> attachments = null)
        {
            var email = new Intent(Intent.ActionSend);
            email.SetType(html ? "text/html" : "text/plain");
            // The single recipient is wrapped in an array because ExtraEmail takes a string array.
            email.PutExtra(Intent.ExtraEmail, new[] { to });
            email.PutExtra(Intent.ExtraSubject, (subject ?? string.Empty));
            if (html)
            {
                // Unlike the other overload, an HTML body is passed here as the raw string and is
                // not converted with FromHtml.
                email.PutExtra(Intent.ExtraText, body);
            }
            else
            {
                email.PutExtra(Intent.ExtraText, body ?? string.Empty);
            }

            email.AddAttachments(attachments);

            this.StartActivity(email);
        }
    }
    #endregion
}
