using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalneTor.Utilities;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
    /// <summary>
    /// Common routines for medical examination forms
    /// </summary>
    public static class Common_MedicalLayout
    {
        /// <summary>
        /// Returns a boolean value for given mapping where the source of data is a consultation
        /// </summary>
        /// <param name="medicalField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static bool Consultation_GetBoolean(MedicalField medicalField, Consultation consultation, MedicalEvent medicalEvent, bool defaultValue)
        {
            // This getter has no null substitution, so a null consultation or medicalEvent throws
            // NullReferenceException for any field that reads it; NoValue and unmatched fields
            // return defaultValue without touching either object.
            var b = defaultValue;

            switch (medicalField)
            {
                case MedicalField.HasConsented: b = consultation.ConsentObtained; break;
                case MedicalField.AutoNotificationEnabled: b = consultation.AutoNotificationEnabled; break;
                case MedicalField.MonitorInjuryStatus: b = medicalEvent.MonitorInjuryStatus; break;
                case MedicalField.NoValue: break;
                default:
                    // The checkbox block is tested with literal bounds, not with
                    // MedicalEventCheck0 and MedicalEventCheck9 as GetMedicalEventFieldIndex does,
                    // so these bounds must be kept in step with the enum by hand. Any other
                    // unmatched field falls through and returns the default without throwing,
                    // unlike the other getters.
                    if ((int)medicalField >= 8000 && (int)medicalField <= 8009)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventCheck0;
                        b = medicalEvent.GetBooleanValue(idx);  // 8000
                        break;
                    }
                    else
                        break;
            }

            return b;
        }

        /// <summary>
        /// Returns a floating point value for given mapping
        /// </summary>
        /// <param name="medicalField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static double Consultation_GetDouble(MedicalField medicalField, Consultation consultation, MedicalEvent medicalEvent, double defaultValue)
        {
            // Missing objects are replaced with fresh, unsaved instances, so a null source yields
            // the new instance's property values rather than an exception. Those values are not
            // necessarily defaultValue.
            if (consultation == null)
                consultation = new Consultation();
            if (medicalEvent == null)
                medicalEvent = new MedicalEvent();

            var r = defaultValue;
            switch (medicalField)
            {
                case MedicalField.NoValue: break;
                // InjuryStatus is an int on the consultation and widens to double here;
                // Consultation_SetDouble truncates on the way back, so 2.7 is stored as 2.
                case MedicalField.InjuryStatus: r = consultation.InjuryStatus; break;
                default:
                    if ((int)medicalField >= (int)MedicalField.MedicalEventText0 && (int)medicalField <= (int)MedicalField.MedicalEventText14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventText0;
                        // The result of TryParse is ignored. A failed parse sets r to 0 rather
                        // than to defaultValue, so empty or non-numeric text reads as 0. Text
                        // written by Consultation_SetDouble uses the invariant culture, while this
                        // parse uses the current culture, so with a comma decimal separator "1.5"
                        // can come back with a different value.
                        double.TryParse(medicalEvent.GetTextValue(idx), out r);      // 1000
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));
            }

            return r;
        }

        /// <summary>
        /// Returns the dual values for injuryCode and Laterality from a body man injury
        /// </summary>
        /// <param name="medicalField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="injuryCodeId"></param>
        /// <param name="lateralityId"></param>
        public static void Consultation_GetBodyMan(MedicalField medicalField, Consultation consultation, MedicalEvent medicalEvent, out int injuryCodeId, out int lateralityId)
        {
            // Both out values come from the medical event; the consultation is substituted only
            // for symmetry and is not read.
            if (consultation == null)
                consultation = new Consultation();
            if (medicalEvent == null)
                medicalEvent = new MedicalEvent();

            switch (medicalField)
            {
                case MedicalField.Maninjury:
                    injuryCodeId = medicalEvent.InjuryCodeId;
                    lateralityId = medicalEvent.InjuryLateralityId;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                        medicalField.ToString(), (int)medicalField));
            }
        }

        /// <summary>
        /// Returns a 32-bit integer value for given mapping
        /// </summary>
        /// <param name="medicalField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static int Consultation_GetInt32(MedicalField medicalField, Consultation consultation, MedicalEvent medicalEvent, int defaultValue)
        {
            if (consultation == null)
                consultation = new Consultation();
            if (medicalEvent == null)
                medicalEvent = new MedicalEvent();

            int r = defaultValue;
            switch (medicalField)
            {
                case MedicalField.ConsentOptionDropDown: r = consultation.ConsentOptionDropDown; break;
                case MedicalField.TrainingRestrictions: r = consultation.TrainingRestrictions; break;
                case MedicalField.PlayingRestrictions: r = consultation.PlayingRestrictions; break;

                case MedicalField.OnsetActivityId: r = medicalEvent.OnsetActivityId; break;
                case MedicalField.InjuryStatus: r = consultation.InjuryStatus; break;
                case MedicalField.Chronicity: r = consultation.Chronicity; break;
                case MedicalField.Consultation_TimeOfDay_X: r = consultation.ConsultationTimeOfDayId; break;
                case MedicalField.InjuryMechanismId: r = medicalEvent.InjuryMechanismId; break;
                case MedicalField.InjurySurfaceId: r = medicalEvent.InjurySurfaceId; break;

                case MedicalField.InjuryLateralityId: r = medicalEvent.InjuryLateralityId; break;
                case MedicalField.ImmediateOutcomeId: r = medicalEvent.ImmediateOutcomeId; break;
                case MedicalField.SeasonId: r = medicalEvent.SeasonId; break;
                case MedicalField.VenueId: r = medicalEvent.VenueId; break;
                case MedicalField.MatchId: r = medicalEvent.MatchId; break;
                case MedicalField.TeamBattingId: r = medicalEvent.TeamBattingId; break;
                case MedicalField.Inning: r = medicalEvent.Inning; break;
                case MedicalField.Ball: r = medicalEvent.Ball; break;
                case MedicalField.Over: r = medicalEvent.Over; break;
                case MedicalField.InjuryPresentationId: r = medicalEvent.InjuryPresentationId; break;
                case MedicalField.PositionId: r = medicalEvent.PositionId; break;
                case MedicalField.SecurityLevel: r = consultation.SecurityLevel; break;
                case MedicalField.InjuryCodeId: r = medicalEvent.InjuryCodeId; break;
                case MedicalField.GroupId: r = consultation.GroupId; break;
                case MedicalField.Consultant: r = consultation.Consultant; break;

                // The body man field reads the consultation's InjuryCodeId, while the InjuryCodeId
                // field reads the medical event's copy. Consultation_SetBodyMan and
                // Consultation_SetInt32 write both copies, so the two values match only when
                // written through those setters.
                case MedicalField.Maninjury: r = consultation.InjuryCodeId;  break;

                case MedicalField.NoValue: break;

                default:
                    // Each indexed block maps a contiguous range of enum values to a zero-based
                    // slot index, e.g. MedicalEventListCode4 becomes slot 4. Range checks run in
                    // this order, and a value in none of the ranges throws.
                    if ((int)medicalField >= (int)MedicalField.MedicalEventListCode0 && (int)medicalField <= (int)MedicalField.MedicalEventListCode9)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventListCode0;
                        r = medicalEvent.GetListCodeTypeId(idx);       // 2000
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventOnset0 && (int)medicalField <= (int)MedicalField.MedicalEventOnset11)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventOnset0;
                        r = medicalEvent.GetOnsetInt32ValueId(idx);    // 202
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventInjuryRestriction0 && (int)medicalField <= (int)MedicalField.MedicalEventInjuryRestriction4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventInjuryRestriction0;
                        r = medicalEvent.GetInjuryRestrictionId(idx);  // 187
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventSurveyStatus0 && (int)medicalField <= (int)MedicalField.MedicalEventSurveyStatus4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventSurveyStatus0;
                        r = medicalEvent.GetSurveyStatusId(idx);       // 192
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventExpectedMissedGames0 && (int)medicalField <= (int)MedicalField.MedicalEventExpectedMissedGames4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventExpectedMissedGames0;
                        r = medicalEvent.GetExpectedMissedGamesId(idx); // 197
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));
            }

            return r;
        }

        /// <summary>
        /// Returns true if this mapping corresponds to a consultation field. Returns false if not.
        /// </summary>
        /// <param name="medicalField"></param>
        /// <returns></returns>
        public static bool IsConsultationField(MedicalField medicalField)
        {
            // This matches only the generic layout-defined marker, not named consultation fields
            // such as Diagnosis.
            return (medicalField == MedicalField.Consultation_X);
        }

        /// <summary>
        /// Returns true if this mapping corresponds to a medical event field. Returns false if not.
        /// </summary>
        /// <param name="medicalField"></param>
        /// <returns></returns>
        public static bool IsMedicalEventField(MedicalField medicalField)
        {
            // This matches only the generic layout-defined marker, not named event fields such as
            // VenueId.
            return (medicalField == MedicalField.MedicalEvent_X);
        }

        /// <summary>
        /// Returns a string value for given mapping 
        /// </summary>
        /// <param name="medicalField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string Consultation_GetString(MedicalField medicalField, Consultation consultation, MedicalEvent medicalEvent, string defaultValue)
        {
            // No null substitution is done here, so a null consultation or medicalEvent throws for
            // any field that reads it.
            string r = defaultValue;

            switch (medicalField)
            {
                case MedicalField.ConsentNotes: r = consultation.ConsentNotes; break;
                case MedicalField.PsychologistSpecialSummary: r = consultation.SummaryPsychologist; break;
                case MedicalField.AthleteHistory: r = consultation.History; break;
                case MedicalField.ConsultationFriutherActionRequired: r = consultation.ActionFollowUpRequiredAthlete; break;
                case MedicalField.ConsultationFriutherActionRequiredText: r = consultation.ActionFollowUpRequiredPsychologist; break;
                case MedicalField.TrainingRestrictionsText: r = consultation.TrainingRestrictionsText; break;
                case MedicalField.PhysicalExamination: r = consultation.PhysicalExamination; break;
                case MedicalField.DiagnosticTestResults: r = consultation.DiagnosticTestResults; break;
                case MedicalField.Diagnosis: r = consultation.Diagnosis; break;
                case MedicalField.Treatment: r = consultation.Treatment; break;
                case MedicalField.ManagementPlan: r = consultation.ManagementPlan; break;
                // This field and TrainingRestrictionsText read the same property, so they always
                // show the same text.
                case MedicalField.ConsultationRestrictionsComments: r = consultation.TrainingRestrictionsText; break;
                case MedicalField.PlayingRestrictionsComments: r = consultation.PlayingRestrictionsText; break;
                case MedicalField.InjuryMechanismText: r = medicalEvent.InjuryMechanismText; break;
                case MedicalField.WithessedBy : r = consultation.WitnessedBy; break;
                // The integer is formatted with the current culture; Consultation_SetString parses
                // it back with int.TryParse.
                case MedicalField.ConsultationLength: r = consultation.ConsultationLength.ToString(); break;
                // The two ids are joined with "~", e.g. injury code 12 and laterality 3 give
                // "12~3". The injury code is the consultation's copy and the laterality is the
                // medical event's.
                case MedicalField.Maninjury: r = consultation.InjuryCodeId.ToString()  + "~"  + medicalEvent.InjuryLateralityId.ToString(); break;
                case MedicalField.NoValue: break;

                default:
                    if ((int)medicalField >= (int)MedicalField.MedicalEventText0 && (int)medicalField <= (int)MedicalField.MedicalEventText14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventText0;
                        r = medicalEvent.GetTextValue(idx);      // 1000
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));
            }

            return r;
        }

        /// <summary>
        /// Returns a DateTime value for given mapping
        /// </summary>
        /// <param name="medicalField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static DateTime Consultation_GetDateTime(MedicalField medicalField, Consultation consultation, MedicalEvent medicalEvent, DateTime defaultValue)
        {
            if (consultation == null)
                consultation = new Consultation();
            if (medicalEvent == null)
                medicalEvent = new MedicalEvent();

            var r = defaultValue;

            switch (medicalField)
            {
                case MedicalField.Injury_Consultation_DateTime: r = consultation.DateConsulted; break;
                case MedicalField.InjuryDateTime: r = medicalEvent.InjuryDateTime; break;
                case MedicalField.ReturnSportTrainingDate: r = medicalEvent.DateReturnTraining; break;
                case MedicalField.ReturnSportMatchDate: r = medicalEvent.DateReturnPlay; break;

                case MedicalField.NoValue: break;
                default:
                    string s;
                    // Only text slots can hold a date. The raw text is parsed below and any other
                    // unmatched field throws.
                    if ((int)medicalField >= (int)MedicalField.MedicalEventText0 && (int)medicalField <= (int)MedicalField.MedicalEventText14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventText0;
                        s = medicalEvent.GetTextValue(idx);            // 1000
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));

                    // A null from GetTextValue would throw at s.Length. Empty text keeps
                    // defaultValue.
                    if (s.Length > 0)
                    {
                        DateTime dt;
                        // Invariant parsing is tried first because Consultation_SetDateTime stores
                        // dates with the invariant culture. The current culture is a fallback for
                        // text typed by hand; if neither parse succeeds, defaultValue is kept.
                        if (DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ||
                            DateTime.TryParse(s, System.Globalization.CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
                        {
                            r = dt;
                        }
                    }
                    break;
            }

            return r;
        }


        /// <summary>
        /// Reads data from the consultation and medical event for the look up fields
        /// First looks at potential layout field overrides that may exist from a layout
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="consultationFields"></param>
        /// <param name="medicalEventFields"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static int GetInt32Value(LayoutField layoutField, Consultation consultation, MedicalEvent medicalEvent, Dictionary<int, ConsultationField> consultationFields, Dictionary<int, MedicalEventField> medicalEventFields, int defaultValue)
        {
            int r = defaultValue;

            // Layout-defined fields are identified by the generic Consultation_X or MedicalEvent_X
            // marker and are looked up by FieldId in the matching dictionary; a missing entry
            // leaves defaultValue. Every other field type is read from the fixed properties.
            if (IsConsultationField((MedicalField)layoutField.MedicalFieldType))
            {
                ConsultationField f;
                // The dictionary must not be null when the field type is Consultation_X.
                if (consultationFields.TryGetValue(layoutField.FieldId, out f) == true)
                    r = f.IntegerValue;
            }
            else if (IsMedicalEventField((MedicalField)layoutField.MedicalFieldType))
            {
                MedicalEventField f;
                if (medicalEventFields.TryGetValue(layoutField.FieldId, out f) == true)
                    r = f.IntegerValue;
            }
            else
                r = Consultation_GetInt32((MedicalField)layoutField.MedicalFieldType, consultation, medicalEvent, defaultValue);

            return r;
        }

        /// <summary>
        /// Reads data from the consultation and medical event for the string fields
        /// First looks at potential layout field overrides that may exist from a layout
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="consultationFields"></param>
        /// <param name="medicalEventFields"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string GetStringValue(LayoutField layoutField, Consultation consultation, MedicalEvent medicalEvent, Dictionary<int, ConsultationField> consultationFields, Dictionary<int, MedicalEventField> medicalEventFields, string defaultValue)
        {
            string r = defaultValue;

            if (IsConsultationField((MedicalField)layoutField.MedicalFieldType))
            {
                ConsultationField f;
                // The dictionary must not be null when the field type matches; a stored null
                // StringValue is returned as is, replacing defaultValue.
                if (consultationFields.TryGetValue(layoutField.FieldId, out f) == true)
                    r = f.StringValue;
            }
            else if (IsMedicalEventField((MedicalField)layoutField.MedicalFieldType))
            {
                MedicalEventField f;
                if (medicalEventFields.TryGetValue(layoutField.FieldId, out f) == true)
                    r = f.StringValue;
            }
            else
                r = Consultation_GetString((MedicalField)layoutField.MedicalFieldType, consultation, medicalEvent, defaultValue);

            return r;
        }


        /// <summary>
        /// Reads data from the consultation and medical event for the boolean fields
        /// First looks at potential layout field overrides that may exist from a layout
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="consultationFields"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static bool GetBooleanValue(LayoutField layoutField, Consultation consultation, MedicalEvent medicalEvent, Dictionary<int, ConsultationField> consultationFields, bool defaultValue)
        {
            bool r = defaultValue;

            // Booleans are looked up only in the consultation override dictionary, so a
            // MedicalEvent_X field falls through to Consultation_GetBoolean. There it matches no
            // case, passes through the default branch, and returns defaultValue.
            if (IsConsultationField((MedicalField)layoutField.MedicalFieldType))
            {
                ConsultationField f;
                if (consultationFields.TryGetValue(layoutField.FieldId, out f) == true)
                    r = f.BooleanValue;
            }
            else
                r = Consultation_GetBoolean((MedicalField)layoutField.MedicalFieldType, consultation, medicalEvent, defaultValue);

            return r;
        }


        /// <summary>
        /// Set a boolean field value
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="value"></param>
        public static void Consultation_SetBoolean(LayoutField layoutField, Consultation consultation, MedicalEvent medicalEvent, bool value)
        {
            MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;

            switch (medicalField)
            {
                case MedicalField.HasConsented: consultation.ConsentObtained = value; break;
                case MedicalField.AutoNotificationEnabled: consultation.AutoNotificationEnabled= value; break;
                case MedicalField.MonitorInjuryStatus: medicalEvent.MonitorInjuryStatus = value; break;

                case MedicalField.NoValue: break;
                default:
                    // The same literal range as in Consultation_GetBoolean is used here. Unlike
                    // the getter, an unmatched field throws.
                    if ((int)medicalField >= 8000 && (int)medicalField <= 8009)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventCheck0;
                        medicalEvent.SetBooleanValue(idx, value);  // 8000
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));
            }
        }


        /// <summary>
        /// Set a double field value
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="value"></param>
        public static void Consultation_SetDouble(LayoutField layoutField, Consultation consultation, MedicalEvent medicalEvent, double value)
        {
            MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;

            switch (medicalField)
            {
                case MedicalField.NoValue: break;
                // The fractional part is dropped when the double is cast to int, e.g. 3.9 stores
                // 3.
                case MedicalField.InjuryStatus: consultation.InjuryStatus = (int)value; break;
                default:
                    if ((int)medicalField >= (int)MedicalField.MedicalEventText0 && (int)medicalField <= (int)MedicalField.MedicalEventText14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventText0;
                        // The invariant culture is used so the text round-trips through the
                        // invariant date or number parsing on read.
                        medicalEvent.SetTextValue(idx, value.ToString(System.Globalization.CultureInfo.InvariantCulture));    // 1000
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));
            }
        }

        /// <summary>
        /// Set fields for a body man injury
        /// </summary>
        /// <param name="medicalField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="injuryCode"></param>
        /// <param name="laterality"></param>
        public static void Consultation_SetBodyMan(MedicalField medicalField, Consultation consultation, MedicalEvent medicalEvent, int injuryCode, int laterality)
        {
            // Setters do no null substitution, so the target objects must be non-null for the
            // field written.
            switch (medicalField)
            {
                case MedicalField.Maninjury:
                    // The injury code is written to both the medical event and the consultation,
                    // because readers take it from either: Consultation_GetBodyMan uses the event
                    // and Consultation_GetInt32 uses the consultation.
                    medicalEvent.InjuryCodeId = injuryCode;
                    consultation.InjuryCodeId = injuryCode;
                    medicalEvent.InjuryLateralityId = laterality;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                        medicalField.ToString(), (int)medicalField));
            }
        }

        /// <summary>
        /// Set a 32-bit integer field value
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="value"></param>
        public static void Consultation_SetInt32(LayoutField layoutField, Consultation consultation, MedicalEvent medicalEvent, int value)
        {
            MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;

            switch (medicalField)
            {
                case MedicalField.InjuryStatus: consultation.InjuryStatus = (int)value; break;
                case MedicalField.Chronicity: consultation.Chronicity = (int)value; break;

                case MedicalField.Consultation_TimeOfDay_X: consultation.ConsultationTimeOfDayId = (int)value; break;
                case MedicalField.ConsentOptionDropDown: consultation.ConsentOptionDropDown = (int)value; break;
                case MedicalField.TrainingRestrictions: consultation.TrainingRestrictions = (int)value; break;
                case MedicalField.PlayingRestrictions: consultation.PlayingRestrictions = (int)value; break;

                case MedicalField.OnsetActivityId: medicalEvent.OnsetActivityId = (int)value; break;
                case MedicalField.InjuryMechanismId: medicalEvent.InjuryMechanismId = (int)value; break;
                case MedicalField.InjurySurfaceId: medicalEvent.InjurySurfaceId = (int)value; break;

                case MedicalField.InjuryLateralityId: medicalEvent.InjuryLateralityId = (int)value; break;
                case MedicalField.ImmediateOutcomeId: medicalEvent.ImmediateOutcomeId = (int)value; break;
                case MedicalField.SeasonId: medicalEvent.SeasonId = (int)value; break;
                case MedicalField.VenueId: medicalEvent.VenueId = (int)value; break;
                case MedicalField.MatchId: medicalEvent.MatchId = (int)value; break;
                case MedicalField.TeamBattingId: medicalEvent.TeamBattingId = (int)value; break;
                case MedicalField.Inning: medicalEvent.Inning = (int)value; break;
                case MedicalField.Ball: medicalEvent.Ball = (int)value; break;
                case MedicalField.Over: medicalEvent.Over = (int)value; break;
                case MedicalField.InjuryPresentationId: medicalEvent.InjuryPresentationId = (int)value; break;
                case MedicalField.PositionId: medicalEvent.PositionId = (int)value; break;
                case MedicalField.SecurityLevel: consultation.SecurityLevel = (int)value; break;
                // Both copies are written so the consultation and medical event stay consistent
                // for the body man readers.
                case MedicalField.InjuryCodeId: medicalEvent.InjuryCodeId = (int)value; consultation.InjuryCodeId = (int)value; break;
                case MedicalField.GroupId: consultation.GroupId = (int)value; break;
                case MedicalField.Consultant: consultation.Consultant = (int)value; break;

                case MedicalField.NoValue: break;

                default:
                    if ((int)medicalField >= (int)MedicalField.MedicalEventListCode0 && (int)medicalField <= (int)MedicalField.MedicalEventListCode9)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventListCode0;
                        medicalEvent.SetListCodeTypeId(idx, value);     // 2000
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventOnset0 && (int)medicalField <= (int)MedicalField.MedicalEventOnset11)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventOnset0;
                        medicalEvent.SetOnsetInt32ValueId(idx, value);  // 202
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventInjuryRestriction0 && (int)medicalField <= (int)MedicalField.MedicalEventInjuryRestriction4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventInjuryRestriction0;
                        medicalEvent.SetInjuryRestrictionId(idx, value);    // 187
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventSurveyStatus0 && (int)medicalField <= (int)MedicalField.MedicalEventSurveyStatus4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventSurveyStatus0;
                        medicalEvent.SetSurveyStatusId(idx, value);     // 192
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventExpectedMissedGames0 && (int)medicalField <= (int)MedicalField.MedicalEventExpectedMissedGames4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventExpectedMissedGames0;
                        medicalEvent.SetExpectedMissedGamesId(idx, value);  // 197
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));
            }
        }


        /// <summary>
        /// Set a string field value
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="value"></param>
        public static void Consultation_SetString(LayoutField layoutField, Consultation consultation, MedicalEvent medicalEvent, string value)
        {
            MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;

            switch (medicalField)
            {
                case MedicalField.PsychologistSpecialSummary: consultation.SummaryPsychologist = value; break;
                case MedicalField.ConsentNotes: consultation.ConsentNotes = value; break;
                case MedicalField.AthleteHistory: consultation.History = value; break;
                case MedicalField.ConsultationFriutherActionRequired: consultation.ActionFollowUpRequiredAthlete = value; break;
                case MedicalField.ConsultationFriutherActionRequiredText: consultation.ActionFollowUpRequiredPsychologist = value; break;
                case MedicalField.TrainingRestrictionsText: consultation.TrainingRestrictionsText = value; break;
                case MedicalField.PhysicalExamination: consultation.PhysicalExamination = value; break;
                case MedicalField.DiagnosticTestResults: consultation.DiagnosticTestResults = value; break;
                case MedicalField.Diagnosis: consultation.Diagnosis = value; break;
                case MedicalField.Treatment: consultation.Treatment = value; break;
                case MedicalField.ManagementPlan: consultation.ManagementPlan = value; break;
                // This field writes the same property as TrainingRestrictionsText, so the last
                // writer wins.
                case MedicalField.ConsultationRestrictionsComments: consultation.TrainingRestrictionsText = value; break;
                case MedicalField.PlayingRestrictionsComments: consultation.PlayingRestrictionsText = value; break;
                case MedicalField.InjuryMechanismText: medicalEvent.InjuryMechanismText = value; break;
                case MedicalField.WithessedBy: consultation.WitnessedBy = value; break;

                case MedicalField.ConsultationLength:
                          // The result of TryParse is ignored, so null, empty or non-numeric text
                          // stores 0 and overwrites any existing length.
                          int n;
                          int.TryParse(value, out n);
                          consultation.ConsultationLength = n;
                          break;

                case MedicalField.NoValue: break;
                  
                default:
                    if ((int)medicalField >= (int)MedicalField.MedicalEventText0 && (int)medicalField <= (int)MedicalField.MedicalEventText14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventText0;
                        medicalEvent.SetTextValue(idx, value);      // 1000
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));
            }
        }

        /// <summary>
        /// Set a DateTime field value
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="consultation"></param>
        /// <param name="medicalEvent"></param>
        /// <param name="value"></param>
        public static void Consultation_SetDateTime(LayoutField layoutField, Consultation consultation, MedicalEvent medicalEvent, DateTime value)
        {
            MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;

            switch (medicalField)
            {
                case MedicalField.InjuryDateTime: medicalEvent.InjuryDateTime = value; break;
                case MedicalField.Injury_Consultation_DateTime: consultation.DateConsulted = value; break;
                case MedicalField.ReturnSportTrainingDate: medicalEvent.DateReturnTraining = value; break;
                case MedicalField.ReturnSportMatchDate: medicalEvent.DateReturnPlay = value; break;
                case MedicalField.NoValue: break;

                default:
                    if ((int)medicalField >= (int)MedicalField.MedicalEventText0 && (int)medicalField <= (int)MedicalField.MedicalEventText14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventText0;
                        // The invariant format lets Consultation_GetDateTime parse the text back
                        // on its first attempt.
                        medicalEvent.SetTextValue(idx, value.ToString(System.Globalization.CultureInfo.InvariantCulture));      // 1000
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));
            }
        }

        /// <summary>
        /// Get a medical event index value from a medical field
        /// </summary>
        /// <param name="medicalField"></param>
        /// <returns></returns>
        public static MedicalEventFieldIndex GetMedicalEventFieldIndex(MedicalField medicalField)
        {
            MedicalEventFieldIndex medicalEventFieldIndex;

            switch (medicalField)
            {
                // Only fields stored on the medical event get an index here; consultation-only
                // fields fall to -1.
                case MedicalField.MonitorInjuryStatus: medicalEventFieldIndex = MedicalEventFieldIndex.MonitorReAssessInjuryStatus; break;
                // The body man field maps to the event's InjuryCodeId, so it shares an index with
                // the InjuryCodeId field.
                case MedicalField.Maninjury: medicalEventFieldIndex = MedicalEventFieldIndex.InjuryCodeId; break;
                case MedicalField.OnsetActivityId: medicalEventFieldIndex = MedicalEventFieldIndex.OnsetActivityId; break;
                case MedicalField.InjuryMechanismId: medicalEventFieldIndex = MedicalEventFieldIndex.InjuryMechanismId; break;
                case MedicalField.InjurySurfaceId: medicalEventFieldIndex = MedicalEventFieldIndex.InjurySurfaceId; break;

                case MedicalField.InjuryLateralityId: medicalEventFieldIndex = MedicalEventFieldIndex.InjuryLateralityId; break;
                case MedicalField.ImmediateOutcomeId: medicalEventFieldIndex = MedicalEventFieldIndex.ImmediateOutcomeId; break;
                case MedicalField.SeasonId: medicalEventFieldIndex = MedicalEventFieldIndex.SeasonId; break;
                case MedicalField.VenueId: medicalEventFieldIndex = MedicalEventFieldIndex.VenueId; break;
                case MedicalField.MatchId: medicalEventFieldIndex = MedicalEventFieldIndex.MatchId; break;

                case MedicalField.TeamBattingId: medicalEventFieldIndex = MedicalEventFieldIndex.TeamBattingId; break;
                case MedicalField.Inning: medicalEventFieldIndex = MedicalEventFieldIndex.Inning; break;
                case MedicalField.Ball: medicalEventFieldIndex = MedicalEventFieldIndex.Ball; break;
                case MedicalField.Over: medicalEventFieldIndex = MedicalEventFieldIndex.Over; break;

                case MedicalField.InjuryPresentationId: medicalEventFieldIndex = MedicalEventFieldIndex.InjuryPresentationId; break;
                case MedicalField.PositionId: medicalEventFieldIndex = MedicalEventFieldIndex.PositionId; break;
                case MedicalField.InjuryCodeId: medicalEventFieldIndex = MedicalEventFieldIndex.InjuryCodeId; break;
                case MedicalField.InjuryMechanismText: medicalEventFieldIndex = MedicalEventFieldIndex.InjuryMechanismText; break;
                case MedicalField.InjuryDateTime: medicalEventFieldIndex = MedicalEventFieldIndex.InjuryDateTime; break;
                case MedicalField.ReturnSportTrainingDate: medicalEventFieldIndex = MedicalEventFieldIndex.DateReturnTraining; break;
                case MedicalField.ReturnSportMatchDate: medicalEventFieldIndex = MedicalEventFieldIndex.DateReturnPlay; break;

                default:
                    if ((int)medicalField >= (int)MedicalField.MedicalEventText0 && (int)medicalField <= (int)MedicalField.MedicalEventText14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventText0;
                        // Text slot n maps to the index n members after MonitorAssessInjuryStatus,
                        // so the MedicalEventFieldIndex members from there on must stay contiguous
                        // and in slot order. For example, MedicalEventText2 gives
                        // MonitorAssessInjuryStatus + 2.
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.MonitorAssessInjuryStatus + idx);
                        break; // 64
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventCheck0 && (int)medicalField <= (int)MedicalField.MedicalEventCheck9)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventCheck0;
                        // Checkbox slot n maps to MonitorInjuryReviewTraining + n, which has the
                        // same contiguity requirement as the text block.
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.MonitorInjuryReviewTraining + idx);
                        break; // 91
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventListCode0 && (int)medicalField <= (int)MedicalField.MedicalEventListCode9)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventListCode0;
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.OtherInjuriesListCode + idx);
                        break; // 79
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventOnset0 && (int)medicalField <= (int)MedicalField.MedicalEventOnset11)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventOnset0;
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.OnsetMember + idx);
                        // Onset slot n maps to OnsetMember + n. For example, MedicalEventOnset11
                        // gives OnsetMember + 11, so twelve contiguous members are needed.
                        break;  // 37
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventInjuryRestriction0 && (int)medicalField <= (int)MedicalField.MedicalEventInjuryRestriction4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventInjuryRestriction0;
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.MonitorInjuryRestrictions + idx);
                        // There are five contiguous restriction members starting at
                        // MonitorInjuryRestrictions.
                        break; // 11
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventSurveyStatus0 && (int)medicalField <= (int)MedicalField.MedicalEventSurveyStatus4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventSurveyStatus0;
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.MonitorInjurySurvayStatus + idx);
                        // There are five contiguous survey-status members starting at
                        // MonitorInjurySurvayStatus.
                        break;  // 22
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventExpectedMissedGames0 && (int)medicalField <= (int)MedicalField.MedicalEventExpectedMissedGames4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventExpectedMissedGames0;
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.MonitorInjuryExpectedMissedGames + idx);
                        // There are five contiguous missed-games members starting at
                        // MonitorInjuryExpectedMissedGames.
                        break; // 27
                    }
                    else
                    {
                        // Unmatched fields return -1 cast to the enum instead of throwing, so
                        // callers must check for -1 before using the result as a real index.
                        medicalEventFieldIndex = (MedicalEventFieldIndex)(-1);
                        break;
                    }
            }

            return medicalEventFieldIndex;
        }


        /// <summary>
        /// Get a consultation field index from a medical field
        /// </summary>
        /// <param name="medicalField"></param>
        /// <returns></returns>
        public static ConsultationFieldIndex GetConsultationFieldIndex(MedicalField medicalField)
        {
            ConsultationFieldIndex consultationFieldIndex;

            switch (medicalField)
            {
                case MedicalField.HasConsented: consultationFieldIndex = ConsultationFieldIndex.HasConsented; break;
                case MedicalField.AutoNotificationEnabled: consultationFieldIndex = ConsultationFieldIndex.AutoNotificationEnabled; break;
                case MedicalField.InjuryStatus: consultationFieldIndex = ConsultationFieldIndex.InjuryStatus; break;
                case MedicalField.Chronicity: consultationFieldIndex = ConsultationFieldIndex.Chronicity; break;
                case MedicalField.Consultation_TimeOfDay_X: consultationFieldIndex = ConsultationFieldIndex.ConsultationTimeOfDayId; break;
                case MedicalField.ConsentOptionDropDown: consultationFieldIndex = ConsultationFieldIndex.ConsentOptionDropDown; break;
                case MedicalField.TrainingRestrictions: consultationFieldIndex = ConsultationFieldIndex.TrainingRestrictions; break;
                case MedicalField.PlayingRestrictions: consultationFieldIndex = ConsultationFieldIndex.PlayingRestrictions; break;
                case MedicalField.SecurityLevel: consultationFieldIndex = ConsultationFieldIndex.SecurityLevel; break;
                case MedicalField.InjuryCodeId: consultationFieldIndex = ConsultationFieldIndex.InjuryCodeId; break;
                case MedicalField.GroupId: consultationFieldIndex = ConsultationFieldIndex.GroupId; break;
                case MedicalField.Consultant: consultationFieldIndex = ConsultationFieldIndex.Consultant; break;
                case MedicalField.PsychologistSpecialSummary: consultationFieldIndex = ConsultationFieldIndex.SummaryPsychologist; break;
                case MedicalField.ConsentNotes: consultationFieldIndex = ConsultationFieldIndex.ConsentNotes; break;
                case MedicalField.AthleteHistory: consultationFieldIndex = ConsultationFieldIndex.History; break;
                case MedicalField.ConsultationFriutherActionRequired: consultationFieldIndex = ConsultationFieldIndex.ActionFollowUpRequiredAthlete; break;
                case MedicalField.ConsultationFriutherActionRequiredText: consultationFieldIndex = ConsultationFieldIndex.ActionFollowUpRequiredPsychologist; break;
                case MedicalField.TrainingRestrictionsText: consultationFieldIndex = ConsultationFieldIndex.TrainingRestrictionsText; break;
                case MedicalField.PhysicalExamination: consultationFieldIndex = ConsultationFieldIndex.PhysicalExamination; break;
                case MedicalField.DiagnosticTestResults: consultationFieldIndex = ConsultationFieldIndex.DiagnosticTestResults; break;
                case MedicalField.Diagnosis: consultationFieldIndex = ConsultationFieldIndex.Diagnosis; break;
                case MedicalField.Treatment: consultationFieldIndex = ConsultationFieldIndex.Treatment; break;
                case MedicalField.ManagementPlan: consultationFieldIndex = ConsultationFieldIndex.ManagementPlan; break;
                case MedicalField.ConsultationRestrictionsComments: consultationFieldIndex = ConsultationFieldIndex.TrainingRestrictionsText; break;
                case MedicalField.PlayingRestrictionsComments: consultationFieldIndex = ConsultationFieldIndex.PlayingRestrictionsText; break;
                case MedicalField.WithessedBy: consultationFieldIndex = ConsultationFieldIndex.WitnessedBy; break;
               case MedicalField.ConsultationLength: consultationFieldIndex = ConsultationFieldIndex.ConsultationLength; break;
               case MedicalField.Injury_Consultation_DateTime: consultationFieldIndex = ConsultationFieldIndex.DateConsulted; break;
               // The body man field shares the consultation's InjuryCodeId column with the
               // InjuryCodeId field.
               case MedicalField.Maninjury: consultationFieldIndex = ConsultationFieldIndex.InjuryCodeId; break;

                default:
                    // Any field with no consultation column returns -1 cast to the enum, with no
                    // exception, including NoValue and all medical event fields.
                    consultationFieldIndex = (ConsultationFieldIndex)(-1);
                    break;
            }

            return consultationFieldIndex;
        }

        /// <summary>
        /// Returns the table name and field name that store the int32 value of a medical field
        /// </summary>
        /// <param name="fieldId"></param>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        public static void Medical_GetInt32FieldName(int fieldId, out string tableName, out string fieldName)
        {
            // Both outputs start empty, so for NoValue the caller gets an empty table and column
            // name rather than an exception; every other unmatched id throws.
            tableName = "";
            fieldName = "";

            switch ((MedicalField)fieldId)
            {
                case MedicalField.ConsentOptionDropDown: fieldName = ConsultationFieldIndex.ConsentOptionDropDown.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.TrainingRestrictions: fieldName = ConsultationFieldIndex.TrainingRestrictions.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.PlayingRestrictions: fieldName = ConsultationFieldIndex.PlayingRestrictions.ToString(); tableName = "tblConsultation"; break;

                case MedicalField.OnsetActivityId: fieldName = MedicalEventFieldIndex.OnsetActivityId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryStatus: fieldName = ConsultationFieldIndex.InjuryStatus.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.Chronicity: fieldName = ConsultationFieldIndex.Chronicity.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.Consultation_TimeOfDay_X: fieldName = ConsultationFieldIndex.ConsultationTimeOfDayId.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.InjuryMechanismId: fieldName = MedicalEventFieldIndex.InjuryMechanismId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjurySurfaceId: fieldName = MedicalEventFieldIndex.InjurySurfaceId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryLateralityId: fieldName = MedicalEventFieldIndex.InjuryLateralityId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.ImmediateOutcomeId: fieldName = MedicalEventFieldIndex.ImmediateOutcomeId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.SeasonId: fieldName = MedicalEventFieldIndex.SeasonId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.VenueId: fieldName = MedicalEventFieldIndex.VenueId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.MatchId: fieldName = MedicalEventFieldIndex.MatchId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.TeamBattingId: fieldName = MedicalEventFieldIndex.TeamBattingId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.Inning: fieldName = MedicalEventFieldIndex.Inning.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.Ball: fieldName = MedicalEventFieldIndex.Ball.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.Over: fieldName = MedicalEventFieldIndex.Over.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryPresentationId: fieldName = MedicalEventFieldIndex.InjuryPresentationId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.PositionId: fieldName = MedicalEventFieldIndex.PositionId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.SecurityLevel: fieldName = ConsultationFieldIndex.SecurityLevel.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.InjuryCodeId: fieldName = MedicalEventFieldIndex.InjuryCodeId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.GroupId: fieldName = ConsultationFieldIndex.GroupId.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.Consultant: fieldName = ConsultationFieldIndex.Consultant.ToString(); tableName = "tblConsultation"; break;
                // The body man lookup resolves to the consultation's InjuryCodeId column, while
                // the InjuryCodeId field resolves to the medical event's column; the setters write
                // both, so either column holds the same code after a write.
                case MedicalField.Maninjury: fieldName = ConsultationFieldIndex.InjuryCodeId.ToString(); tableName = "tblConsultation"; break;

                case MedicalField.NoValue: break;

                default:
                    if ((int)fieldId >= (int)MedicalField.MedicalEventListCode0 && (int)fieldId <= (int)MedicalField.MedicalEventListCode9)
                    {
                        int idx = (int)fieldId - (int)MedicalField.MedicalEventListCode0;
                        // Column names come from the enum member's ToString(), so renaming a
                        // MedicalEventFieldIndex or ConsultationFieldIndex member changes the
                        // column name this method returns. The block offset is added to the first
                        // member of the block, e.g. MedicalEventListCode3 gives
                        // OtherInjuriesListCode + 3.
                        fieldName = ((MedicalEventFieldIndex)((int)MedicalEventFieldIndex.OtherInjuriesListCode + idx)).ToString();    // 2000
                        tableName = ("tblMedicalEvent");
                        break;
                    }
                    else if ((int)fieldId >= (int)MedicalField.MedicalEventOnset0 && (int)fieldId <= (int)MedicalField.MedicalEventOnset11)
                    {
                        int idx = (int)fieldId - (int)MedicalField.MedicalEventOnset0;
                        fieldName = ((MedicalEventFieldIndex)((int)MedicalEventFieldIndex.OnsetMember + idx)).ToString();    // 202
                        tableName = ("tblMedicalEvent");
                        break;
                    }
                    else if ((int)fieldId >= (int)MedicalField.MedicalEventInjuryRestriction0 && (int)fieldId <= (int)MedicalField.MedicalEventInjuryRestriction4)
                    {
                        int idx = (int)fieldId - (int)MedicalField.MedicalEventInjuryRestriction0;
                        fieldName = ((MedicalEventFieldIndex)((int)MedicalEventFieldIndex.MonitorInjuryRestrictions + idx)).ToString();    // 187
                        tableName = ("tblMedicalEvent");
                        break;
                    }
                    else if ((int)fieldId >= (int)MedicalField.MedicalEventSurveyStatus0 && (int)fieldId <= (int)MedicalField.MedicalEventSurveyStatus4)
                    {
                        int idx = (int)fieldId - (int)MedicalField.MedicalEventSurveyStatus0;
                        fieldName = ((MedicalEventFieldIndex)((int)MedicalEventFieldIndex.MonitorInjurySurvayStatus + idx)).ToString();    // 192
                        tableName = ("tblMedicalEvent");
                        break;
                    }
                    else if ((int)fieldId >= (int)MedicalField.MedicalEventExpectedMissedGames0 && (int)fieldId <= (int)MedicalField.MedicalEventExpectedMissedGames4)
                    {
                        int idx = (int)fieldId - (int)MedicalField.MedicalEventExpectedMissedGames0;
                        fieldName = ((MedicalEventFieldIndex)((int)MedicalEventFieldIndex.MonitorInjuryExpectedMissedGames + idx)).ToString();  // 197
                        tableName = ("tblMedicalEvent");
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("fieldId", "Unhandled field " + fieldId.ToString());
            }
        }
    }
}
