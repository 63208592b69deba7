/*
 * Header item for a single day in the day view. It adds a day-number caption with its own text
 * styling to the week-day text and header options inherited from HeaderItemViewModel. The day
 * number is formatted once from the interval start in the constructor, and DayNumberText can
 * replace it later. Font and color setters rebuild DayNumberTextDrawOptions, while TextSpacing and
 * AlternateBackgroundColor rebuild the inherited HeaderDrawOptions.
 */
using DevExpress.XamarinForms.Scheduler.Internal;
using System;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    public class DayViewHeaderItemViewModel : HeaderItemViewModel {
        string dayNumberText;
        TextDrawOptions dayNumberTextDrawOptions = new TextDrawOptions();
        public DayViewHeaderItemViewModel(DateTimeRange interval)
            : base(interval) {
            // Formats only the start of the interval, so an interval that crosses midnight still
            // shows its first day. Later assignments to DayNumberText overwrite this value.
            DayNumberText = String.Format(DateTimeFormatHelper.DayNumberStringFormat, interval.Start);
        }
        /// <summary>
        /// Re-exposes the base class's explicit IIntervalContainer.Interval, which is otherwise
        /// reachable only through an interface cast.
        /// </summary>
        public DateTimeRange Interval => ((IIntervalContainer)this).Interval;
        public string DayNumberText {
            get { return dayNumberText; }
            set {
                SetProperty(ref dayNumberText, value);
            }
        }
        public Color DayNumberTextColor {
            get { return DayNumberTextDrawOptions.Color; }
            set {
                Color prev = DayNumberTextColor;
                // Each day-number setter follows the base pattern. SetProperty gets a local copy,
                // and the value is kept only by swapping in the result of the matching Set method
                // on DayNumberTextDrawOptions.
                SetProperty(ref prev, value, nameof(DayNumberTextColor), null, (oldVal, newVal) => DayNumberTextDrawOptions = DayNumberTextDrawOptions.SetColor(value));
            }
        }
        public FontAttributes DayNumberTextFontAttributes {
            get { return DayNumberTextDrawOptions.FontAttributes; }
            set {
                FontAttributes prev = DayNumberTextFontAttributes;
                SetProperty(ref prev, value, nameof(DayNumberTextFontAttributes), null, (oldVal, newVal) => DayNumberTextDrawOptions = DayNumberTextDrawOptions.SetFontAttributes(value));
            }
        }
        public string DayNumberTextFontFamily {
            get { return DayNumberTextDrawOptions.FontFamily; }
            set {
                string prev = DayNumberTextFontFamily;
                SetProperty(ref prev, value, nameof(DayNumberTextFontFamily), null, (oldVal, newVal) => DayNumberTextDrawOptions = DayNumberTextDrawOptions.SetFontFamily(value));
            }
        }
        public double DayNumberTextFontSize {
            get { return DayNumberTextDrawOptions.FontSize; }
            set {
                double prev = DayNumberTextFontSize;
                SetProperty(ref prev, value, nameof(DayNumberTextFontSize), null, (oldVal, newVal) => DayNumberTextDrawOptions = DayNumberTextDrawOptions.SetFontSize(value));
            }
        }
        public double TextSpacing {
            get { return DrawOptions.TextSpacing; }
            set {
                double prev = TextSpacing;
                // TextSpacing is held in the base HeaderDrawOptions. Changing it replaces the same
                // object that holds the background, border and padding settings.
                SetProperty(ref prev, value, nameof(TextSpacing), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetTextSpacing(value));
            }
        }
        public Color AlternateBackgroundColor {
            get { return DrawOptions.AlternateBackgroundColor; }
            set {
                Color prev = AlternateBackgroundColor;
                SetProperty(ref prev, value, nameof(AlternateBackgroundColor), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetAlternateBackgroundColor(value));
            }
        }
        /// <summary>
        /// Independent of the inherited WeekDayTextDrawOptions, so the day-number text and the
        /// week-day text can be styled differently.
        /// </summary>
        internal TextDrawOptions DayNumberTextDrawOptions {
            get { return dayNumberTextDrawOptions; }
            set {
                dayNumberTextDrawOptions = value;
            }
        }
    }
}
