using System.Globalization;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers.ListItems
{
    /// <summary>
    /// One consultation of a person's consultation list: when, what (its type and injury) and by
    /// whom.
    /// </summary>
    public class ConsultationListItem
    {
        public ConsultationListItem(Consultation consultation, MedicalEvent medicalEvent, string informationText, string consultedByText)
        {
            Consultation = consultation;
            MedicalEvent = medicalEvent;
            InformationText = informationText ?? string.Empty;
            ConsultedByText = consultedByText ?? string.Empty;
        }

        public Consultation Consultation { get; private set; }

        /// <summary>
        /// The injury or illness the consultation belongs to; null when it has none on the device.
        /// </summary>
        public MedicalEvent MedicalEvent { get; private set; }

        public string DateText => Consultation.DateConsulted.ToString("dd MMM yyyy HH:mm", CultureInfo.CurrentUICulture);
        public string InformationText { get; private set; }
        public string ConsultedByText { get; private set; }
    }
}
