/*
 * A Label that can act as a tappable link or command, and that keeps a composite Font value in
 * step with its separate font properties. Whenever the binding context changes, the label rebuilds
 * its tap gesture recognizer from Url, MailTo or DialNumber, in that order of priority. A non-null
 * Command then replaces that recognizer. Each tap handler reads its property again at tap time.
 * When the needed service or a valid absolute URI is missing, the handler shows an alert on the
 * nearest ancestor Page. The two services are fetched once, when each label is created.
 */
using System;
using System.Runtime.CompilerServices;
using FenlaNor.AMS.Xamarin.Core;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    public class ExtendedLabel : Label, ITextView
    {
        /// <summary>
        /// Kept in step with FontSize, FontAttributes and FontFamily by OnPropertyChanged, so
        /// reading it gives one Font that combines all three.
        /// </summary>
        public static readonly BindableProperty LabelFontProperty = BindableProperty.Create("LabelFont", typeof(Font), typeof(ExtendedLabel), Font.Default, BindingMode.OneWay);
        /// <summary>
        /// OneWayToSource pushes the command created in the constructor out to the bound source, so
        /// the source receives a command that moves focus to this label.
        /// </summary>
        public static readonly BindableProperty FocusCommandProperty = BindableProperty.Create("FocusCommand", typeof(System.Windows.Input.ICommand), typeof(ExtendedLabel), null, BindingMode.OneWayToSource);
        public static readonly BindableProperty UrlProperty = BindableProperty.Create("Url", typeof(string), typeof(ExtendedLabel), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty MailToProperty = BindableProperty.Create("MailTo", typeof(string), typeof(ExtendedLabel), string.Empty, BindingMode.OneWay);
        /// <summary>
        /// Typed as the concrete Command rather than ICommand, so a binding has to supply a Command
        /// instance.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(Command), typeof(ExtendedLabel), null, BindingMode.OneWay);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(ExtendedLabel), null, BindingMode.OneWay);
        public static readonly BindableProperty DialNumberProperty = BindableProperty.Create("DialNumber", typeof(string), typeof(ExtendedLabel), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// Resolved when each label is constructed; the tap handlers check for null and fall back
        /// to an alert.
        /// </summary>
        IEmailService _emailService = DependencyService.Get<IEmailService>();
        IPhoneService _phoneService = DependencyService.Get<IPhoneService>();

        public ExtendedLabel()
        {
            // Because of the OneWayToSource mode, this value is pushed to the source when a
            // FocusCommand binding is applied.
            FocusCommand = new Command(() => { Focus(); });
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Each font property change rewrites only its own part of LabelFont; for example,
            // setting FontSize to 18 keeps the family and attributes already in LabelFont and
            // changes the size to 18.
            if (propertyName == Label.FontSizeProperty.PropertyName)
            {
                LabelFont = LabelFont.WithSize((double)FontSize);
            }
            else if (propertyName == Label.FontAttributesProperty.PropertyName)
            {
                LabelFont = LabelFont.WithAttributes(FontAttributes);
            }
            else if (propertyName == Label.FontFamilyProperty.PropertyName)
            {
                // Font.OfSize builds a new Font from the new family and the current size, so
                // attributes held earlier in LabelFont are not carried into it.
                LabelFont = Font.OfSize(FontFamily, FontExtensions.GetSize(LabelFont));
            }
        }

        [TypeConverter(typeof(FontTypeConverter))]
        public Font LabelFont
        {
            get { return (Font)GetValue(LabelFontProperty); }
            set { SetValue(LabelFontProperty, value); }
        }

        public System.Windows.Input.ICommand FocusCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(FocusCommandProperty); }
            set { SetValue(FocusCommandProperty, value); }
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var sizeRequest = base.OnMeasure(widthConstraint, heightConstraint);

            // On the platform named by DeviceHelper.Mac, the single-argument SizeRequest uses the
            // requested size as the minimum too, so the label reports no smaller minimum to its
            // layout.
            if (Device.RuntimePlatform == DeviceHelper.Mac)
            {
                sizeRequest = new SizeRequest(sizeRequest.Request);
            }

            return sizeRequest;
        }

        public Command Command
        {
            get { return (Command)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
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

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Tap behaviour is rebuilt only here, so a link property or Command that first gets a
            // value after the context is set gets no tap handler until the context changes again.
            // The first non-empty of Url, MailTo and DialNumber wins; with none of them set, any
            // earlier recognizer is removed.
            if (!string.IsNullOrEmpty(Url))
            {
                UpdateUrl();
            }
            else if (!string.IsNullOrEmpty(MailTo))
            {
                UpdateMailTo();
            }
            else if (!string.IsNullOrEmpty(DialNumber))
            {
                UpdateDialNumber();
            }
            else
            {
                GestureRecognizers.Clear();
            }

            // This runs after the link branch and clears the recognizers again, so when both a
            // link property and Command are set, only Command runs on tap.
            if (Command != null)
            {
                UpdateCommand();
            }
        }

        void UpdateDialNumber()
        {
            GestureRecognizers.Clear();
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    if (_phoneService != null && _phoneService.CanCall)
                    {
                        // DialNumber is read when the tap happens, not when the recognizer was
                        // built.
                        _phoneService.DialNumber(DialNumber);
                    }
                    else
                    {
                        // When no Page ancestor is returned, the tap ends without any message.
                        var parent = VisualTreeHelper.GetAncestor<Page>(this);
                        if (parent != null)
                        {
                            await parent.DisplayAlert("Error", "Service unavailable", "OK");
                        }
                    }
                })
            });
        }

        void UpdateCommand()
        {
            // Command and CommandParameter are read at tap time, and CanExecute is not consulted
            // before Execute.
            GestureRecognizers.Clear();
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => { Command.Execute(CommandParameter); })
            });
        }

        void UpdateUrl()
        {
            GestureRecognizers.Clear();
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // Only absolute URIs pass this check, so the alert appears for any other
                    // text.
                    if (Uri.TryCreate(Url, UriKind.Absolute, out Uri uri))
                    {
                        // Xamarin.Essentials hands the URI to the platform's default handler, for
                        // example a browser for an https address.
                        await Launcher.OpenAsync(uri);
                    }
                    else
                    {
                        var parent = VisualTreeHelper.GetAncestor<Page>(this);
                        if (parent != null)
                        {
                            await parent.DisplayAlert("Error", "Service unavailable", "OK");
                        }
                    }
                })
            });
        }

        void UpdateMailTo()
        {
            GestureRecognizers.Clear();
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async (s) =>
                {
                    // The lambda's parameter is ignored; MailTo is the only non-empty text passed,
                    // with empty strings and an empty list for the other arguments.
                    if (_emailService != null && _emailService.CanSend)
                    {
                        _emailService.ShowDraft(string.Empty, string.Empty, true, MailTo, new System.Collections.Generic.List<String>());
                    }
                    else
                    {
                        var parent = VisualTreeHelper.GetAncestor<Page>(this);
                        if (parent != null)
                        {
                            await parent.DisplayAlert("Error", "Could not send email", "OK");
                        }
                    }
                })
            });
        }
    }
}
