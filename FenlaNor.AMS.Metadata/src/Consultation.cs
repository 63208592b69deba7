/*
 * Wraps a consultation record (a RecordData laid out by ConsultationMetadata.Invariant) in typed
 * properties, each reading or writing a fixed slot number. It also holds static helpers that pick
 * a consultation's medical type, layout and display text. A follow-up's medical type comes from a
 * per-type priority list filtered by what the user may add. The display text is looked up as a
 * layout's NewText for the preferred layout type, then the fallback layout type. If neither gives
 * text, it is built from the site parameters' type text, or from built-in defaults when the site
 * leaves it empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// The instance side is a thin view: it keeps no state beyond the RecordData, so two
    /// Consultation objects built on the same RecordData see each other's writes.
    /// </summary>
    public sealed class Consultation
    {
        private readonly RecordData _data;

        /// <summary>
        /// Starts from a fresh RecordData built from the invariant metadata, so no validation step
        /// is needed here.
        /// </summary>
        public Consultation()
        {
            _data = new RecordData(ConsultationMetadata.Invariant);
        }

        /// <summary>
        /// The record is checked against the consultation metadata before use, then kept as given
        /// without cloning, so later property sets change the caller's RecordData.
        /// </summary>
        public Consultation(RecordData consultationData)
        {
            Utilities.ValidateRecordData(consultationData, ConsultationMetadata.Invariant);
            _data = consultationData;
        }

        /// <summary>
        /// Same as the validating constructor; Clone goes through it, so a cloned record is
        /// validated again.
        /// </summary>
        public static Consultation Create(RecordData data)
        {
            return new Consultation(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public Consultation Clone()
        {
            return Create(_data.Clone());
        }

        /// <summary>
        /// Slot numbers are hard-coded and must match the field order of
        /// ConsultationMetadata.Invariant. Declaration order here does not follow slot order:
        /// MedicalEventId is slot 3, DiagnosticTestResults (9) comes before Diagnosis (10), and the
        /// training and playing pairs are swapped (15/16, 17/18).
        /// </summary>
        public int ConsultationId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>
        /// Stored as a plain int; GetConsultationText casts it to ConsultationType, where only
        /// Initial is treated as initial and every other value as a follow-up.
        /// </summary>
        public int ConsultationType
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public int PersonId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        /// <summary>
        /// Slot 4, after MedicalEventId in slot 3, which is declared further down.
        /// </summary>
        public int Consultant
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        public DateTime DateConsulted
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        public int Chronicity
        {
            get { return _data.GetInt32(6); }
            set { _data.SetInt32(6, value); }
        }

        public string History
        {
            get { return _data.GetString(7); }
            set { _data.SetString(7, value); }
        }

        public string PhysicalExamination
        {
            get { return _data.GetString(8); }
            set { _data.SetString(8, value); }
        }

        public string Diagnosis
        {
            get { return _data.GetString(10); }
            set { _data.SetString(10, value); }
        }

        public string DiagnosticTestResults
        {
            get { return _data.GetString(9); }
            set { _data.SetString(9, value); }
        }

        public string Treatment
        {
            get { return _data.GetString(11); }
            set { _data.SetString(11, value); }
        }

        public string ManagementPlan
        {
            get { return _data.GetString(12); }
            set { _data.SetString(12, value); }
        }

        public int SecurityLevel
        {
            get { return _data.GetInt32(13); }
            set { _data.SetInt32(13, value); }
        }

        public int MedicalEventId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        /// <summary>
        /// Holds a ConsultationMedicalType as an int; GetConsultationText casts it back without a
        /// range check, so an unlisted value reaches the switches' default branches.
        /// </summary>
        public int MedicalType
        {
            get { return _data.GetInt32(14); }
            set { _data.SetInt32(14, value); }
        }

        public int PlayingRestrictions
        {
            get { return _data.GetInt32(16); }
            set { _data.SetInt32(16, value); }
        }

        /// <summary>
        /// Training uses the lower slots (15 and 17), playing the higher ones (16 and 18).
        /// </summary>
        public int TrainingRestrictions
        {
            get { return _data.GetInt32(15); }
            set { _data.SetInt32(15, value); }
        }

        public string PlayingRestrictionsText
        {
            get { return _data.GetString(18); }
            set { _data.SetString(18, value); }
        }

        public string TrainingRestrictionsText
        {
            get { return _data.GetString(17); }
            set { _data.SetString(17, value); }
        }

        public int CreatedBy
        {
            get { return _data.GetInt32(19); }
            set { _data.SetInt32(19, value); }
        }

        public DateTime DateCreated
        {
            get { return _data.GetDateTime(20); }
            set { _data.SetDateTime(20, value); }
        }

        public int UpdatedBy
        {
            get { return _data.GetInt32(21); }
            set { _data.SetInt32(21, value); }
        }

        public DateTime DateUpdated
        {
            get { return _data.GetDateTime(22); }
            set { _data.SetDateTime(22, value); }
        }

        public bool ConsentObtained
        {
            get { return _data.GetBoolean(23); }
            set { _data.SetBoolean(23, value); }
        }

        public string WitnessedBy
        {
            get { return _data.GetString(24); }
            set { _data.SetString(24, value); }
        }

        public int GroupId
        {
            get { return _data.GetInt32(25); }
            set { _data.SetInt32(25, value); }
        }

        public string ActionFollowUpRequiredAthlete
        {
            get { return _data.GetString(26); }
            set { _data.SetString(26, value); }
        }

        public string ActionFollowUpRequiredPsychologist
        {
            get { return _data.GetString(27); }
            set { _data.SetString(27, value); }
        }

        public string ConsentNotes
        {
            get { return _data.GetString(28); }
            set { _data.SetString(28, value); }
        }

        public int ConsentOptionDropDown
        {
            get { return _data.GetInt32(29); }
            set { _data.SetInt32(29, value); }
        }

        public int Site
        {
            get { return _data.GetInt32(30); }
            set { _data.SetInt32(30, value); }
        }

        public string SummaryPsychologist
        {
            get { return _data.GetString(31); }
            set { _data.SetString(31, value); }
        }

        public bool IsDraft
        {
            get { return _data.GetBoolean(32); }
            set { _data.SetBoolean(32, value); }
        }

        public int ConsultationTimeOfDayId
        {
            get { return _data.GetInt32(33); }
            set { _data.SetInt32(33, value); }
        }

        public int ConsultationLength
        {
            get { return _data.GetInt32(34); }
            set { _data.SetInt32(34, value); }
        }

        public int LayoutId
        {
            get { return _data.GetInt32(35); }
            set { _data.SetInt32(35, value); }
        }

        public int InjuryStatus
        {
            get { return _data.GetInt32(36); }
            set { _data.SetInt32(36, value); }
        }

        public int InjuryCodeId
        {
            get { return _data.GetInt32(37); }
            set { _data.SetInt32(37, value); }
        }

        /// <summary>
        /// Gets the appropriate followup medical type
        /// </summary>
        /// <param name="sourceConsultationMedicalType">The consultation medical type to base the followup on.</param>
        /// <param name="allowAddConsultationMedicalTypes">The consultation medical types user is allowed to add.</param>
        /// <returns>
        /// The followup medical type.
        /// </returns>
        public static ConsultationMedicalType GetFollowupMedicalTypeByConsultationType(ConsultationMedicalType sourceConsultationMedicalType, ICollection<ConsultationMedicalType> allowAddConsultationMedicalTypes)
        {
            // Each list holds all seven addable types, ordered by how close a follow-up should
            // stay to the source type; the first one the user may add wins.
            ConsultationMedicalType[] fallbackPriority;
            // Usually the source type comes first, so it is kept when allowed; the
            // Doctor/Physio/StatusUpdate list starts with Doctor instead.
            switch (sourceConsultationMedicalType)
            {
                case ConsultationMedicalType.Psychologist:
                    {
                        fallbackPriority = new[]
                            {
                                ConsultationMedicalType.Psychologist,
                                ConsultationMedicalType.Doctor,
                                ConsultationMedicalType.Physio,
                                ConsultationMedicalType.MassageTherapy,
                                ConsultationMedicalType.PhysioIntervention,
                                ConsultationMedicalType.SAndC,
                                ConsultationMedicalType.Nutritionist
                            };
                        break;
                    }
                // StatusUpdate shares the Doctor list and never appears in any list itself, so it
                // is never returned as a follow-up type.
                case ConsultationMedicalType.Doctor:
                case ConsultationMedicalType.Physio:
                case ConsultationMedicalType.StatusUpdate:
                    {
                        fallbackPriority = new[]
                            {
                                ConsultationMedicalType.Doctor,
                                ConsultationMedicalType.Physio,
                                ConsultationMedicalType.Psychologist,
                                ConsultationMedicalType.MassageTherapy,
                                ConsultationMedicalType.PhysioIntervention,
                                ConsultationMedicalType.SAndC,
                                ConsultationMedicalType.Nutritionist
                            };
                        break;
                    }

                case ConsultationMedicalType.MassageTherapy:
                    {
                        fallbackPriority = new[]
                            {
                                ConsultationMedicalType.MassageTherapy,
                                ConsultationMedicalType.Physio,
                                ConsultationMedicalType.Doctor,
                                ConsultationMedicalType.Psychologist,
                                ConsultationMedicalType.PhysioIntervention,
                                ConsultationMedicalType.SAndC,
                                ConsultationMedicalType.Nutritionist
                            };
                        break;
                    }
                case ConsultationMedicalType.Nutritionist:
                    {
                        fallbackPriority = new[]
                            {
                                ConsultationMedicalType.Nutritionist,
                                ConsultationMedicalType.SAndC,
                                ConsultationMedicalType.PhysioIntervention,
                                ConsultationMedicalType.MassageTherapy,
                                ConsultationMedicalType.Physio,
                                ConsultationMedicalType.Doctor,
                                ConsultationMedicalType.Psychologist
                            };
                        break;
                    }

                case ConsultationMedicalType.PhysioIntervention:
                    {
                        fallbackPriority = new[]
                            {
                                ConsultationMedicalType.PhysioIntervention,
                                ConsultationMedicalType.Doctor,
                                ConsultationMedicalType.Physio,
                                ConsultationMedicalType.Psychologist,
                                ConsultationMedicalType.MassageTherapy,
                                ConsultationMedicalType.SAndC,
                                ConsultationMedicalType.Nutritionist
                            };
                        break;
                    }

                case ConsultationMedicalType.SAndC:
                    {
                        fallbackPriority = new[]
                            {
                                ConsultationMedicalType.SAndC,
                                ConsultationMedicalType.Doctor,
                                ConsultationMedicalType.Physio,
                                ConsultationMedicalType.Psychologist,
                                ConsultationMedicalType.MassageTherapy,
                                ConsultationMedicalType.PhysioIntervention,
                                ConsultationMedicalType.Nutritionist
                            };
                        break;
                    }

                // Any other source type gets an empty list, so the loop is skipped and Unknown is
                // returned without touching the allowed collection.
                default:
                    {
                        fallbackPriority = new ConsultationMedicalType[] { };
                        break;
                    }
            }

            // Unknown is also the result when no listed type is in the allowed set, e.g. an empty
            // collection.
            var newConsultationMedicalType = ConsultationMedicalType.Unknown;
            // Example: source Nutritionist, allowed {Doctor, Physio} walks Nutritionist, SAndC,
            // PhysioIntervention, MassageTherapy, then Physio, which matches and is returned. A
            // null collection throws NullReferenceException here for any listed source type.
            foreach (var medicalType in fallbackPriority)
            {
                if (allowAddConsultationMedicalTypes.Contains(medicalType))
                {
                    newConsultationMedicalType = medicalType;
                    break;
                }
            }
            return newConsultationMedicalType;
        }

        public bool AutoNotificationEnabled
        {
            get { return _data.GetBoolean(38); }
            set { _data.SetBoolean(38, value); }
        }

        public bool AutoCommitWithMedicalConsentUpdate
        {
            get { return _data.GetBoolean(39); }
            set { _data.SetBoolean(39, value); }
        }

        public bool CreatorHasNoAccessToPersonOnDate
        {
            get { return _data.GetBoolean(40); }
            set { _data.SetBoolean(40, value); }
        }

        /// <summary>
        /// Gets the default new text.
        /// </summary>
        /// <param name="consultationMedicalType">Type of the consultation medical.</param>
        /// <param name="store">The store.</param>
        /// <returns></returns>
        public static string GetDefaultNewText(ConsultationMedicalType consultationMedicalType, SiteParametersContext store)
        {
            // This never comes back empty for the eight named types, because
            // GetConsultationTypeText falls back to built-in labels; it is empty only for other
            // values.
            var siteSpecificText = GetConsultationTypeText(consultationMedicalType, store);
            if (!string.IsNullOrEmpty(siteSpecificText))
            {
                // Status Update text is used unchanged, with no " Consultation" suffix.
                if (string.Equals(siteSpecificText, "Status Update", StringComparison.OrdinalIgnoreCase))
                {
                    return siteSpecificText;
                }
                // Built-in "Psychology" (or a site text equal to it, ignoring case) becomes "Psych
                // Consultation" rather than "Psychology Consultation".
                if (string.Equals(siteSpecificText, "Psychology", StringComparison.OrdinalIgnoreCase))
                {
                    return "Psych Consultation";
                }
                // Example: Physio with no site text gives "Physio" from the defaults, returned as
                // "Physio Consultation".
                return siteSpecificText + " Consultation";
            }
            // Reached only for types with neither site nor built-in text, such as Unknown.
            return "Consultation";
        }

        #region Medical Types
        public static bool IsSupportedMedicalType(ConsultationMedicalType medicalType, SiteParametersContext store)
        {
            // Medical type must be available for site
            bool show = false;

            // Doctor, Physio, Psychologist and Nutritionist are always supported. Three others
            // depend on site flags, and StatusUpdate or any other value stays false. The store is
            // read only for those three flag cases.
            switch (medicalType)
            {
                case ConsultationMedicalType.Doctor:
                case ConsultationMedicalType.Physio:
                case ConsultationMedicalType.Psychologist:
                case ConsultationMedicalType.Nutritionist:
                    show = true;
                    break;
                case ConsultationMedicalType.MassageTherapy:
                    show = store.SiteSupportsMassageTherapists;
                    break;
                case ConsultationMedicalType.PhysioIntervention:
                    show = store.SiteSupportsPhysioInterventions;
                    break;
                case ConsultationMedicalType.SAndC:
                    show = store.SiteSupportsSAndCConsultations;
                    break;
            }

            return show;
        }
        #endregion

        #region Metadata


        public static LayoutType GetDefaultConsultationLayoutType(
            ConsultationMedicalType consultationMedicalType, bool isFollowUp)
        {
            // Both start as Unknown so an unlisted medical type yields Unknown whichever variant
            // is asked for.
            var initialLayout = LayoutType.Unknown;
            var followUpLayout = LayoutType.Unknown;

            switch (consultationMedicalType)
            {
                case ConsultationMedicalType.Doctor:
                    initialLayout = LayoutType.DoctorConsultationInitial;
                    followUpLayout = LayoutType.DoctorConsultationFollowup;
                   
                    break;
                case ConsultationMedicalType.MassageTherapy:
                    initialLayout = LayoutType.MassageTherapyConsultationInitial;
                    followUpLayout = LayoutType.MassageTherapyConsultationFollowup;
                    break;
                case ConsultationMedicalType.Physio:
                    initialLayout = LayoutType.PhysioConsultationInitial;
                    followUpLayout = LayoutType.PhysioConsultationFollowup;
                    break;
                case ConsultationMedicalType.Psychologist:
                    initialLayout = LayoutType.PsychConsultationInitial;
                    followUpLayout = LayoutType.PsychConsultationFollowup;
                    break;
                case ConsultationMedicalType.Nutritionist:
                    initialLayout = LayoutType.NutritionInitial;
                    followUpLayout = LayoutType.NutritionFollowup;
                    break;
                case ConsultationMedicalType.PhysioIntervention:
                    initialLayout = LayoutType.PhysioInterventionInitial;
                    followUpLayout = LayoutType.PhysioInterventionFollowup;
                    break;
                case ConsultationMedicalType.SAndC:
                    initialLayout = LayoutType.SAndCConsultationInitial;
                    followUpLayout = LayoutType.SAndCConsultationFollowup;
                    break;
                // A status update has only an initial layout; asking for its follow-up gives
                // Unknown.
                case ConsultationMedicalType.StatusUpdate:
                    initialLayout = LayoutType.InjuryStatusUpdate;
                    followUpLayout = LayoutType.Unknown;
                    break;
            }
            // The follow-up flag only selects between the two values set by the switch.
            return isFollowUp ? followUpLayout : initialLayout;
        }

        /// <summary>
        /// Tries the preferred layout type, then the fallback, then defaultText. A matching layout
        /// whose NewText is null or empty counts as no match, so the search moves on to the next
        /// step.
        /// </summary>
        public static string GetNewText(LayoutType preferred, LayoutType fallback, IList<Layout> layoutsLimitedFields, string defaultText)
        {
            // Try to find layout from list layouts
            var text = GetNewText(layoutsLimitedFields, preferred);
            if (string.IsNullOrEmpty(text))
            {
                text = GetNewText(layoutsLimitedFields, fallback);
            }
            //Use default text
            if (string.IsNullOrEmpty(text))
            {
                text = defaultText;
            }

            return text;
        }

        /// <summary>
        /// Returns the NewText of the first layout in list order whose stored int LayoutType equals
        /// the enum value; later duplicates are ignored. An empty list gives null.
        /// </summary>
        private static string GetNewText(IList<Layout> layoutsLimitedFields, LayoutType layoutType)
        {
            foreach (Layout layout in layoutsLimitedFields)
            {
                if (layout.LayoutType == (int)layoutType)
                {
                    return layout.NewText;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a new list on each call, so callers may change it freely; StatusUpdate is not
        /// included.
        /// </summary>
        public static IList<ConsultationMedicalType> GetConsultationMedicalTypes()
        {
            return new List<ConsultationMedicalType>
                           {
                               ConsultationMedicalType.Doctor,
                               ConsultationMedicalType.Physio,
                               ConsultationMedicalType.Psychologist,
                               ConsultationMedicalType.MassageTherapy,
                               ConsultationMedicalType.Nutritionist,
                               ConsultationMedicalType.PhysioIntervention,
                               ConsultationMedicalType.SAndC,
                           };
        }

        /// <summary>
        /// Gets the site specific consultation type text, falling back to the default text.
        /// </summary>
        /// <returns></returns>
        public static string GetConsultationTypeText(ConsultationMedicalType consultationMedicalType, SiteParametersContext store)
        {
            // Site parameters override the built-in label only when they hold a non-empty string.
            var consultationTypeText = GetConsultationTypeTextFromSiteParams(consultationMedicalType, store);
            if (string.IsNullOrEmpty(consultationTypeText))
            {
                consultationTypeText = GetDefaultConsultationTypeText(consultationMedicalType);
            }
            return consultationTypeText;
        }

        /// <summary>
        /// Gets the site specific consultation type text from the site parameters.
        /// </summary>
        /// <returns></returns>
        public static string GetConsultationTypeTextFromSiteParams(ConsultationMedicalType consultationMedicalType, SiteParametersContext store)
        {
            // Each named type maps to its own site parameter, read straight from the store. Other
            // values return an empty string without touching the store.
            switch (consultationMedicalType)
            {
                case ConsultationMedicalType.Doctor:
                    return store.ConsultationTypeTextDoctor;

                case ConsultationMedicalType.Physio:
                    return store.ConsultationTypeTextPhysio;

                case ConsultationMedicalType.Psychologist:
                    return store.ConsultationTypeTextPsychologist;

                case ConsultationMedicalType.MassageTherapy:
                    return store.ConsultationTypeTextMassageTherapy;

                case ConsultationMedicalType.Nutritionist:
                    return store.ConsultationTypeTextNutritionist;

                case ConsultationMedicalType.PhysioIntervention:
                    return store.ConsultationTypeTextPhysioIntervention;

                case ConsultationMedicalType.SAndC:
                    return store.ConsultationTypeTextSAndC;

                case ConsultationMedicalType.StatusUpdate:
                    return store.ConsultationTypeTextStatusUpdate;

                default:
                    return string.Empty;
            }
        }

        public static string GetConsultationText(Consultation consultation, Layout[] layouts, SiteParametersContext store)
        {
            // Casts the record's stored MedicalType and ConsultationType ints to their enums and
            // defers to the overload below.
            return GetConsultationText((ConsultationMedicalType)consultation.MedicalType, (ConsultationType)consultation.ConsultationType, layouts, store);
        }

        public static string GetConsultationText(ConsultationMedicalType consultationMedicalType, ConsultationType consultationType, Layout[] layouts, SiteParametersContext store)
        {
            // The default text is built up front from the site parameters, even when a layout
            // later supplies the text.
            var defaultText = GetDefaultNewText(consultationMedicalType, store);
            return GetConsultationText(consultationMedicalType, consultationType, layouts, defaultText);
        }

        private static string GetConsultationText(ConsultationMedicalType consultationMedicalType, ConsultationType consultationType, Layout[] layouts, string defaultText)
        {
            LayoutType preferred;
            LayoutType fallback;

            // Initial prefers the initial layout and falls back to the follow-up one; any other
            // type reverses that. Example: a Physio follow-up tries PhysioConsultationFollowup,
            // then PhysioConsultationInitial, then the default text. A StatusUpdate follow-up gets
            // Unknown as preferred and InjuryStatusUpdate as fallback.
            if (consultationType == FenlaNor.AMS.Metadata.ConsultationType.Initial)
            {
                preferred = GetDefaultConsultationLayoutType(consultationMedicalType, false);
                fallback = GetDefaultConsultationLayoutType(consultationMedicalType, true);
            }
            else
            {
                preferred = GetDefaultConsultationLayoutType(consultationMedicalType, true);
                fallback = GetDefaultConsultationLayoutType(consultationMedicalType, false);
            }

            return GetNewText(preferred, fallback, layouts, defaultText);
        }

        /// <summary>
        /// GetDefaultNewText compares against "Psychology" and "Status Update", so changing either
        /// label changes its output.
        /// </summary>
        public static string GetDefaultConsultationTypeText(ConsultationMedicalType consultationMedicalType)
        {
            switch (consultationMedicalType)
            {
                case ConsultationMedicalType.Doctor:
                    return "Doctor";
                case ConsultationMedicalType.Physio:
                    return "Physio";
                case ConsultationMedicalType.Psychologist:
                    return "Psychology";
                case ConsultationMedicalType.MassageTherapy:
                    return "Massage";
                case ConsultationMedicalType.Nutritionist:
                    return "Nutrition";
                case ConsultationMedicalType.PhysioIntervention:
                    return "Intervention";
                case ConsultationMedicalType.SAndC:
                    return "S&C";
                case ConsultationMedicalType.StatusUpdate:
                    return "Status Update";
                default:
                    return string.Empty;
            }
        }
        #endregion
    }
}
