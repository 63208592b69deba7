/*
 * Extends the stock text cell with bindable settings for a disclosure indicator, fonts, background
 * color, detail placement, visibility and context actions, plus two tap actions. A change to Url
 * or MailTo is caught in OnPropertyChanged. That replaces the cell's Command with one that either
 * opens the link through the Xamarin.Essentials Launcher or opens a mail draft through an email
 * service from DependencyService. Both paths write the same Command, so whichever of Url or MailTo
 * changed last decides what a tap does. Context actions are cleared on each binding-context change
 * while ShowContextActions is false.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Xamarin.Core;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    public class ExtendedTextCell : TextCell, ICell
    {
        #region Properties

        /// <summary>
        /// Defaults to true, so a new cell asks for a disclosure indicator unless a binding or
        /// style turns it off.
        /// </summary>
        public static readonly BindableProperty ShowDisclousureProperty =
            BindableProperty.Create(propertyName: nameof(ShowDisclousure),
                                    defaultValue: true,
                                    returnType: typeof(bool),
                                    declaringType: typeof(ExtendedTextCell),
                                    defaultBindingMode: BindingMode.OneWay);

        public bool ShowDisclousure
        {
            get => (bool) GetValue(ShowDisclousureProperty);
            set => SetValue(ShowDisclousureProperty, value);
        }

        /// <summary>
        /// Defaults to an empty string, meaning that no image name has been given.
        /// </summary>
        public static readonly BindableProperty DisclousureImageProperty =
            BindableProperty.Create(propertyName: nameof(DisclousureImage),
                                    defaultValue: string.Empty,
                                    returnType: typeof(string),
                                    declaringType: typeof(ExtendedTextCell),
                                    defaultBindingMode: BindingMode.OneWay);

        public string DisclousureImage
        {
            get => (string) GetValue(DisclousureImageProperty);
            set => SetValue(DisclousureImageProperty, value);
        }

        /// <summary>
        /// Both font properties start from Font.Default. The FontTypeConverter on their accessors
        /// lets XAML set them from a string.
        /// </summary>
        public static readonly BindableProperty FontProperty =
            BindableProperty.Create(propertyName: nameof(Font),
                                    defaultValue: Font.Default,
                                    returnType: typeof(Font),
                                    declaringType: typeof(ExtendedTextCell),
                                    defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty DetailFontProperty =
            BindableProperty.Create(propertyName: nameof(DetailFont),
                                    defaultValue: Font.Default,
                                    returnType: typeof(Font),
                                    declaringType: typeof(ExtendedTextCell),
                                    defaultBindingMode: BindingMode.OneWay);

        [TypeConverter(typeof(FontTypeConverter))]
        public Font DetailFont
        {
            get => (Font) GetValue(DetailFontProperty);
            set => SetValue(DetailFontProperty, value);
        }

        [TypeConverter(typeof(FontTypeConverter))]
        public Font Font
        {
            get => (Font) GetValue(FontProperty);
            set => SetValue(FontProperty, value);
        }

        /// <summary>
        /// The cell declares its own BackgroundColor property, whose starting value is
        /// NamedColors.Default and not a fixed color.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(propertyName: nameof(BackgroundColor),
                                    defaultValue: NamedColors.Default,
                                    returnType: typeof(Color),
                                    declaringType: typeof(ExtendedTextCell),
                                    defaultBindingMode: BindingMode.OneWay);

        public Color BackgroundColor
        {
            get => (Color) GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        /// <summary>
        /// Detail text is placed below the main text unless another TextCellDetailLocation is
        /// chosen.
        /// </summary>
        public static readonly BindableProperty DetailLocationProperty =
            BindableProperty.Create(propertyName: nameof(DetailLocation),
                                    defaultValue: TextCellDetailLocation.Below,
                                    returnType: typeof(TextCellDetailLocation),
                                    declaringType: typeof(ExtendedTextCell),
                                    defaultBindingMode: BindingMode.OneWay);

        public TextCellDetailLocation DetailLocation
        {
            get => (TextCellDetailLocation) GetValue(DetailLocationProperty);
            set => SetValue(DetailLocationProperty, value);
        }

        /// <summary>
        /// The empty default raises no change notification, so Command is left untouched until Url
        /// is actually set.
        /// </summary>
        public static readonly BindableProperty UrlProperty =
            BindableProperty.Create(propertyName: nameof(Url),
                                    defaultValue: string.Empty,
                                    returnType: typeof(string),
                                    declaringType: typeof(ExtendedTextCell),
                                    defaultBindingMode: BindingMode.OneWay);

        public string Url
        {
            get => (string) GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        public static readonly BindableProperty MailToProperty =
            BindableProperty.Create(propertyName: nameof(MailTo),
                                    defaultValue: string.Empty,
                                    returnType: typeof(string),
                                    declaringType: typeof(ExtendedTextCell),
                                    defaultBindingMode: BindingMode.OneWay);

        public string MailTo
        {
            get => (string) GetValue(MailToProperty);
            set => SetValue(MailToProperty, value);
        }

        /// <summary>
        /// Defaults to true. The value is stored through the bindable-property system like the
        /// other settings.
        /// </summary>
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(propertyName: nameof(IsVisible),
                                    defaultValue: true,
                                    returnType: typeof(bool),
                                    declaringType: typeof(ExtendedTextCell),
                                    defaultBindingMode: BindingMode.OneWay);

        public bool IsVisible
        {
            get => (bool) GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public static readonly BindableProperty ShowContextActionsProperty =
            BindableProperty.Create(propertyName: nameof(ShowContextActions),
                                    defaultValue: true,
                                    returnType: typeof(bool),
                                    declaringType: typeof(ExtendedTextCell),
                                    defaultBindingMode: BindingMode.OneWay);

        public bool ShowContextActions
        {
            get => (bool) GetValue(ShowContextActionsProperty);
            set => SetValue(ShowContextActionsProperty, value);
        }

        /// <summary>
        /// The clear runs after the base update, so actions set up for the new context are removed
        /// when ShowContextActions is false. Setting ShowContextActions to false later clears
        /// nothing until the next binding-context change.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (!ShowContextActions)
            {
                ContextActions.Clear();
            }
        }

        #endregion

        #region Custom Links

        /// <summary>
        /// A null or empty Url removes the tap command. Any other value installs a command that
        /// calls OpenUrl, and the format is checked only when the cell is tapped. For example, a
        /// relative value such as "docs/help" still installs a command, but the tap does nothing.
        /// </summary>
        private void UpdateUrl()
        {
            if (string.IsNullOrEmpty(Url))
            {
                Command = null;
                return;
            }

            Command = new Command(() => OpenUrl());
        }

        /// <summary>
        /// This is async void because it runs from a Command action. Any exception from
        /// Launcher.OpenAsync is caught and ignored, so a failed launch leaves the cell as it was.
        /// </summary>
        private async void OpenUrl()
        {
            // Url must be an absolute URI. Otherwise a tap does nothing.
            if (!Uri.TryCreate(Url, UriKind.Absolute, out var uri))
            {
                return;
            }

            try
            {
                await Launcher.OpenAsync(uri);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works like UpdateUrl but writes the same Command. Setting MailTo after Url replaces the
        /// link action, and clearing either one sets Command to null even while the other is still
        /// set.
        /// </summary>
        private void UpdateMailTo()
        {
            if (string.IsNullOrEmpty(MailTo))
            {
                Command = null;
                return;
            }

            Command = new Command(() => OpenMail());
        }

        private async void OpenMail()
        {
            // The service is looked up again on every tap, not cached.
            var emailService = DependencyService.Get<IEmailService>();
            if (emailService.CanSend)
            {
                // Passes two empty strings, true, MailTo and an empty list to ShowDraft, so MailTo
                // is the only non-empty text sent to the service.
                emailService.ShowDraft(string.Empty, string.Empty, true, MailTo, new List<string>());
            } else
            {
                // Walks up the element tree to the containing Page. If no page is found, the tap
                // ends without any message.
                var vc = this.GetAncestor<Page>();
                if (vc != null)
                {
                    await vc.DisplayAlert("Error", "Service unavailable", "OK");
                }
            }
        }

        /// <summary>
        /// Changes are always passed to the base, and a Url or MailTo change updates Command
        /// whether or not a binding context exists.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Each check compares against the registered PropertyName of its BindableProperty. A
            // null propertyName matches neither check, so only the base handler runs.
            if (propertyName == MailToProperty.PropertyName)
            {
                UpdateMailTo();
            }

            if (propertyName == UrlProperty.PropertyName)
            {
                UpdateUrl();
            }
        }

        #endregion

        #region ICell Implementation

        /// <summary>
        /// Explicit interface members pass the base cell's Height and RenderHeight through. They
        /// are reached only through an ICell reference.
        /// </summary>
        double ICell.Height => base.Height;

        double ICell.RenderHeight => base.RenderHeight;

        #endregion
    }
}
