/*
 * View model for one time-ruler label. It stores a slot start time and length and keeps a
 * formatted TimeText. It also flags whether the slot holds the start or end of the visible time
 * interval, or falls exactly on a 12-hour mark. Appearance is split between
 * TimeRulerCellDrawOptions, which holds background, tick, padding and the text format, and
 * TextDrawOptions, which holds font and color. Every replacement of DrawOptions reformats TimeText
 * from TextFormat and Time, so tick or background changes also refresh the label. TimeText stays
 * null until DrawOptions or TextFormat is first assigned, because the field initializer bypasses
 * the setter.
 */
using DevExpress.XamarinForms.Scheduler.Internal;
using System;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    public class TimeRulerCellViewModel : ItemViewModel {
        string timeText;
        TimeRulerCellDrawOptions drawOptions = new TimeRulerCellDrawOptions();
        TextDrawOptions textDrawOptions = new TextDrawOptions();
        public TimeRulerCellViewModel(DateTime time, DateTimeRange timeInterval, TimeSpan timeSlot) {
            Time = time;
            TimeSlot = timeSlot;
            // Slot range built from the start time and the slot length. Both interval-boundary
            // flags test the interval against it.
            DateTimeRange slotRange = new DateTimeRange(Time, TimeSlot);
            // The end test uses the half-open range (start, end]. With hourly slots and an
            // interval ending at 18:00, the 17:00 slot is the end boundary. The 18:00 slot is not,
            // since 18:00 is not after its own start.
            IsEndTimeIntervalBoundary = timeInterval.End > slotRange.Start && timeInterval.End <= slotRange.End;
            // DateTime.Ticks counts from midnight of the first day of year 1, so this holds
            // exactly at 00:00 and 12:00 of any date. For example, 12:00 is true and 12:30 is
            // false, and a time with leftover seconds or ticks also fails.
            IsTimeDesignatorBoundary = Time.Ticks % TimeSpan.FromHours(12).Ticks == 0;
            // The start test uses [start, end), the mirror of the end test. An interval starting
            // at 8:00 marks the 8:00 slot, not the 7:00 one.
            IsStartTimeIntervalBoundary = timeInterval.Start >= slotRange.Start && timeInterval.Start < slotRange.End;
        }
        public TimeSpan TimeSlot { get; private set; }
        public DateTime Time { get; private set; }
        public bool IsStartTimeIntervalBoundary { get; private set; }
        public bool IsEndTimeIntervalBoundary { get; private set; }
        public bool IsTimeDesignatorBoundary { get; private set; }
        public string TimeText {
            get { return timeText; }
            // Internal setter, so outside code sees only text produced by UpdateTimeText or by
            // internal assignment.
            internal set {
                SetProperty(ref timeText, value);
            }
        }
        public Color BackgroundColor {
            get { return DrawOptions.BackgroundColor; }
            set {
                Color prev = BackgroundColor;
                SetProperty(ref prev, value, nameof(BackgroundColor), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetBackgroundColor(value));
            }
        }
        public Color TickColor {
            get { return DrawOptions.DelimiterColor; }
            set {
                Color prev = TickColor;
                // Tick properties map onto the delimiter fields: TickColor to DelimiterColor,
                // TickLength to DelimiterWidth and TickThickness to DelimiterHeight.
                SetProperty(ref prev, value, nameof(TickColor), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetDelimiterColor(value));
            }
        }
        public double TickLength {
            get { return DrawOptions.DelimiterWidth; }
            set {
                double prev = TickLength;
                SetProperty(ref prev, value, nameof(TickLength), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetDelimiterWidth(value));
            }
        }
        public double TickThickness {
            get { return DrawOptions.DelimiterHeight; }
            set {
                double prev = TickThickness;
                SetProperty(ref prev, value, nameof(TickThickness), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetDelimiterHeight(value));
            }
        }
        public Thickness ContentPadding {
            get { return DrawOptions.ContentPadding; }
            set {
                Thickness prev = ContentPadding;
                SetProperty(ref prev, value, nameof(ContentPadding), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetContentPadding(value));
            }
        }
        public Color TextColor {
            get { return TextDrawOptions.Color; }
            set {
                Color prev = TextColor;
                SetProperty(ref prev, value, nameof(TextColor), null, (oldVal, newVal) => TextDrawOptions = TextDrawOptions.SetColor(value));
            }
        }
        public FontAttributes TextFontAttributes {
            get { return TextDrawOptions.FontAttributes; }
            set {
                FontAttributes prev = TextFontAttributes;
                SetProperty(ref prev, value, nameof(TextFontAttributes), null, (oldVal, newVal) => TextDrawOptions = TextDrawOptions.SetFontAttributes(value));
            }
        }
        public string TextFontFamily {
            get { return TextDrawOptions.FontFamily; }
            set {
                string prev = TextFontFamily;
                SetProperty(ref prev, value, nameof(TextFontFamily), null, (oldVal, newVal) => TextDrawOptions = TextDrawOptions.SetFontFamily(value));
            }
        }
        public double TextFontSize {
            get { return TextDrawOptions.FontSize; }
            set {
                double prev = TextFontSize;
                SetProperty(ref prev, value, nameof(TextFontSize), null, (oldVal, newVal) => TextDrawOptions = TextDrawOptions.SetFontSize(value));
            }
        }
        public string TextFormat {
            get { return DrawOptions.TextFormat; }
            set {
                string prev = TextFormat;
                // The callback swaps in the new format and then reformats TimeText from it, so the
                // label follows the format at once.
                SetProperty(ref prev, value, nameof(TextFormat), null, (oldVal, newVal) => {
                    DrawOptions = DrawOptions.SetTextFormat(value);
                    UpdateTimeText();
                });
            }
        }
        internal TimeRulerCellDrawOptions DrawOptions {
            get { return drawOptions; }
            set {
                // Any swap of the options, including tick or background changes, reformats
                // TimeText, which keeps it in step with TextFormat.
                drawOptions = value;
                UpdateTimeText();
            }
        }
        /// <summary>
        /// Unlike DrawOptions, replacing this does not reformat TimeText, because font and color do
        /// not change the string.
        /// </summary>
        internal TextDrawOptions TextDrawOptions {
            get { return textDrawOptions; }
            set {
                textDrawOptions = value;
            }
        }
        private void UpdateTimeText() {
            // Formats Time with TextFormat through String.Format; for example, "{0:HH:mm}" gives
            // "09:30" for 9:30. A null format throws ArgumentNullException and a malformed one
            // throws FormatException. Either exception escapes through whichever setter called
            // this method.
            TimeText = String.Format(TextFormat, Time);
        }
    }
}
