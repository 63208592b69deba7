/*
 * A Label that can act as a tappable link and can also stop its own layout updates. When the
 * binding context changes, it picks at most one tap action in this order of priority: open Url,
 * compose an email to MailTo, or dial DialNumber. Each action first clears all gesture recognizers
 * and then adds a single new one, and the else branch clears them when none of the three is set.
 * If a service cannot send or call, an alert is shown on the app's MainPage when there is one. The
 * explicit ITextView members forward to the inherited Label properties.
 */
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class FPLabelView : Label, ITextView
    {
        /// <summary>
        /// While this is true, measure invalidations and size allocations are dropped, not queued,
        /// so setting it back to false does not replay them.
        /// </summary>
        public bool SuppressLayout { get; set; } = false;

		protected override void InvalidateMeasure()
		{
            if (SuppressLayout)
                return;

			base.InvalidateMeasure();
		}

		protected override void OnSizeAllocated(double width, double height)
		{
            if (SuppressLayout)
                return;

			base.OnSizeAllocated(width, height);
		}

		/// <summary>
		/// This property has no propertyChanged callback. The tap action is only chosen in
		/// OnBindingContextChanged, so setting Url later adds no recognizer, although a command
		/// already in place reads the current value when tapped.
		/// </summary>
		public static readonly BindableProperty UrlProperty =
            BindableProperty.Create("Url", typeof(string), typeof(FPLabelView), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty MailToProperty =
            BindableProperty.Create("MailTo", typeof(string), typeof(FPLabelView), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create("BorderThickness", typeof(Thickness), typeof(FPLabelView), new Thickness(0), BindingMode.OneWay);

        /// <summary>
        /// Like Url and MailTo, this defaults to an empty string, which counts as unset in the
        /// priority check.
        /// </summary>
        public static readonly BindableProperty DialNumberProperty =
            BindableProperty.Create("DialNumber", typeof(string), typeof(FPLabelView), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// Defaults to black; BorderThickness defaults to zero on every side.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create("BorderColor", typeof(Color), typeof(FPLabelView), Color.Black, BindingMode.OneWay);

        public static readonly BindableProperty EnableScrollProperty =
            BindableProperty.Create("EnableScroll", typeof(bool), typeof(FPLabelView), false, BindingMode.OneWay);

        public static readonly BindableProperty IsUnderlineProperty = BindableProperty.Create("IsUnderline", typeof(bool), typeof(FPLabelView), false, BindingMode.OneWay);

        public bool IsUnderline
        {
            get { return (bool)GetValue(IsUnderlineProperty); }
            set { SetValue(IsUnderlineProperty, value); }
        }

        /// <summary>
        /// Exactly one branch runs. For example, with both Url and MailTo set, only the URL tap is
        /// attached and MailTo is ignored.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if(!string.IsNullOrEmpty(Url))
            {
                UpdateUrl();
            }
            else if (!string.IsNullOrEmpty(this.MailTo))
            {
                UpdateMailTo();
            }
            else if(!string.IsNullOrEmpty(this.DialNumber))
            {
                UpdateDialNumber();
            }
            else
            {
                // This removes any tap action left from a previous binding context, so a reused
                // label does not keep a stale link.
                this.GestureRecognizers.Clear();
            }
        }

        private void UpdateDialNumber()
        {
            // Clearing first stops repeated context changes from stacking several recognizers. It
            // also removes any recognizer added elsewhere.
            this.GestureRecognizers.Clear();
            var recognizer = new TapGestureRecognizer { Command = new Command(async () =>
            {
                // The phone service is looked up again on each tap, not when the recognizer is
                // created.
                var phoneService = DependencyService.Get<IPhoneService>();
                if (phoneService.CanCall)
                {
                    phoneService.DialNumber(this.DialNumber);
                }
                else
                {
                    // With no MainPage, a failed call has no visible effect.
                    var currentPage = AMSApp.Helpers.AppHelper.FPCurrent.MainPage;
                    if (currentPage != null)
                    {
                        var strings = DependencyService.Get<IAMSStrings>();
                        await currentPage.DisplayAlert(strings.Error, strings.ServiceUnavailable, strings.OK);
                    }
                }
            })
}           ;

            this.GestureRecognizers.Add(recognizer);
        }

        private void UpdateUrl()
        {
            this.GestureRecognizers.Clear();
            var recognizer = new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // A Url that is not an absolute URI is ignored at tap time.
                    if (Uri.TryCreate(Url, UriKind.Absolute, out var uri))
                    {
                        // Xamarin.Essentials Launcher hands the URI to whatever app the system has
                        // registered for its scheme.
                        await Launcher.OpenAsync(uri);
                    }

                })
            };

            this.GestureRecognizers.Add(recognizer);
        }
        private void UpdateMailTo()
        {
            this.GestureRecognizers.Clear();
            var recognizer = new TapGestureRecognizer
            {
                Command = new Command(async (s) =>
                {
                    // As with dialing, CanSend is checked at tap time, so whether email is
                    // available can differ from one tap to the next.
                    IEmailService emailService = DependencyService.Get<IEmailService>();
                    if (emailService.CanSend)
                    {
                        // MailTo is passed straight through without any check, and the other
                        // arguments are fixed for every tap.
                        emailService.ShowDraft(string.Empty, string.Empty, true, MailTo, new List<string>());
                    }
                    else
                    {
                        var strings = DependencyService.Get<IAMSStrings>();
                        var currentPage = AMSApp.Helpers.AppHelper.FPCurrent.MainPage;
                        if (currentPage != null)
                        {
                            await currentPage.DisplayAlert(strings.Error, strings.CouldNotSendEmail, strings.OK);
                        }
                    }
                })
            };

            this.GestureRecognizers.Add(recognizer);
        }

        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        public string DialNumber
        {
            get { return (string)GetValue(DialNumberProperty); }
            set { SetValue(DialNumberProperty, value); }
        }        
        
        public string MailTo
        {
            get { return (string)GetValue(MailToProperty); }
            set { SetValue(MailToProperty, value); }
        }
        public bool EnableScroll
        {
            get { return (bool)GetValue(EnableScrollProperty); }
            set { SetValue(EnableScrollProperty, value); }
        }

		/// <summary>
		/// These explicit members change the same Label properties as the public ones, so a caller
		/// using ITextView and one using the Label see the same values.
		/// </summary>
		Thickness ITextView.Margin
        {
            get { return this.Margin; }
            set { this.Margin = value; }
        }

        /// <summary>
        /// Only setters are given here, so this member cannot be read back through ITextView.
        /// </summary>
        Color ITextView.BackgroundColor
        {
            set { this.BackgroundColor = value; }
        }

        Color ITextView.TextColor
        {
            set { this.TextColor = value; }
        }

        Thickness ITextView.Padding
        {
            get { return this.Padding; }
            set { this.Padding = value; }
        }

        string ITextView.FontFamily
        {
            set { this.FontFamily = value; }
        }

        double ITextView.FontSize
        {
            set { this.FontSize = value; }
        }

        FontAttributes ITextView.FontAttributes
        {
            get { return this.FontAttributes; }
            set { this.FontAttributes = value; }
        }

        TextAlignment ITextView.HorizontalTextAlignment
        {
            set { this.HorizontalTextAlignment = value; }
        }
    }
}
