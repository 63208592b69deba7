/*
 * Base for column header items in the scheduler views. From the start of a day interval it derives
 * a today flag, an upper-cased week-day caption and a day index, and it exposes header appearance
 * settings. Background, border and padding are stored in one HeaderDrawOptions object, and
 * week-day text styling in a TextDrawOptions object. Each public setter hands SetProperty a local
 * copy and keeps the value only by replacing the options object with the result of the matching
 * Set method. Subclasses add their own captions and reach the interval through the explicit
 * IIntervalContainer implementation.
 */
using DevExpress.XamarinForms.Scheduler.Internal;
using System;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    public abstract class HeaderItemViewModel : ItemViewModel, IIntervalContainer {
        string weekDayText;
        DateTimeRange interval;
        HeaderDrawOptions drawOptions = new HeaderDrawOptions();
        TextDrawOptions weekDayTextDrawOptions = new TextDrawOptions();
        protected HeaderItemViewModel(DateTimeRange interval) {
            this.interval = interval;
            // Compares only the date of the interval start with today. A header whose interval
            // starts yesterday but reaches into today is therefore not marked today.
            IsToday = interval.Start.Date == DateTime.Today;
            // ToUpper applies the current culture's casing rules to whatever text the week-day
            // format produces.
            WeekDayText = String.Format(DateTimeFormatHelper.WeekDayStringFormat, interval.Start).ToUpper();
            // The index is derived from the interval start through DateTimeHelper.GetDayId; the
            // interval end plays no part.
            LogicalIndex = DateTimeHelper.GetDayId(interval.Start);
        }
        public bool IsToday { get; private set; }
        /// <summary>
        /// Explicit implementation, so callers need an IIntervalContainer cast to read the
        /// interval. DayViewHeaderItemViewModel adds a public wrapper for it.
        /// </summary>
        DateTimeRange IIntervalContainer.Interval => interval;
        internal int LogicalIndex { get; }
        public string WeekDayText {
            get { return weekDayText; }
            set {
                SetProperty(ref weekDayText, value);
            }
        }
        public Color BackgroundColor {
            get { return DrawOptions.BackgroundColor; }
            set {
                Color prev = BackgroundColor;
                // prev is a local copy, so the color is kept only by the callback replacing
                // DrawOptions with SetBackgroundColor's result. The border, padding and week-day
                // text setters below work the same way.
                SetProperty(ref prev, value, nameof(BackgroundColor), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetBackgroundColor(value));
            }
        }
        public Color BorderColor {
            get { return DrawOptions.BorderColor; }
            set {
                Color prev = BorderColor;
                SetProperty(ref prev, value, nameof(BorderColor), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetBorderColor(value));
            }
        }
        /// <summary>
        /// Unlike cells, headers expose the whole Thickness, so all four edges are set together in
        /// one assignment.
        /// </summary>
        public Thickness BorderThickness {
            get { return DrawOptions.BorderThickness; }
            set {
                Thickness prev = BorderThickness;
                SetProperty(ref prev, value, nameof(BorderThickness), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetBorderThickness(value));
            }
        }
        public Thickness ContentPadding {
            get { return DrawOptions.ContentPadding; }
            set {
                Thickness prev = ContentPadding;
                SetProperty(ref prev, value, nameof(ContentPadding), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetContentPadding(value));
            }
        }
        public Color WeekDayTextColor {
            get { return WeekDayTextDrawOptions.Color; }
            set {
                Color prev = WeekDayTextColor;
                SetProperty(ref prev, value, nameof(WeekDayTextColor), null, (oldVal, newVal) => WeekDayTextDrawOptions = WeekDayTextDrawOptions.SetColor(value));
            }
        }
        public FontAttributes WeekDayTextFontAttributes {
            get { return WeekDayTextDrawOptions.FontAttributes; }
            set {
                FontAttributes prev = WeekDayTextFontAttributes;
                SetProperty(ref prev, value, nameof(WeekDayTextFontAttributes), null, (oldVal, newVal) => WeekDayTextDrawOptions = WeekDayTextDrawOptions.SetFontAttributes(value));
            }
        }
        public string WeekDayTextFontFamily {
            get { return WeekDayTextDrawOptions.FontFamily; }
            set {
                string prev = WeekDayTextFontFamily;
                SetProperty(ref prev, value, nameof(WeekDayTextFontFamily), null, (oldVal, newVal) => WeekDayTextDrawOptions = WeekDayTextDrawOptions.SetFontFamily(value));
            }
        }
        public double WeekDayTextFontSize {
            get { return WeekDayTextDrawOptions.FontSize; }
            set {
                double prev = WeekDayTextFontSize;
                SetProperty(ref prev, value, nameof(WeekDayTextFontSize), null, (oldVal, newVal) => WeekDayTextDrawOptions = WeekDayTextDrawOptions.SetFontSize(value));
            }
        }
        /// <summary>
        /// Setting this directly raises no change notification of its own; the public setters are
        /// the notifying path.
        /// </summary>
        internal HeaderDrawOptions DrawOptions {
            get { return drawOptions; }
            set {
                drawOptions = value;
            }
        }
        internal TextDrawOptions WeekDayTextDrawOptions {
            get { return weekDayTextDrawOptions; }
            set {
                weekDayTextDrawOptions = value;
            }
        }
    }
}
