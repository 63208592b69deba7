/*
 * Checks the layout helpers that map medical layout fields onto consultation and medical-event
 * columns and convert their values under a comma-decimal, day-first culture. It also checks
 * whether an SVG label counts as a data field, and the text validation rules. The culture check
 * swaps the current culture and always restores it.
 */
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using Xunit;

namespace AMS.Tests
{
    public class LayoutTests
    {
        [Fact]
        public void MedicalEventListSlotReadsItsOwnColumn()
        {
            var medicalEvent = new MedicalEvent();
            medicalEvent.SetListCodeTypeId(3, 42);
            medicalEvent.SetListCodeTypeId(4, 7);

            // List slot 3 holds 42 and slot 4 holds 7; reading MedicalEventList03 returns 42, so
            // the slot number selects the column directly.
            Assert.Equal(42, Common_MedicalLayout.Consultation_GetInt32(MedicalField.MedicalEventList03, new Consultation(), medicalEvent, -1));
            // List slots map to the list code type columns and text box slots to the text value
            // columns, each with the same number.
            Assert.Equal(MedicalEventFieldIndex.fldListCodeType3, Common_MedicalLayout.GetMedicalEventFieldIndex(MedicalField.MedicalEventList03));
            Assert.Equal(MedicalEventFieldIndex.fldTextValue2, Common_MedicalLayout.GetMedicalEventFieldIndex(MedicalField.MedicalEventTextBox02));
            Assert.Equal(ConsultationFieldIndex.fldGroup, Common_MedicalLayout.GetConsultationFieldIndex(MedicalField.ConsultationGroup));
        }

        // A number put in a medical event's text slot reads back the same on a device whose culture writes a decimal comma;
        // a date typed there reads day-first as that culture writes it, and a date the app stores there reads back unchanged.
        [Fact]
        public void MedicalEventTextSlotNumberAndDateReadBackOnADayFirstCommaCulture()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // de-DE writes one and a half as 1,5 and dates as day.month.year.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var medicalEvent = new MedicalEvent();
                Common_MedicalLayout.Consultation_SetDouble(new LayoutField { MedicalFieldType = (int)MedicalField.MedicalEventTextBox02 }, new Consultation(), medicalEvent, 1.5);
                // The number goes into the text slot and comes back unchanged despite the comma
                // culture.
                Assert.Equal(1.5, Common_MedicalLayout.Consultation_GetDouble(MedicalField.MedicalEventTextBox02, new Consultation(), medicalEvent, -1));

                medicalEvent.SetTextValue(3, "03.04.2024");
                // "03.04.2024" reads as 3 April, day first.
                Assert.Equal(new System.DateTime(2024, 4, 3), Common_MedicalLayout.Consultation_GetDateTime(MedicalField.MedicalEventTextBox03, new Consultation(), medicalEvent, default));
                Common_MedicalLayout.Consultation_SetDateTime(new LayoutField { MedicalFieldType = (int)MedicalField.MedicalEventTextBox04 }, new Consultation(), medicalEvent, new System.DateTime(2024, 4, 3, 10, 0, 0));
                // A date and time written by the app keeps its 10:00 time when read back.
                Assert.Equal(new System.DateTime(2024, 4, 3, 10, 0, 0), Common_MedicalLayout.Consultation_GetDateTime(MedicalField.MedicalEventTextBox04, new Consultation(), medicalEvent, default));
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        // An SVG label holds no value, so a layout's data fields leave it out as they do a plain label.
        [Fact]
        public void SvgLabelIsNoDataField()
        {
            Assert.False(LayoutField.ControlTypeIsDataField(FPControlType.SVG_Label));
        }

        [Fact]
        public void ValidationRulesCheckTheText()
        {
            Assert.True(Common_Layout.Validate("12", FPValidationType.PositiveInteger));
            // Zero is not positive, and a decimal is not an integer.
            Assert.False(Common_Layout.Validate("0", FPValidationType.PositiveInteger));
            Assert.False(Common_Layout.Validate("1.5", FPValidationType.PositiveInteger));
            Assert.True(Common_Layout.Validate("anna.smith@example.org", FPValidationType.Email));
            // An address with nothing after the @ fails.
            Assert.False(Common_Layout.Validate("anna.smith@", FPValidationType.Email));
            // The Text type accepts any text.
            Assert.True(Common_Layout.Validate("anything", FPValidationType.Text));
        }
    }
}
