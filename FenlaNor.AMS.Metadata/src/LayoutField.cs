/*
 * Wraps one RecordData that holds the settings of a single field placed on a layout, and exposes
 * each stored slot as a typed property. The record comes either from a new instance built on
 * LayoutFieldMetadata.Invariant or from a caller, in which case it is validated against that
 * metadata first. Properties read and write the wrapped record directly, with no caching, so
 * anything else holding the same record sees each change at once. Enum-typed properties are stored
 * as ints and cast back on read. Static helpers, which use no instance state, classify
 * FPControlType values and read a constant out of a boolean expression string.
 */
using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Each property reads or writes one slot of the wrapped record by a fixed index, from 0
    /// through 79. An index here must keep matching the slot order of
    /// LayoutFieldMetadata.Invariant, or values will land in the wrong slot.
    /// </summary>
    public sealed class LayoutField 
    {
        /// <summary>
        /// Shared with whoever passed it in or reads RecordData, so a change made through either
        /// side shows up in the other. Use Clone for an independent copy.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// No ValidateRecordData call is made here, because the record is created from
        /// LayoutFieldMetadata.Invariant, the same metadata the other constructor checks against.
        /// </summary>
        public LayoutField()
        {
            // Starts with a new record built from the invariant layout metadata.
            _data = new RecordData(LayoutFieldMetadata.Invariant);
        }
        public LayoutField(RecordData data)
        {
            // The record is checked against the invariant layout before it is kept, so a record
            // with some other layout is never wrapped.
            Utilities.ValidateRecordData(data, LayoutFieldMetadata.Invariant);
            // If ValidateRecordData throws, the constructor ends before this assignment and no
            // LayoutField is created.
            _data = data;
        }

        /// <summary>
        /// Does the same as new LayoutField(data), validation included, so the record passed in is
        /// shared with the returned instance rather than copied.
        /// </summary>
        public static LayoutField Create(RecordData data)
        {
            return new LayoutField(data);
        }
        /// <summary>
        /// Returns the same reference the constructor received or created. Writing slots through it
        /// changes what every property below returns, and no validation runs on such writes.
        /// </summary>
        public RecordData RecordData { get { return _data; } }

        /// <summary>
        /// Clones the underlying record and sends it through Create, so the copy passes the same
        /// validation as the original.
        /// </summary>
        public LayoutField Clone()
        {
            return LayoutField.Create(_data.Clone());
        }

        /// <summary>
        /// Slot 0. Every getter and setter in this class goes straight to _data with no checks of
        /// its own, so any rule on a value's range or format must be kept by RecordData or by the
        /// caller.
        /// </summary>
        public int LayoutId
        {
            get
            {
                return _data.GetInt32(0);
            }
            set
            {
                _data.SetInt32(0, value);
            }
        }

        /// <summary>
        /// Slot 1, read and written as a plain int, the same way as LayoutId in slot 0.
        /// </summary>
        public int FieldId
        {
            get
            {
                return _data.GetInt32(1);
            }
            set
            {
                _data.SetInt32(1, value);
            }
        }

        /// <summary>
        /// Cast straight from the stored int, with no range check, so a stored value that is not a
        /// defined FPControlType makes the classifier methods below throw.
        /// </summary>
        public FPControlType ControlType
        {
            get
            {
                return (FPControlType)_data.GetInt32(2);
            }
            set
            {
                // The setter stores the enum's integer value, so writing a defined member and
                // reading it back gives the same member.
                _data.SetInt32(2, (int)value);
            }
        }

        /// <summary>
        /// Top, Left, Height and Width use slots 3 to 6 in that order. They are plain ints, and
        /// nothing here checks for negative sizes or a unit.
        /// </summary>
        public int Top
        {
            get
            {
                return _data.GetInt32(3);
            }
            set
            {
                _data.SetInt32(3, value);
            }
        }

        public int Left
        {
            get
            {
                return _data.GetInt32(4);
            }
            set
            {
                _data.SetInt32(4, value);
            }
        }

        public int Height
        {
            get
            {
                return _data.GetInt32(5);
            }
            set
            {
                _data.SetInt32(5, value);
            }
        }
        public int Width
        {
            get
            {
                return _data.GetInt32(6);
            }
            set
            {
                _data.SetInt32(6, value);
            }
        }
        /// <summary>
        /// BackColor (7), ForeColor (8) and BorderColor (36) are each stored as one int. How that
        /// int encodes a colour is not decided in this class.
        /// </summary>
        public int BackColor
        {
            get
            {
                return _data.GetInt32(7);
            }
            set
            {
                _data.SetInt32(7, value);
            }
        }
        public int ForeColor
        {
            get
            {
                return _data.GetInt32(8);
            }
            set
            {
                _data.SetInt32(8, value);
            }
        }
        /// <summary>
        /// One of three default-value slots, along with DefaultEntityValue (14) and
        /// DefaultBooleanValue (37). Nothing here picks which of them applies to a given ValueType.
        /// </summary>
        public string DefaultStringValue
        {
            get
            {
                return _data.GetString(9);
            }
            set
            {
                _data.SetString(9, value);
            }
        }
        public string Name
        {
            get
            {
                return _data.GetString(10);
            }
            set
            {
                _data.SetString(10, value);
            }
        }
        /// <summary>
        /// Like the other enum properties, the getter casts the stored int without checking that it
        /// is a defined FPValueType member.
        /// </summary>
        public FPValueType ValueType
        {
            get
            {
                return (FPValueType)_data.GetInt32(11);
            }
            set
            {
                _data.SetInt32(11, (int)value);
            }
        }
        /// <summary>
        /// EntityType (12) and EntityId (13) sit next to each other. ControlTypeUsesEntities below
        /// names the control kinds that use entities, but nothing in this class links the two.
        /// </summary>
        public EntityType EntityType
        {
            get
            {
                return (EntityType)_data.GetInt32(12);
            }
            set
            {
                _data.SetInt32(12, (int)value);
            }
        }
        public int EntityId
        {
            get
            {
                return _data.GetInt32(13);
            }
            set
            {
                _data.SetInt32(13, value);
            }
        }

        public int DefaultEntityValue
        {
            get
            {
                return _data.GetInt32(14);
            }
            set
            {
                _data.SetInt32(14, value);
            }
        }
        /// <summary>
        /// Comparable (15) and Required (16) are stored as booleans in adjacent slots.
        /// </summary>
        public bool Comparable
        {
            get
            {
                return _data.GetBoolean(15);
            }
            set
            {
                _data.SetBoolean(15, value);
            }
        }
        public bool Required
        {
            get
            {
                return _data.GetBoolean(16);
            }
            set
            {
                _data.SetBoolean(16, value);
            }
        }

        /// <summary>
        /// Slot 17 holds the alignment's integer value. An undefined int read back still casts to
        /// FieldLayoutHorizontalAlign without error.
        /// </summary>
        public FieldLayoutHorizontalAlign HorizontalAlign
        {
            get
            {
                return (FieldLayoutHorizontalAlign)_data.GetInt32(17);
            }
            set
            {
                _data.SetInt32(17, (int)value);
            }
        }
        public FPRepeatDirection RadioListOrientation
        {
            get
            {
                return (FPRepeatDirection)_data.GetInt32(18);
            }
            set
            {
                _data.SetInt32(18, (int)value);
            }
        }
        /// <summary>
        /// The font settings are spread out instead of kept in one block: FontBold (19), FontSize
        /// (20), FontItalic (23) and FontFamily (35).
        /// </summary>
        public bool FontBold
        {
            get
            {
                return _data.GetBoolean(19);
            }
            set
            {
                _data.SetBoolean(19, value);
            }
        }
        /// <summary>
        /// Stored as a double, so fractional sizes such as 10.5 survive a round trip through the
        /// record.
        /// </summary>
        public double FontSize
        {
            get
            {
                return _data.GetDouble(20);
            }
            set
            {
                _data.SetDouble(20, value);
            }
        }
        public string FormatString
        {
            get
            {
                return _data.GetString(21);
            }
            set
            {
                _data.SetString(21, value);
            }
        }
        /// <summary>
        /// TabOrder (22) and TabPosition (38) are separate slots, and this class never relates one
        /// to the other.
        /// </summary>
        public int TabOrder
        {
            get
            {
                return _data.GetInt32(22);
            }
            set
            {
                _data.SetInt32(22, value);
            }
        }
        public bool FontItalic
        {
            get
            {
                return _data.GetBoolean(23);
            }
            set
            {
                _data.SetBoolean(23, value);
            }
        }

        /// <summary>
        /// The padding slots run from 24 to 27 in the order bottom, top, left, right. Match each
        /// index to the name of its side, not to some other side order.
        /// </summary>
        public int PaddingBottom
        {
            get
            {
                return _data.GetInt32(24);
            }
            set
            {
                _data.SetInt32(24, value);
            }
        }

        public int PaddingTop
        {
            get
            {
                return _data.GetInt32(25);
            }
            set
            {
                _data.SetInt32(25, value);
            }
        }

        public int PaddingLeft
        {
            get
            {
                return _data.GetInt32(26);
            }
            set
            {
                _data.SetInt32(26, value);
            }
        }

        public int PaddingRight
        {
            get
            {
                return _data.GetInt32(27);
            }
            set
            {
                _data.SetInt32(27, value);
            }
        }

        /// <summary>
        /// Slot 28 lies between the padding block and the border-width block.
        /// </summary>
        public string ErrorTextString
        {
            get
            {
                return _data.GetString(28);
            }
            set
            {
                _data.SetString(28, value);
            }
        }
        /// <summary>
        /// The border widths use slots 29 to 32 in the same bottom, top, left, right order as the
        /// padding.
        /// </summary>
        public int BorderWidthBottom
        {
            get
            {
                return _data.GetInt32(29);
            }
            set
            {
                _data.SetInt32(29, value);
            }
        }

        public int BorderWidthTop
        {
            get
            {
                return _data.GetInt32(30);
            }
            set
            {
                _data.SetInt32(30, value);
            }
        }

        public int BorderWidthLeft
        {
            get
            {
                return _data.GetInt32(31);
            }
            set
            {
                _data.SetInt32(31, value);
            }
        }

        public int BorderWidthRight
        {
            get
            {
                return _data.GetInt32(32);
            }
            set
            {
                _data.SetInt32(32, value);
            }
        }

        /// <summary>
        /// MedicalFieldType (33) and MedicalFieldType2 (34) are separate int slots with no relation
        /// enforced between them.
        /// </summary>
        public int MedicalFieldType
        {
            get
            {
                return _data.GetInt32(33);
            }
            set
            {
                _data.SetInt32(33, value);
            }
        }

        public int MedicalFieldType2
        {
            get
            {
                return _data.GetInt32(34);
            }
            set
            {
                _data.SetInt32(34, value);
            }
        }
        public string FontFamily
        {
            get
            {
                return _data.GetString(35);
            }
            set
            {
                _data.SetString(35, value);
            }
        }
        public int BorderColor
        {
            get
            {
                return _data.GetInt32(36);
            }
            set
            {
                _data.SetInt32(36, value);
            }
        }

        public bool DefaultBooleanValue
        {
            get
            {
                return _data.GetBoolean(37);
            }
            set
            {
                _data.SetBoolean(37, value);
            }
        }

        public int TabPosition
        {
            get
            {
                return _data.GetInt32(38);
            }
            set
            {
                _data.SetInt32(38, value);
            }
        }

        /// <summary>
        /// Stored as a plain int, not as an enum, so any int value can be written here.
        /// </summary>
        public int LatestDefaultType
        {
            get
            {
                return _data.GetInt32(39);
            }
            set
            {
                _data.SetInt32(39, value);
            }
        }

        /// <summary>
        /// Slot 40. No check here stops zero or negative values from being stored.
        /// </summary>
        public int MaximumLength
        {
            get
            {
                return _data.GetInt32(40);
            }
            set
            {
                _data.SetInt32(40, value);
            }
        }

        public string LinkValue
        {
            get
            {
                return _data.GetString(41);
            }
            set
            {
                _data.SetString(41, value);
            }
        }

        /// <summary>
        /// MinValue (42) and MaxValue (43) are separate doubles. Nothing in this class requires
        /// MinValue to be no greater than MaxValue.
        /// </summary>
        public double MinValue
        {
            get
            {
                return _data.GetDouble(42);
            }
            set
            {
                _data.SetDouble(42, value);
            }
        }

        public double MaxValue
        {
            get
            {
                return _data.GetDouble(43);
            }
            set
            {
                _data.SetDouble(43, value);
            }
        }

        /// <summary>
        /// Slot 44 holds the expression as raw text, and this class does not evaluate it.
        /// </summary>
        public string VisibleExpression
        {
            get
            {
                return _data.GetString(44);
            }
            set
            {
                _data.SetString(44, value);
            }
        }
        /// <summary>
        /// The indices here are not in sequence: BackColorExpression uses 54 and
        /// ForeColorExpression uses 55, while IsLocked below uses 45. Go by the number, not the
        /// order of the properties.
        /// </summary>
        public string BackColorExpression
        {
            get
            {
                return _data.GetString(54);
            }
            set
            {
                _data.SetString(54, value);
            }
        }

        /// <summary>
        /// Slot 55 comes right after BackColorExpression's slot 54. Both are taken out of the range
        /// the next properties use.
        /// </summary>
        public string ForeColorExpression
        {
            get
            {
                return _data.GetString(55);
            }
            set
            {
                _data.SetString(55, value);
            }
        }

        /// <summary>
        /// From here down to UseCodeColors the slots run in order, from 45 through 53.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _data.GetBoolean(45);
            }
            set
            {
                _data.SetBoolean(45, value);
            }
        }
        public int ValidationType
        {
            get
            {
                return _data.GetInt32(46);
            }
            set
            {
                _data.SetInt32(46, value);
            }
        }
        public int BenchmarkSetId
        {
            get
            {
                return _data.GetInt32(47);
            }
            set
            {
                _data.SetInt32(47, value);
            }
        }

        public string ToolTipString
        {
            get
            {
                return _data.GetString(48);
            }
            set
            {
                _data.SetString(48, value);
            }
        }

        public string PlaceholderText
        {
            get
            {
                return _data.GetString(49);
            }
            set
            {
                _data.SetString(49, value);
            }
        }

        /// <summary>
        /// Slot 50, stored as a plain int rather than an enum.
        /// </summary>
        public int DisplayMode
        {
            get
            {
                return _data.GetInt32(50);
            }
            set
            {
                _data.SetInt32(50, value);
            }
        }

        public string GoToFormula
        {
            get
            {
                return _data.GetString(51);
            }
            set
            {
                _data.SetString(51, value);
            }
        }

        /// <summary>
        /// IncludeInAssessmentPerson (52) has a group counterpart, IncludeInAssessmentGroup, in
        /// slot 67.
        /// </summary>
        public bool IncludeInAssessmentPerson
        {
            get
            {
                return _data.GetBoolean(52);
            }
            set
            {
                _data.SetBoolean(52, value);
            }
        }

        public bool UseCodeColors
        {
            get
            {
                return _data.GetBoolean(53);
            }
            set
            {
                _data.SetBoolean(53, value);
            }
        }

        /// <summary>
        /// The numbering picks up at 56 here, after slots 54 and 55 used by the two colour
        /// expressions above.
        /// </summary>
        public bool HideControlBorder
        {
            get
            {
                return _data.GetBoolean(56);
            }
            set
            {
                _data.SetBoolean(56, value);
            }
        }

        /// <summary>
        /// LinkMode (57) is an int, while LinkValue (41), LinkSource (68) and LinkParamsString (79)
        /// are strings in scattered slots.
        /// </summary>
        public int LinkMode
        {
            get
            {
                return _data.GetInt32(57);
            }
            set
            {
                _data.SetInt32(57, value);
            }
        }

        public string NiceName
        {
            get
            {
                return _data.GetString(58);
            }
            set
            {
                _data.SetString(58, value);
            }
        }


        /// <summary>
        /// The formula slots 59 to 62 go top, left, width, height. That differs from the plain
        /// sizes, where Height (5) comes before Width (6).
        /// </summary>
        public string TopFormula
        {
            get
            {
                return _data.GetString(59);
            }
            set
            {
                _data.SetString(59, value);
            }
        }

        public string LeftFormula
        {
            get
            {
                return _data.GetString(60);
            }
            set
            {
                _data.SetString(60, value);
            }
        }

        public string WidthFormula
        {
            get
            {
                return _data.GetString(61);
            }
            set
            {
                _data.SetString(61, value);
            }
        }

        public string HeightFormula
        {
            get
            {
                return _data.GetString(62);
            }
            set
            {
                _data.SetString(62, value);
            }
        }

        /// <summary>
        /// The corner radii use slots 63 to 66 in the order top-left, top-right, bottom-left,
        /// bottom-right.
        /// </summary>
        public int CornerRadiusTopLeft
        {
            get
            {
                return _data.GetInt32(63);
            }
            set
            {
                _data.SetInt32(63, value);
            }
        }

        public int CornerRadiusTopRight
        {
            get
            {
                return _data.GetInt32(64);
            }
            set
            {
                _data.SetInt32(64, value);
            }
        }

        public int CornerRadiusBottomLeft
        {
            get
            {
                return _data.GetInt32(65);
            }
            set
            {
                _data.SetInt32(65, value);
            }
        }

        public int CornerRadiusBottomRight
        {
            get
            {
                return _data.GetInt32(66);
            }
            set
            {
                _data.SetInt32(66, value);
            }
        }
        public bool IncludeInAssessmentGroup
        {
            get
            {
                return _data.GetBoolean(67);
            }
            set
            {
                _data.SetBoolean(67, value);
            }
        }

        /// <summary>
        /// Slot 68, a string. This class does not parse it or check it against LinkMode.
        /// </summary>
        public string LinkSource
        {
            get
            {
                return _data.GetString(68);
            }
            set
            {
                _data.SetString(68, value);
            }
        }

        public bool CurrentGroupMembersOnly
        {
            get
            {
                return _data.GetBoolean(69);
            }
            set
            {
                _data.SetBoolean(69, value);
            }
        }

        /// <summary>
        /// The property has the same name as its enum type. Inside the cast, C# resolves the name
        /// to the type, which the language allows for a member named after its own type.
        /// </summary>
        public DateTimeEntryStyle DateTimeEntryStyle
        {
            get
            {
                return (DateTimeEntryStyle)_data.GetInt32(70);
            }
            set
            {
                _data.SetInt32(70, (int)value);
            }
        }

        /// <summary>
        /// The casts to Double change nothing, because GetDouble already returns a double.
        /// </summary>
        public Double StepValue
        {
            get
            {
                return (Double)_data.GetDouble(71);
            }
            set
            {
                _data.SetDouble(71, (Double)value);
            }
        }

        /// <summary>
        /// Same pattern as DateTimeEntryStyle: the property is named after its enum type and casts
        /// slot 72 without a range check.
        /// </summary>
        public Aspect Aspect
        {
            get
            {
                return (Aspect) _data.GetInt32(72);
            }
            set
            {
                _data.SetInt32(72, (int)value);
            }
        }

        /// <summary>
        /// Slot 73, a plain int with no range enforced.
        /// </summary>
        public int ZIndex
        {
            get
            {
                return _data.GetInt32(73);
            }
            set
            {
                _data.SetInt32(73, value);
            }
        }

        public string AccessibilityName
        {
            get
            {
                return _data.GetString(74);
            }
            set
            {
                _data.SetString(74, value);
            }
        }
        /// <summary>
        /// Slot 75. The slots go on with GroupingTitle (76), UsageFlags (77), TextMode (78) and
        /// LinkParamsString (79), which is placed further up.
        /// </summary>
        public string PlaceholderFormula
        {
            get
            {
                return _data.GetString(75);
            }
            set
            {
                _data.SetString(75, value);
            }
        }
        /// <summary>
        /// Index 79 sits before GroupingTitle (76) in this file. The slot numbers, not the order of
        /// the properties, define the stored layout.
        /// </summary>
        public string LinkParamsString
        {
            get
            {
                return _data.GetString(79);
            }
            set
            {
                _data.SetString(79, value);
            }
        }
        public string GroupingTitle
        {
            get
            {
                return _data.GetString(76);
            }
            set
            {
                _data.SetString(76, value);
            }
        }

        /// <summary>
        /// A flags enum stored as a single int, so a combination of bits round-trips as that one
        /// value. A bit not defined in LayoutFieldUsageFlags still comes back without error.
        /// </summary>
        public LayoutFieldUsageFlags UsageFlags
        {
            get
            {
                return (LayoutFieldUsageFlags) _data.GetInt32(77);
            }
            set
            {
                _data.SetInt32(77, (int)value);
            }
        }

        /// <summary>
        /// Slot 78. Like the other enum getters, it casts without checking the value is defined.
        /// </summary>
        public FPTextMode TextMode
        {
            get
            {
                return (FPTextMode)_data.GetInt32(78);
            }
            set
            {
                _data.SetInt32(78, (int)value);
            }
        }

        /// <summary>
        /// Decides whether a control kind takes user input. Formula and Preview return false here
        /// while ControlTypeIsDataField returns true for them, so the two checks are not
        /// interchangeable. DataLabel, Chart and Gauge throw as unsupported, and any kind not
        /// listed throws as unexpected.
        /// </summary>
        public static bool ControlTypeIsDataEntryField(FPControlType value)
        {
            // Every FPControlType member this method knows is named in one of the three case
            // groups. Any other value reaches the default branch.
            switch (value)
            {
                // These 21 kinds are the 23 entries of _dataFieldControlTypes minus Formula and
                // Preview. Keep the lists in step when a kind is added.
                case FPControlType.TextBox:
                case FPControlType.DropDownList:
                case FPControlType.RadioButtonList:
                case FPControlType.CheckBox:
                case FPControlType.DatePicker:
                case FPControlType.TimePicker:
                case FPControlType.Attachment:
                case FPControlType.DalneTorVideoButton:
                case FPControlType.InjuryCodePicker:
                case FPControlType.FilePicker:
                case FPControlType.MatchPicker:
                case FPControlType.RemoteLookupControl:
                case FPControlType.RichText:
                case FPControlType.BodyAreaPicker:
                case FPControlType.UserWebLink:
                case FPControlType.SVG:
                case FPControlType.PersonPicker:
                case FPControlType.MaskedTextBox:
                case FPControlType.GameAnalysisExpression:
                case FPControlType.Slider:
                case FPControlType.VideoPicker:
                    return true;

                // SVG_Label is in this false group while SVG is in the true group above, so the
                // two SVG kinds are classed differently.
                case FPControlType.Label:
                case FPControlType.Formula:
                case FPControlType.Image:
                case FPControlType.ResourceButton:
                case FPControlType.ResourceHyperLink:
                case FPControlType.WebLink:
                case FPControlType.VideoPlayer:
                case FPControlType.Preview:
                case FPControlType.SaveLinkButton:
                case FPControlType.SaveAndContinueLinkButton:
                case FPControlType.SVG_Label:
                case FPControlType.Panel:
                case FPControlType.DataGrid:
                    return false;

                // These kinds throw rather than return false, so callers must not pass them in.
                case FPControlType.DataLabel:
                case FPControlType.Chart:
                case FPControlType.Gauge:
                    throw new ArgumentOutOfRangeException("value", "Unsupported control type = "
                      + value.ToString());

                // Adding a new FPControlType value without a case here makes this method throw for
                // it.
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected control type = "
                      + value.ToString());
            }
        }

        /// <summary>
        /// Unlike the other classifiers, DataLabel is accepted here and returns false, so only
        /// Chart and Gauge throw as unsupported. Any value outside the listed kinds throws, so each
        /// new control kind must be added to this switch.
        /// </summary>
        public static bool ControlTypeSuppressBoldInEditMode(FPControlType value)
        {
            switch (value)
            {
                // Each of these seven kinds is also a data-entry kind. CheckBox, DatePicker and
                // TimePicker are entry kinds too, but they return false below.
                case FPControlType.TextBox:
                case FPControlType.DropDownList:
                case FPControlType.RadioButtonList:
                case FPControlType.RichText:
                case FPControlType.MaskedTextBox:
                case FPControlType.GameAnalysisExpression:
                case FPControlType.Slider:
                    return true;

                // This group holds every other known kind, DataLabel included, so this method
                // throws for fewer values than the other classifiers.
                case FPControlType.CheckBox:
                case FPControlType.Label:
                case FPControlType.Formula:
                case FPControlType.DataLabel:
                case FPControlType.Image:
                case FPControlType.ResourceButton:
                case FPControlType.ResourceHyperLink:
                case FPControlType.WebLink:
                case FPControlType.DatePicker:
                case FPControlType.TimePicker:
                case FPControlType.Attachment:
                case FPControlType.DalneTorVideoButton:
                case FPControlType.InjuryCodePicker:
                case FPControlType.VideoPlayer:
                case FPControlType.FilePicker:
                case FPControlType.MatchPicker:
                case FPControlType.RemoteLookupControl:
                case FPControlType.Preview:
                case FPControlType.SaveLinkButton:
                case FPControlType.BodyAreaPicker:
                case FPControlType.UserWebLink:
                case FPControlType.SVG:
                case FPControlType.PersonPicker:
                case FPControlType.SaveAndContinueLinkButton:
                case FPControlType.SVG_Label:
                case FPControlType.VideoPicker:
                case FPControlType.Panel:
                case FPControlType.DataGrid:
                    return false;

                // Only these two kinds are rejected as unsupported here, while DataLabel returns
                // false above.
                case FPControlType.Chart:
                case FPControlType.Gauge:
                    throw new ArgumentOutOfRangeException("value", "Unsupported control type = "
                      + value.ToString());

                // Any value not named in the cases above throws, including an undefined int cast
                // to FPControlType.
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected control type = "
                      + value.ToString());
            }
        }

        /// <summary>
        /// Only data-entry kinds can be uploadable, and of those Attachment, DalneTorVideoButton
        /// and FilePicker are excluded. Non-entry kinds return false, but DataLabel, Chart, Gauge
        /// and unlisted values still throw, because ControlTypeIsDataEntryField is called first and
        /// throws for them.
        /// </summary>
        public static bool ControlTypeIsUploadable(FPControlType value)
        {
            // Example: Slider is an entry kind and is not in the exclusion list, so it returns
            // true. Label is not an entry kind, so control skips to the final return false.
            // DataLabel throws inside this call.
            if (LayoutField.ControlTypeIsDataEntryField(value))
            {
                switch (value)
                {
                    case FPControlType.Attachment:
                    case FPControlType.DalneTorVideoButton:
                    case FPControlType.FilePicker:
                        return false;

                    // Every other data-entry kind is uploadable, so a new kind added to
                    // ControlTypeIsDataEntryField becomes uploadable here unless it is also listed
                    // above.
                    default:
                        return true;
                }
            }
            // Reached by every kind ControlTypeIsDataEntryField classes as non-entry, such as
            // Label, Formula or Panel.
            return false;
        }


        /// <summary>
        /// This list is the single source for ControlTypeIsDataField and GetDataFieldControlTypes.
        /// Order is kept as written, and entries should be unique because the list is handed out as
        /// is.
        /// </summary>
        private static readonly FPControlType[] _dataFieldControlTypes = new FPControlType[]
        {
            FPControlType.TextBox,
            FPControlType.RichText,
            FPControlType.DropDownList,
            FPControlType.RadioButtonList,
            FPControlType.CheckBox,
            FPControlType.Formula,
            FPControlType.DatePicker,
            FPControlType.TimePicker,
            FPControlType.Attachment,
            FPControlType.DalneTorVideoButton,
            FPControlType.FilePicker,
            FPControlType.InjuryCodePicker,
            FPControlType.MatchPicker,
            FPControlType.RemoteLookupControl,
            FPControlType.Preview,
            FPControlType.BodyAreaPicker,
            FPControlType.UserWebLink,
            FPControlType.PersonPicker,
            FPControlType.SVG,
            FPControlType.MaskedTextBox,
            FPControlType.GameAnalysisExpression,
            FPControlType.Slider,
            FPControlType.VideoPicker
        };

        /// <summary>
        /// Returns a fresh copy on every call, so a caller that edits the returned array cannot
        /// change the shared list or later answers from ControlTypeIsDataField.
        /// </summary>
        public static FPControlType[] GetDataFieldControlTypes()
        {
            FPControlType[] result = new FPControlType[_dataFieldControlTypes.Length];
            // FPControlType is an enum and so a value type. Copying the elements leaves the result
            // sharing nothing with the static array.
            Array.Copy(_dataFieldControlTypes, result, _dataFieldControlTypes.Length);
            return result;
        }

        /// <summary>
        /// Lookup in _dataFieldControlTypes runs first, so Formula and Preview count as data fields
        /// here even though ControlTypeIsDataEntryField returns false for them. DataLabel, Chart
        /// and Gauge throw as unsupported, and any value outside the listed kinds throws as
        /// unexpected.
        /// </summary>
        public static bool ControlTypeIsDataField(FPControlType value)
        {
            // Array.IndexOf scans the 23 entries in order and returns -1 if the value is missing.
            // Example: Formula is found and returns true, while Label gives -1 and falls through
            // to the switch.
            if (Array.IndexOf(_dataFieldControlTypes, value) >= 0)
            {
                return true;
            }
            // Only kinds missing from _dataFieldControlTypes reach this switch. A kind added to
            // both the array and a case here would be answered by the array first.
            switch (value)
            {
                // These 11 kinds, together with the 23 in the array and the 3 throwing kinds
                // below, make up every value this method accepts.
                case FPControlType.Label:
                case FPControlType.Image:
                case FPControlType.ResourceButton:
                case FPControlType.ResourceHyperLink:
                case FPControlType.WebLink:
                case FPControlType.VideoPlayer:
                case FPControlType.SaveLinkButton:
                case FPControlType.SaveAndContinueLinkButton:
                case FPControlType.SVG_Label:
                case FPControlType.Panel:
                case FPControlType.DataGrid:
                    return false; 
                
                // These kinds throw here, just as they do in ControlTypeIsDataEntryField.
                case FPControlType.DataLabel:
                case FPControlType.Chart:
                case FPControlType.Gauge:
                    throw new ArgumentOutOfRangeException("value", "Unsupported control type = "
                      + value.ToString());
                
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected control type = "
                      + value.ToString());
            }
        }
        /// <summary>
        /// Returns true for the kinds whose values go through entities. Attachment and FilePicker
        /// count as entity users even though they are not uploadable. DataLabel, Chart and Gauge
        /// throw, as does any kind not listed.
        /// </summary>
        public static bool ControlTypeUsesEntities(FPControlType value)
        {
            // Each kind here is also in the data-entry and data-field lists. Attachment and
            // FilePicker count as entity users here, while ControlTypeIsUploadable returns false
            // for them.
            switch (value)
            {
                case FPControlType.DropDownList:
                case FPControlType.RadioButtonList:
                case FPControlType.Attachment:
                case FPControlType.InjuryCodePicker:
                case FPControlType.FilePicker:
                case FPControlType.MatchPicker:
                case FPControlType.SVG:
                case FPControlType.PersonPicker:
                case FPControlType.VideoPicker:
                    return true;

                // TextBox, CheckBox, RichText and the other non-entity entry kinds sit here next
                // to display-only kinds such as Label and Panel.
                case FPControlType.TextBox:
                case FPControlType.CheckBox:
                case FPControlType.Label:
                case FPControlType.Formula:
                case FPControlType.Image:
                case FPControlType.ResourceButton:
                case FPControlType.ResourceHyperLink:
                case FPControlType.WebLink:
                case FPControlType.DatePicker:
                case FPControlType.TimePicker:
                case FPControlType.DalneTorVideoButton:
                case FPControlType.VideoPlayer:
                case FPControlType.RemoteLookupControl:
                case FPControlType.Preview:
                case FPControlType.RichText:
                case FPControlType.SaveLinkButton:
                case FPControlType.BodyAreaPicker:
                case FPControlType.UserWebLink:
                case FPControlType.MaskedTextBox:
                case FPControlType.SaveAndContinueLinkButton:
                case FPControlType.GameAnalysisExpression:
                case FPControlType.Slider:
                case FPControlType.SVG_Label:
                case FPControlType.Panel:
                case FPControlType.DataGrid:
                    return false;

                // These throw as unsupported, the same as in ControlTypeIsDataEntryField and
                // ControlTypeIsDataField.
                case FPControlType.DataLabel:
                case FPControlType.Chart:
                case FPControlType.Gauge:
                    throw new ArgumentOutOfRangeException("value", "Unsupported control type = "
                      + value.ToString());
                
                // Any unlisted value throws here as unexpected.
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected control type = "
                      + value.ToString());
            }
        }

        /// <summary>
        /// Only the exact strings "0" and "1" count as constants. Anything else, including null,
        /// empty, " 1", "true" or a real expression, falls back to defaultValue. For example, "1"
        /// gives true and "1 " gives defaultValue.
        /// </summary>
        public static bool ParseBooleanExpressionAsConstant(string expression, bool defaultValue)
        {
            // A C# switch on a string compares the whole text for an exact, case-sensitive match,
            // and a null expression goes to the default branch without throwing.
            switch (expression)
            {
                // The exact text "0" is the only input that gives false whatever defaultValue is.
                case "0":
                    return false;
                // The exact text "1" is the only input that gives true whatever defaultValue is.
                case "1":
                    return true;
                // Any other text, including an expression that would evaluate to a constant,
                // returns the caller's defaultValue unchanged.
                default:
                    return defaultValue;
            }
        }
    }
}
