/*
 * Holds the display state of one appointment for the scheduler: the appointment item with its
 * label and status, flags for the reminder, recurrence and changed-recurrence icons, text, and
 * drawing and text styling. The styling properties have no fields of their own. Each one reads
 * from an AppointmentDrawOptions or TextDrawOptions instance and, on change, replaces that
 * instance with the result of its Set call. The internal row, column and cell-index properties
 * hold a layout position that this class only initializes.
 */
namespace DevExpress.XamarinForms.Scheduler {
    using DevExpress.XamarinForms.Scheduler.Internal;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Xamarin.Forms;

    public class AppointmentViewModel : ItemViewModel {
        AppointmentItem appointment;
        AppointmentLabelItem label;
        AppointmentStatusItem status;
        DateTimeRange visibleInterval;
        bool showReminderImage;
        bool showRecurrenceImage;
        bool showChangedRecurrenceImage;
        string text;
        /// <summary>
        /// Text styling is stored here. TextColor and the font properties read from this instance
        /// and replace it when they change.
        /// </summary>
        TextDrawOptions textDrawOptions = new TextDrawOptions();

        /// <summary>
        /// Appointment styling is stored here. IconTintColor, BackgroundColor, BorderColor,
        /// BorderThickness and ContentPadding read from this instance and replace it when they
        /// change.
        /// </summary>
        AppointmentDrawOptions drawOptions = new AppointmentDrawOptions();

        /// <summary>
        /// The layout position starts at row 0, one row tall, in column 0 of a single column, so
        /// ColumnSpan is 1 until the layout fields are changed.
        /// </summary>
        public AppointmentViewModel(AppointmentItem appointment, AppointmentLabelItem label, AppointmentStatusItem status, bool isSelected, DateTimeRange visibleInterval) {
            const bool showDefaultReminderImage = true;
            this.appointment = appointment;
            // A null label or status is replaced by the Default item, so Label and Status are
            // non-null right after construction.
            this.label = label != null ? label : AppointmentLabelItem.Default;
            this.status = status != null ? status : AppointmentStatusItem.Default;
            // The recurrence icon follows from the appointment being an occurrence. The
            // changed-recurrence icon follows from IsException and is set independently.
            showRecurrenceImage = (appointment.Type == AppointmentType.Occurrence);
            showChangedRecurrenceImage = (appointment.IsException);
            // HasReminder is tested first, so Reminders[0] is read only when the appointment has a
            // reminder. A first reminder equal to TimeSpan.MinValue hides the icon.
            showReminderImage = (appointment.HasReminder && appointment.Reminders[0] != TimeSpan.MinValue) && showDefaultReminderImage;
            this.visibleInterval = visibleInterval;
            Row = 0;
            RowSpan = 1;
            Column = 0;
            LastColumnPosition = 0;
            ColumnsCount = 1;
        }

        public string Text {
            get { return text; }
            set { SetProperty(ref text, value, "Text", null, null); }
        }
        public AppointmentItem Appointment { get { return appointment; } }
        public ExpandoDictionaryObject CustomFields {
            get { return appointment.CustomFields; }
        }
        public AppointmentLabelItem Label {
            get { return label; }
            internal set { SetProperty(ref label, value, "Label", null, null); }
        }

        public AppointmentStatusItem Status {
            get { return status; }
            internal set { SetProperty(ref status, value, "Status", null, null); }
        }

        public DateTimeRange VisibleInterval {
            get { return visibleInterval; }
            private set { SetProperty(ref visibleInterval, value, "VisibleInterval", null, null); }
        }

        public bool ShowReminderImage {
            get { return showReminderImage; }
            internal set { SetProperty(ref showReminderImage, value, "ShowReminderImage", null, null); }
        }

        public bool ShowRecurrenceImage {
            get { return showRecurrenceImage; }
            internal set { SetProperty(ref showRecurrenceImage, value, "ShowRecurrenceImage", null, null); }
        }

        public bool ShowChangedRecurrenceImage {
            get { return showChangedRecurrenceImage; }
            internal set { SetProperty(ref showChangedRecurrenceImage, value, "ShowChangedRecurrenceImage", null, null); }
        }


        public Color IconTintColor {
            get { return DrawOptions.IconTintColor; }
            set {
                Color current = IconTintColor;
                // SetProperty gets a local copy of the current tint instead of a field, because
                // the value lives in DrawOptions. The callback stores the new value by replacing
                // DrawOptions with the result of SetIconTintColor.
                SetProperty(ref current, value, "IconTintColor", null, (oldVal, newVal) => {
                    DrawOptions = DrawOptions.SetIconTintColor(value);
                });
            }
        }

        public Color BackgroundColor {
            get { return DrawOptions.BackgroundColor; }
            set {
                Color current = BackgroundColor;
                // Same pattern as IconTintColor: the local copy feeds SetProperty, and the
                // callback replaces DrawOptions with the updated options.
                SetProperty(ref current, value, "BackgroundColor", null, (oldVal, newVal) => {
                    DrawOptions = DrawOptions.SetBackgroundColor(value);
                });
            }
        }
        public Color BorderColor {
            get { return DrawOptions.BorderColor; }
            set {
                Color current = BorderColor;
                SetProperty(ref current, value, "BorderColor", null, (oldVal, newVal) => {
                    DrawOptions = DrawOptions.SetBorderColor(value);
                });
            }
        }
        public Thickness BorderThickness {
            get { return DrawOptions.BorderThickness; }
            set {
                Thickness current = BorderThickness;
                SetProperty(ref current, value, "BorderThickness", null, (oldVal, newVal) => {
                    DrawOptions = DrawOptions.SetBorderThickness(value);
                });
            }
        }
        public Thickness ContentPadding {
            get { return DrawOptions.ContentPadding; }
            set {
                Thickness current = ContentPadding;
                SetProperty(ref current, value, "ContentPadding", null, (oldVal, newVal) => {
                    DrawOptions = DrawOptions.SetContentPadding(value);
                });
            }
        }
        public Color TextColor {
            get { return TextDrawOptions.Color; }
            set {
                Color current = TextColor;
                SetProperty(ref current, value, "TextColor", null, (oldVal, newVal) => {
                    // Text styling follows the same local-copy pattern but replaces
                    // TextDrawOptions instead of DrawOptions.
                    TextDrawOptions = TextDrawOptions.SetColor(value);
                });
            }
        }
        public FontAttributes TextFontAttributes {
            get { return TextDrawOptions.FontAttributes; }
            set {
                FontAttributes current = TextFontAttributes;
                SetProperty(ref current, value, "TextFontAttributes", null, (oldVal, newVal) => {
                    TextDrawOptions = TextDrawOptions.SetFontAttributes(value);
                });
            }
        }
        public string TextFontFamily {
            get { return TextDrawOptions.FontFamily; }
            set {
                string current = TextFontFamily;
                SetProperty(ref current, value, "TextFontFamily", null, (oldVal, newVal) => {
                    TextDrawOptions = TextDrawOptions.SetFontFamily(value);
                });
            }
        }
        public double TextFontSize {
            get { return TextDrawOptions.FontSize; }
            set {
                double current = TextFontSize;
                SetProperty(ref current, value, "TextFontSize", null, (oldVal, newVal) => {
                    TextDrawOptions = TextDrawOptions.SetFontSize(value);
                });
            }
        }

        /// <summary>
        /// Assigning DrawOptions or TextDrawOptions directly raises no property-change
        /// notification. Only the public styling setters go through SetProperty.
        /// </summary>
        internal AppointmentDrawOptions DrawOptions { get { return drawOptions; } set { drawOptions = value; } }
        internal TextDrawOptions TextDrawOptions { get { return textDrawOptions; } set { textDrawOptions = value; } }

        internal DateTimeRange SelectableInterval { get; set; }
        internal long Id { get; set; }
        internal int FirstCellIndex { get; set; }
        internal int LastCellIndex { get; set; }
        internal double Row { get; set; }
        internal double RowSpan { get; set; }
        internal int Column { get; set; }
        internal int LastColumnPosition { get; set; }
        internal int ColumnsCount { get; set; }
        /// <summary>
        /// The span is inclusive. With Column 2 and LastColumnPosition 4, the appointment covers 4
        /// - 2 + 1 = 3 columns. With the constructor defaults of 0 and 0, it covers 1.
        /// </summary>
        internal int ColumnSpan { get { return LastColumnPosition - Column + 1; } }
    }
}
