/*
 * Translates between a form field identifier (MedicalField) and where its value is kept: a
 * property of a Consultation, a property of a MedicalEvent, or a numbered slot inside the
 * MedicalEvent reached by index. Typed getters for boolean, double, Int32, string, DateTime and
 * the injury code/laterality pair read the value for a field, and matching setters write it back.
 * Most do this through a switch whose default branch turns a contiguous enum range into a
 * zero-based slot. GetInt32Value, GetStringValue and GetBooleanValue sit above the getters: when a
 * LayoutField's type is one of two override markers, the value comes from the caller's
 * dictionaries by FieldId instead. Three further methods map a field to a column index enum, or
 * for integer fields to a table and column name. All of this range arithmetic assumes each
 * MedicalField range and its target range are contiguous and in the same order.
 */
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
            // Starts from defaultValue, so NoValue and any field not matched below return the
            // caller's fallback. Unlike the other typed getters, an unhandled field never throws
            // here; it is ignored.
            var b = defaultValue;

            // Three named checkboxes read fixed properties: MonitorInjuryStatusCheckbox comes from
            // the medical event, the other two from the consultation.
            switch (medicalField)
            {
                case MedicalField.ConsentCheckbox: b = consultation.ConsentObtained; break;
                case MedicalField.ConsultationAutoNotificationEnabled: b = consultation.AutoNotificationEnabled; break;
                case MedicalField.MonitorInjuryStatusCheckbox: b = medicalEvent.MonitorInjuryStatus; break;
                // NoValue is listed on its own so it breaks at once and keeps defaultValue, even
                // though the default branch would give the same result.
                case MedicalField.NoValue: break;
                default:
                    // Fields in this numeric range address the medical event's numbered boolean
                    // slots. A field outside it, such as an unlisted checkbox, falls through with
                    // defaultValue.
                    if ((int)medicalField >= 8000 && (int)medicalField <= 8009)
                    {
                        // The slot number is the distance from MedicalEventBoolean0, so
                        // MedicalEventBoolean0 gives 0 and the member one above it gives 1.
                        // Consultation_SetBoolean uses the same formula, so a value written there
                        // is read back here.
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventBoolean0;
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
            // A missing object is replaced by a freshly constructed one that is local to this
            // call. Reads then return whatever a new Consultation or MedicalEvent holds instead of
            // failing on null, and the caller's references stay null.
            if (consultation == null)
                consultation = new Consultation();
            if (medicalEvent == null)
                medicalEvent = new MedicalEvent();

            // defaultValue survives only for NoValue and for text slots whose content does not
            // parse as a number.
            var r = defaultValue;
            // Doubles come from just two places: the integer injury status and the numbered text
            // slots.
            switch (medicalField)
            {
                // NoValue returns the fallback without touching either object.
                case MedicalField.NoValue: break;
                // Injury status is an integer property, widened to double here.
                // Consultation_SetDouble truncates on the way back, so storing 2.9 saves 2, and it
                // reads back as 2.0.
                case MedicalField.ConsultationInjuryStatus: r = consultation.InjuryStatus; break;
                default:
                    // Only the text-box range can hold doubles; the number lives as text in one of
                    // the medical event's text slots, the same slots Consultation_GetString
                    // returns raw. Any other field is treated as a mapping error and throws rather
                    // than returning the default.
                    if ((int)medicalField >= (int)MedicalField.MedicalEventTextBox00 && (int)medicalField <= (int)MedicalField.MedicalEventTextBox14)
                    {
                        // MedicalEventTextBox00 maps to slot 0, and each higher member of the
                        // range maps to its distance from it. The string, DateTime and double
                        // accessors share these slots.
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventTextBox00;
                        // Invariant parsing is tried first because Consultation_SetDouble stores
                        // numbers with the invariant culture. The current culture is a fallback for
                        // text typed by hand; if neither parse succeeds, defaultValue is kept.
                        double d;
                        string t = medicalEvent.GetTextValue(idx);
                        // Example: "1,5" fails the invariant parse because NumberStyles.Float
                        // allows no group separators. The second parse then gives 1.5 under a
                        // culture whose decimal mark is a comma, but 15 under an English culture,
                        // where AllowThousands accepts the comma. Empty text fails both parses and
                        // keeps defaultValue.
                        if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ||
                            double.TryParse(t, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out d))
                            r = d;      // 1000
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
            // Same local null replacement as in Consultation_GetDouble.
            if (consultation == null)
                consultation = new Consultation();
            if (medicalEvent == null)
                medicalEvent = new MedicalEvent();

            // Only the combined injury code and laterality field is accepted, and both outputs
            // come from the medical event.
            switch (medicalField)
            {
                // Consultation_GetInt32 and Consultation_GetString read this field's code from the
                // consultation instead. Consultation_SetBodyMan writes the code to both objects,
                // so the two sources agree after it runs.
                case MedicalField.InjuryCodeLateralityCombination:
                    injuryCodeId = medicalEvent.InjuryCodeId;
                    lateralityId = medicalEvent.InjuryLateralityId;
                    break;

                // Any other field throws, so the out values are never returned unassigned.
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
            // Same local null replacement as in Consultation_GetDouble.
            if (consultation == null)
                consultation = new Consultation();
            if (medicalEvent == null)
                medicalEvent = new MedicalEvent();

            // defaultValue is returned unchanged only for NoValue. Every other field not named
            // below either falls into one of the numbered ranges or throws.
            int r = defaultValue;
            switch (medicalField)
            {
                // Consent, restriction, injury status, chronicity, time of day, security level,
                // group and consultant come from the consultation; the rest come from the medical
                // event. Medical_GetInt32FieldName lists the same fields. Consultation_SetInt32
                // lists all but the combined injury field, which Consultation_SetBodyMan writes,
                // so a field added here needs matching cases there to be writable and locatable.
                case MedicalField.ConsentDropDown: r = consultation.ConsentOptionDropDown; break;
                case MedicalField.TrainingRestrictionDropDown: r = consultation.TrainingRestrictions; break;
                case MedicalField.PlayingRestrictionDropDown: r = consultation.PlayingRestrictions; break;

                // From here the named cases mix sources, so check each case's object rather than
                // assuming one per group.
                case MedicalField.OnsetActivityDropDown: r = medicalEvent.OnsetActivityId; break;
                case MedicalField.ConsultationInjuryStatus: r = consultation.InjuryStatus; break;
                case MedicalField.AcuteChronicRadioButtonList: r = consultation.Chronicity; break;
                case MedicalField.PartOfDayRadioButtonList: r = consultation.ConsultationTimeOfDayId; break;
                case MedicalField.InjuryMechanismDropDown: r = medicalEvent.InjuryMechanismId; break;
                case MedicalField.InjurySurfaceDropDown: r = medicalEvent.InjurySurfaceId; break;

                case MedicalField.InjuryLaterality: r = medicalEvent.InjuryLateralityId; break;
                case MedicalField.InjuryImmediateOutcome: r = medicalEvent.ImmediateOutcomeId; break;
                case MedicalField.InjurySeason: r = medicalEvent.SeasonId; break;
                case MedicalField.InjuryVenue: r = medicalEvent.VenueId; break;
                case MedicalField.InjuryMatch: r = medicalEvent.MatchId; break;
                case MedicalField.InjuryTeamBatting: r = medicalEvent.TeamBattingId; break;
                case MedicalField.InjuryInning: r = medicalEvent.Inning; break;
                case MedicalField.InjuryBall: r = medicalEvent.Ball; break;
                case MedicalField.InjuryOver: r = medicalEvent.Over; break;
                case MedicalField.InjuryPresentation: r = medicalEvent.InjuryPresentationId; break;
                case MedicalField.InjuryPosition: r = medicalEvent.PositionId; break;
                case MedicalField.SecurityLevel: r = consultation.SecurityLevel; break;
                case MedicalField.InjuryCode: r = medicalEvent.InjuryCodeId; break;
                case MedicalField.ConsultationGroup: r = consultation.GroupId; break;
                case MedicalField.ConsultationConsultant: r = consultation.Consultant; break;

                // The combined field yields only the injury code, taken from the consultation. Its
                // laterality half is available through Consultation_GetBodyMan or
                // Consultation_GetString.
                case MedicalField.InjuryCodeLateralityCombination: r = consultation.InjuryCodeId;  break;

                case MedicalField.NoValue: break;

                default:
                    // Five numbered ranges follow, each resolved the same way: subtract the first
                    // member of the range to get a zero-based slot, then pass it to the medical
                    // event's matching getter. Consultation_SetInt32, GetMedicalEventFieldIndex
                    // and Medical_GetInt32FieldName test the same ranges in the same order. A
                    // field falling in two ranges would take the first match, and every member
                    // between a range's bounds is treated as part of it.
                    if ((int)medicalField >= (int)MedicalField.MedicalEventList00 && (int)medicalField <= (int)MedicalField.MedicalEventList09)
                    {
                        // Example: MedicalEventList00 gives slot 0, and a member three above it
                        // gives slot 3 for GetListCodeTypeId.
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventList00;
                        r = medicalEvent.GetListCodeTypeId(idx);       // 2000
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.OnsetInt32Value00 && (int)medicalField <= (int)MedicalField.OnsetInt32Value11)
                    {
                        // The onset range ends at OnsetInt32Value11, which sets the highest onset
                        // slot this method can request.
                        int idx = (int)medicalField - (int)MedicalField.OnsetInt32Value00;
                        r = medicalEvent.GetOnsetInt32ValueId(idx);    // 202
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.InjuryRestriction0 && (int)medicalField <= (int)MedicalField.InjuryRestriction4)
                    {
                        // The restriction, survey status and expected missed games ranges each run
                        // from their 0 member to their 4 member.
                        int idx = (int)medicalField - (int)MedicalField.InjuryRestriction0;
                        r = medicalEvent.GetInjuryRestrictionId(idx);  // 187
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.SurveyStatus0 && (int)medicalField <= (int)MedicalField.SurveyStatus4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.SurveyStatus0;
                        r = medicalEvent.GetSurveyStatusId(idx);       // 192
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.ExpectedMissedGames0 && (int)medicalField <= (int)MedicalField.ExpectedMissedGames4)
                    {
                        // This is the last range. A field beyond all of them throws
                        // ArgumentOutOfRangeException carrying both the enum name and its number,
                        // so a new MedicalField with no mapping fails at its first read instead of
                        // quietly showing the default.
                        int idx = (int)medicalField - (int)MedicalField.ExpectedMissedGames0;
                        r = medicalEvent.GetExpectedMissedGamesId(idx); // 197
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));
            }

            // Reaching here means the field was named, in a range, or NoValue.
            return r;
        }

        /// <summary>
        /// Returns true if this mapping corresponds to a consultation field. Returns false if not.
        /// </summary>
        /// <param name="medicalField"></param>
        /// <returns></returns>
        public static bool IsConsultationField(MedicalField medicalField)
        {
            // A layout field with this marker type has no fixed property. Its value is kept in the
            // caller's ConsultationField dictionary under the layout field's FieldId, and the
            // layout-level getters check for it before any switch.
            return (medicalField == MedicalField.ConsultationField);
        }

        /// <summary>
        /// Returns true if this mapping corresponds to a medical event field. Returns false if not.
        /// </summary>
        /// <param name="medicalField"></param>
        /// <returns></returns>
        public static bool IsMedicalEventField(MedicalField medicalField)
        {
            // The medical event counterpart of the marker above: the value is kept in the caller's
            // MedicalEventField dictionary under FieldId.
            return (medicalField == MedicalField.MedicalField);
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
            // defaultValue is returned only for NoValue; an unmatched field outside the text-box
            // range throws.
            string r = defaultValue;

            // Named cases return the stored string as it is, so a null property gives null, not
            // defaultValue.
            switch (medicalField)
            {
                case MedicalField.ConsentNotesTextbox: r = consultation.ConsentNotes; break;
                case MedicalField.PsychologistSummaryTextbox: r = consultation.SummaryPsychologist; break;
                case MedicalField.HistoryTextbox: r = consultation.History; break;
                case MedicalField.FollowUpRequiredAthleteTextbox: r = consultation.ActionFollowUpRequiredAthlete; break;
                case MedicalField.FollowUpRequiredPsychologistTextbox: r = consultation.ActionFollowUpRequiredPsychologist; break;
                case MedicalField.TrainingRestrictionsTextbox: r = consultation.TrainingRestrictionsText; break;
                case MedicalField.PhysicalExaminationTextbox: r = consultation.PhysicalExamination; break;
                case MedicalField.DiagnosticTestResultsTextbox: r = consultation.DiagnosticTestResults; break;
                case MedicalField.DiagnosisTextbox: r = consultation.Diagnosis; break;
                case MedicalField.TreatmentTextbox: r = consultation.Treatment; break;
                case MedicalField.ManagementPlanTextbox: r = consultation.ManagementPlan; break;
                case MedicalField.TrainingPerformanceImplicationsTextbox: r = consultation.TrainingRestrictionsText; break;
                case MedicalField.PlayingRestrictionsTextbox: r = consultation.PlayingRestrictionsText; break;
                case MedicalField.InjuryMechanismTextbox: r = medicalEvent.InjuryMechanismText; break;
                case MedicalField.WitnessedByTextbox : r = consultation.WitnessedBy; break;
                // The integer length is returned as text. Consultation_SetString parses it back
                // with int.TryParse.
                case MedicalField.ConsultationLengthTextBox: r = consultation.ConsultationLength.ToString(); break;
                // The pair is encoded as code, a tilde, then laterality: code 12 with laterality 2
                // gives "12~2". The code half comes from the consultation and the laterality half
                // from the medical event. Consultation_SetString has no case for this field; the
                // pair is written through Consultation_SetBodyMan.
                case MedicalField.InjuryCodeLateralityCombination: r = consultation.InjuryCodeId.ToString()  + "~"  + medicalEvent.InjuryLateralityId.ToString(); break;
                // NoValue leaves defaultValue in place.
                case MedicalField.NoValue: break;

                default:
                    // Text slots are returned exactly as stored, including numbers and dates that
                    // Consultation_SetDouble or Consultation_SetDateTime wrote in invariant
                    // format.
                    if ((int)medicalField >= (int)MedicalField.MedicalEventTextBox00 && (int)medicalField <= (int)MedicalField.MedicalEventTextBox14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventTextBox00;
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
            // Same local null replacement as in Consultation_GetDouble.
            if (consultation == null)
                consultation = new Consultation();
            if (medicalEvent == null)
                medicalEvent = new MedicalEvent();

            // defaultValue is kept for NoValue, for an empty text slot and for text that no parse
            // accepts.
            var r = defaultValue;

            switch (medicalField)
            {
                // The four named dates are real DateTime properties and need no parsing; only
                // ConsultationDate comes from the consultation.
                case MedicalField.ConsultationDate: r = consultation.DateConsulted; break;
                case MedicalField.InjuryDate: r = medicalEvent.InjuryDateTime; break;
                case MedicalField.InjuryDateReturnTraining: r = medicalEvent.DateReturnTraining; break;
                case MedicalField.InjuryDateReturnPlay: r = medicalEvent.DateReturnPlay; break;

                case MedicalField.NoValue: break;
                default:
                    // s is assigned only in the text-box branch. The else branch throws, which is
                    // what lets the compiler accept s as assigned at the length check.
                    string s;
                    if ((int)medicalField >= (int)MedicalField.MedicalEventTextBox00 && (int)medicalField <= (int)MedicalField.MedicalEventTextBox14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventTextBox00;
                        s = medicalEvent.GetTextValue(idx);            // 1000
                    }
                    else
                        throw new ArgumentOutOfRangeException("medicalField", string.Format("Unhandled medicalField = {0} ({1})",
                            medicalField.ToString(), (int)medicalField));

                    // Empty text is treated as no date and keeps defaultValue without trying any
                    // of the three parses.
                    if (s.Length > 0)
                    {
                        // Round trip: Consultation_SetDateTime stores
                        // value.ToString(InvariantCulture), the invariant "G" pattern of month,
                        // day, four-digit year and 24-hour time with seconds, which the exact
                        // parse matches. Fractional seconds and DateTimeKind are not in that text,
                        // so the value read back has whole seconds and Kind Unspecified.
                        DateTime dt;
                        // The invariant general form is tried first because Consultation_SetDateTime
                        // stores dates in it. Other text, such as text typed by hand, is read with the
                        // current culture, then the invariant one; if no parse succeeds, defaultValue
                        // is kept.
                        if (DateTime.TryParseExact(s, "G", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ||
                            DateTime.TryParse(s, System.Globalization.CultureInfo.CurrentCulture, DateTimeStyles.None, out dt) ||
                            DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                        {
                            // Only a successful parse replaces the result; on failure TryParse's
                            // out value is discarded.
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
            // Resolution order: the layout field's type is tested against the two override markers
            // first, and only an ordinary field type is passed to Consultation_GetInt32, which can
            // throw for an unmapped type.
            int r = defaultValue;

            // The stored MedicalFieldType is an integer, cast to MedicalField for each test.
            if (IsConsultationField((MedicalField)layoutField.MedicalFieldType))
            {
                ConsultationField f;
                // When the type is the consultation marker but the dictionary has no entry for
                // FieldId, defaultValue is returned; there is no fallback to the property switch.
                if (consultationFields.TryGetValue(layoutField.FieldId, out f) == true)
                    r = f.IntegerValue;
            }
            else if (IsMedicalEventField((MedicalField)layoutField.MedicalFieldType))
            {
                MedicalEventField f;
                // Same rule for medical event overrides: a missing key keeps defaultValue.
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
            // Mirrors GetInt32Value but reads StringValue. An override entry whose StringValue is
            // null is returned as null, not replaced by defaultValue.
            string r = defaultValue;

            // Override markers are tested before the switch-based getter, so a marker type never
            // reaches Consultation_GetString.
            if (IsConsultationField((MedicalField)layoutField.MedicalFieldType))
            {
                ConsultationField f;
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
            // Only the consultation override dictionary is used. A layout field marked as a
            // medical event override is passed to Consultation_GetBoolean like any other type.
            bool r = defaultValue;

            // Marker test comes first, as in the other layout-level getters.
            if (IsConsultationField((MedicalField)layoutField.MedicalFieldType))
            {
                ConsultationField f;
                // A found entry's BooleanValue replaces defaultValue; a missing FieldId keeps it.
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
            // Setters take the LayoutField and read its MedicalFieldType, whereas the getters take
            // a MedicalField directly. No setter substitutes objects for null arguments, so the
            // object the chosen branch writes to must exist.
            MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;

            switch (medicalField)
            {
                // Each named checkbox writes to the same property its getter reads, so values
                // round-trip.
                case MedicalField.ConsentCheckbox: consultation.ConsentObtained = value; break;
                case MedicalField.ConsultationAutoNotificationEnabled: consultation.AutoNotificationEnabled= value; break;
                case MedicalField.MonitorInjuryStatusCheckbox: medicalEvent.MonitorInjuryStatus = value; break;

                // NoValue is accepted and ignored, so a layout field with no mapping can be saved
                // without effect.
                case MedicalField.NoValue: break;
                default:
                    // Same numeric range as in Consultation_GetBoolean, but here a field outside
                    // it throws instead of being ignored.
                    if ((int)medicalField >= 8000 && (int)medicalField <= 8009)
                    {
                        // The slot arithmetic matches the getter, so a checkbox saved here is read
                        // back from the same slot.
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventBoolean0;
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
            // Field type comes from the layout field, as in the other setters.
            MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;

            switch (medicalField)
            {
                case MedicalField.NoValue: break;
                // The cast truncates toward zero: 3.7 stores 3 and -0.5 stores 0.
                case MedicalField.ConsultationInjuryStatus: consultation.InjuryStatus = (int)value; break;
                default:
                    // Other doubles can be stored only in the text-box range; anything else
                    // throws.
                    if ((int)medicalField >= (int)MedicalField.MedicalEventTextBox00 && (int)medicalField <= (int)MedicalField.MedicalEventTextBox14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventTextBox00;
                        // Written with the invariant culture so the decimal separator is '.',
                        // which the first parse in Consultation_GetDouble accepts whatever the
                        // user's culture; 1234.5 is stored as "1234.5".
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
            // No null replacement and no ranges here.
            switch (medicalField)
            {
                // The combined field is the only one this setter accepts.
                case MedicalField.InjuryCodeLateralityCombination:
                    // The injury code goes to both the medical event and the consultation. That
                    // keeps Consultation_GetBodyMan, which reads the medical event, consistent
                    // with Consultation_GetInt32 and Consultation_GetString, which read the
                    // consultation's copy for this field.
                    medicalEvent.InjuryCodeId = injuryCode;
                    consultation.InjuryCodeId = injuryCode;
                    medicalEvent.InjuryLateralityId = laterality;
                    break;
                // Every other field throws, including plain InjuryCode, which is written through
                // Consultation_SetInt32.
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
            // The named cases mirror Consultation_GetInt32 except the combined injury field, which
            // has no case here and is written through Consultation_SetBodyMan.
            MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;

            switch (medicalField)
            {
                // Each case writes to the same object and property the Int32 getter reads for that
                // field.
                case MedicalField.ConsultationInjuryStatus: consultation.InjuryStatus = value; break;
                case MedicalField.AcuteChronicRadioButtonList: consultation.Chronicity = value; break;

                case MedicalField.PartOfDayRadioButtonList: consultation.ConsultationTimeOfDayId = value; break;
                case MedicalField.ConsentDropDown: consultation.ConsentOptionDropDown = value; break;
                case MedicalField.TrainingRestrictionDropDown: consultation.TrainingRestrictions = value; break;
                case MedicalField.PlayingRestrictionDropDown: consultation.PlayingRestrictions = value; break;

                case MedicalField.OnsetActivityDropDown: medicalEvent.OnsetActivityId = value; break;
                case MedicalField.InjuryMechanismDropDown: medicalEvent.InjuryMechanismId = value; break;
                case MedicalField.InjurySurfaceDropDown: medicalEvent.InjurySurfaceId = value; break;

                case MedicalField.InjuryLaterality: medicalEvent.InjuryLateralityId = value; break;
                case MedicalField.InjuryImmediateOutcome: medicalEvent.ImmediateOutcomeId = value; break;
                case MedicalField.InjurySeason: medicalEvent.SeasonId = value; break;
                case MedicalField.InjuryVenue: medicalEvent.VenueId = value; break;
                case MedicalField.InjuryMatch: medicalEvent.MatchId = value; break;
                case MedicalField.InjuryTeamBatting: medicalEvent.TeamBattingId = value; break;
                case MedicalField.InjuryInning: medicalEvent.Inning = value; break;
                case MedicalField.InjuryBall: medicalEvent.Ball = value; break;
                case MedicalField.InjuryOver: medicalEvent.Over = value; break;
                case MedicalField.InjuryPresentation: medicalEvent.InjuryPresentationId = value; break;
                case MedicalField.InjuryPosition: medicalEvent.PositionId = value; break;
                case MedicalField.SecurityLevel: consultation.SecurityLevel = value; break;
                // InjuryCode is written to both objects, matching Consultation_SetBodyMan.
                // Consultation_GetInt32 reads it back from the medical event for this field.
                case MedicalField.InjuryCode: medicalEvent.InjuryCodeId = value; consultation.InjuryCodeId = value; break;
                case MedicalField.ConsultationGroup: consultation.GroupId = value; break;
                case MedicalField.ConsultationConsultant: consultation.Consultant = value; break;

                // NoValue writes nothing.
                case MedicalField.NoValue: break;

                default:
                    // The five ranges and their slot arithmetic match Consultation_GetInt32 one
                    // for one, so each slot written here is the slot read there. A value outside
                    // every range throws.
                    if ((int)medicalField >= (int)MedicalField.MedicalEventList00 && (int)medicalField <= (int)MedicalField.MedicalEventList09)
                    {
                        // Example: a member two above MedicalEventList00 writes list slot 2.
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventList00;
                        medicalEvent.SetListCodeTypeId(idx, value);     // 2000
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.OnsetInt32Value00 && (int)medicalField <= (int)MedicalField.OnsetInt32Value11)
                    {
                        int idx = (int)medicalField - (int)MedicalField.OnsetInt32Value00;
                        medicalEvent.SetOnsetInt32ValueId(idx, value);  // 202
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.InjuryRestriction0 && (int)medicalField <= (int)MedicalField.InjuryRestriction4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.InjuryRestriction0;
                        medicalEvent.SetInjuryRestrictionId(idx, value);    // 187
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.SurveyStatus0 && (int)medicalField <= (int)MedicalField.SurveyStatus4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.SurveyStatus0;
                        medicalEvent.SetSurveyStatusId(idx, value);     // 192
                        break;
                    }
                    else if ((int)medicalField >= (int)MedicalField.ExpectedMissedGames0 && (int)medicalField <= (int)MedicalField.ExpectedMissedGames4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.ExpectedMissedGames0;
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
            // Plain text properties are assigned as given, null included; only the consultation
            // length is converted.
            MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;

            // The named cases mirror Consultation_GetString, minus the combined injury field.
            switch (medicalField)
            {
                case MedicalField.PsychologistSummaryTextbox: consultation.SummaryPsychologist = value; break;
                case MedicalField.ConsentNotesTextbox: consultation.ConsentNotes = value; break;
                case MedicalField.HistoryTextbox: consultation.History = value; break;
                case MedicalField.FollowUpRequiredAthleteTextbox: consultation.ActionFollowUpRequiredAthlete = value; break;
                case MedicalField.FollowUpRequiredPsychologistTextbox: consultation.ActionFollowUpRequiredPsychologist = value; break;
                case MedicalField.TrainingRestrictionsTextbox: consultation.TrainingRestrictionsText = value; break;
                case MedicalField.PhysicalExaminationTextbox: consultation.PhysicalExamination = value; break;
                case MedicalField.DiagnosticTestResultsTextbox: consultation.DiagnosticTestResults = value; break;
                case MedicalField.DiagnosisTextbox: consultation.Diagnosis = value; break;
                case MedicalField.TreatmentTextbox: consultation.Treatment = value; break;
                case MedicalField.ManagementPlanTextbox: consultation.ManagementPlan = value; break;
                case MedicalField.TrainingPerformanceImplicationsTextbox: consultation.TrainingRestrictionsText = value; break;
                case MedicalField.PlayingRestrictionsTextbox: consultation.PlayingRestrictionsText = value; break;
                case MedicalField.InjuryMechanismTextbox: medicalEvent.InjuryMechanismText = value; break;
                case MedicalField.WitnessedByTextbox: consultation.WitnessedBy = value; break;

                // The length is stored as an integer, so the text is parsed first.
                case MedicalField.ConsultationLengthTextBox:
                          int n;
                          // int.TryParse leaves n at 0 on failure, and its result is not checked:
                          // "45" stores 45, while "", null, "45 min" or "4.5" all store 0.
                          int.TryParse(value, out n);
                          consultation.ConsultationLength = n;
                          break;

                // NoValue writes nothing and does not throw.
                case MedicalField.NoValue: break;
                  
                default:
                    // Free text for a numbered slot is stored unchanged. Consultation_GetDouble
                    // and Consultation_GetDateTime later parse it and keep their defaultValue if
                    // it is not a number or date.
                    if ((int)medicalField >= (int)MedicalField.MedicalEventTextBox00 && (int)medicalField <= (int)MedicalField.MedicalEventTextBox14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventTextBox00;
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
            // Named date fields keep the DateTime itself, including its Kind and sub-second part;
            // only the text-slot branch below reduces it to text.
            MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;

            // Each named case writes the property the matching getter case reads.
            switch (medicalField)
            {
                case MedicalField.InjuryDate: medicalEvent.InjuryDateTime = value; break;
                case MedicalField.ConsultationDate: consultation.DateConsulted = value; break;
                case MedicalField.InjuryDateReturnTraining: medicalEvent.DateReturnTraining = value; break;
                case MedicalField.InjuryDateReturnPlay: medicalEvent.DateReturnPlay = value; break;
                case MedicalField.NoValue: break;

                default:
                    // Dates for numbered slots share the text slots with strings and doubles; any
                    // other field throws.
                    if ((int)medicalField >= (int)MedicalField.MedicalEventTextBox00 && (int)medicalField <= (int)MedicalField.MedicalEventTextBox14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventTextBox00;
                        // Invariant formatting produces the general pattern that the exact parse
                        // in Consultation_GetDateTime expects, whatever the user's culture.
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
            // Translates a field into the medical event's column index. It covers boolean,
            // integer, text and date columns alike, unlike Medical_GetInt32FieldName, which covers
            // integer columns only.
            MedicalEventFieldIndex medicalEventFieldIndex;

            switch (medicalField)
            {
                case MedicalField.MonitorInjuryStatusCheckbox: medicalEventFieldIndex = MedicalEventFieldIndex.fldMonitorInjuryStatus; break;
                // The combined field and InjuryCode resolve to the same injury code column.
                case MedicalField.InjuryCodeLateralityCombination: medicalEventFieldIndex = MedicalEventFieldIndex.fldInjuryCode; break;
                case MedicalField.OnsetActivityDropDown: medicalEventFieldIndex = MedicalEventFieldIndex.fldActivity; break;
                case MedicalField.InjuryMechanismDropDown: medicalEventFieldIndex = MedicalEventFieldIndex.fldInjuryMechanismId; break;
                case MedicalField.InjurySurfaceDropDown: medicalEventFieldIndex = MedicalEventFieldIndex.fldInjurySurfaceId; break;

                case MedicalField.InjuryLaterality: medicalEventFieldIndex = MedicalEventFieldIndex.fldInjuryLaterality; break;
                case MedicalField.InjuryImmediateOutcome: medicalEventFieldIndex = MedicalEventFieldIndex.fldImmediateOutcome; break;
                case MedicalField.InjurySeason: medicalEventFieldIndex = MedicalEventFieldIndex.fldSeason; break;
                case MedicalField.InjuryVenue: medicalEventFieldIndex = MedicalEventFieldIndex.fldVenue; break;
                case MedicalField.InjuryMatch: medicalEventFieldIndex = MedicalEventFieldIndex.fldMatch; break;

                case MedicalField.InjuryTeamBatting: medicalEventFieldIndex = MedicalEventFieldIndex.fldTeamBatting; break;
                case MedicalField.InjuryInning: medicalEventFieldIndex = MedicalEventFieldIndex.fldInning; break;
                case MedicalField.InjuryBall: medicalEventFieldIndex = MedicalEventFieldIndex.fldBall; break;
                case MedicalField.InjuryOver: medicalEventFieldIndex = MedicalEventFieldIndex.fldOver; break;

                case MedicalField.InjuryPresentation: medicalEventFieldIndex = MedicalEventFieldIndex.fldInjuryPresentation; break;
                case MedicalField.InjuryPosition: medicalEventFieldIndex = MedicalEventFieldIndex.fldPosition; break;
                case MedicalField.InjuryCode: medicalEventFieldIndex = MedicalEventFieldIndex.fldInjuryCode; break;
                case MedicalField.InjuryMechanismTextbox: medicalEventFieldIndex = MedicalEventFieldIndex.fldInjuryMechanismText; break;
                case MedicalField.InjuryDate: medicalEventFieldIndex = MedicalEventFieldIndex.fldInjuryDateTime; break;
                case MedicalField.InjuryDateReturnTraining: medicalEventFieldIndex = MedicalEventFieldIndex.fldDateReturnTraining; break;
                case MedicalField.InjuryDateReturnPlay: medicalEventFieldIndex = MedicalEventFieldIndex.fldDateReturnPlay; break;

                default:
                    // Each range maps onto a block of index members by offset: the field minus the
                    // first member of its range, added to the first index member of the matching
                    // block.
                    if ((int)medicalField >= (int)MedicalField.MedicalEventTextBox00 && (int)medicalField <= (int)MedicalField.MedicalEventTextBox14)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventTextBox00;
                        // Example: a field three members above MedicalEventTextBox00 gives
                        // fldTextValue0 + 3, so both enums must keep these members contiguous and
                        // in matching order.
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldTextValue0 + idx);
                        break; // 64
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventBoolean0 && (int)medicalField <= (int)MedicalField.MedicalEventBoolean9)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventBoolean0;
                        // The boolean block has no counterpart in Medical_GetInt32FieldName.
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldBooleanValue0 + idx);
                        break; // 91
                    }
                    else if ((int)medicalField >= (int)MedicalField.MedicalEventList00 && (int)medicalField <= (int)MedicalField.MedicalEventList09)
                    {
                        int idx = (int)medicalField - (int)MedicalField.MedicalEventList00;
                        // List fields map to the fldListCodeType block by the same offset rule.
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldListCodeType0 + idx);
                        break; // 79
                    }
                    else if ((int)medicalField >= (int)MedicalField.OnsetInt32Value00 && (int)medicalField <= (int)MedicalField.OnsetInt32Value11)
                    {
                        int idx = (int)medicalField - (int)MedicalField.OnsetInt32Value00;
                        // Onset fields map to the fldOnsetInt32Value block by the same offset
                        // rule.
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldOnsetInt32Value0 + idx);
                        break;  // 37
                    }
                    else if ((int)medicalField >= (int)MedicalField.InjuryRestriction0 && (int)medicalField <= (int)MedicalField.InjuryRestriction4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.InjuryRestriction0;
                        // Restriction, survey status and expected missed games fields map to their
                        // own blocks by the same offset rule.
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldInjuryRestriction0 + idx);
                        break; // 11
                    }
                    else if ((int)medicalField >= (int)MedicalField.SurveyStatus0 && (int)medicalField <= (int)MedicalField.SurveyStatus4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.SurveyStatus0;
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldSurveyStatus0 + idx);
                        break;  // 22
                    }
                    else if ((int)medicalField >= (int)MedicalField.ExpectedMissedGames0 && (int)medicalField <= (int)MedicalField.ExpectedMissedGames4)
                    {
                        int idx = (int)medicalField - (int)MedicalField.ExpectedMissedGames0;
                        medicalEventFieldIndex = (MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldExpectedMissedGames0 + idx);
                        break; // 27
                    }
                    else
                    {
                        // No exception here, unlike the typed accessors: a field with no medical
                        // event column gets -1 cast to the enum, which callers must treat as "no
                        // column".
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
            // The consultation counterpart of GetMedicalEventFieldIndex. It has only named
            // properties and no numbered ranges, as every numbered slot accessed in these methods
            // is on the medical event.
            ConsultationFieldIndex consultationFieldIndex;

            // Text, integer, boolean and date fields are all listed together because the index
            // enum covers every consultation column type.
            switch (medicalField)
            {
                case MedicalField.ConsentCheckbox: consultationFieldIndex = ConsultationFieldIndex.fldConsentObtained; break;
                case MedicalField.ConsultationAutoNotificationEnabled: consultationFieldIndex = ConsultationFieldIndex.fldAutoNotificationEnabled; break;
                case MedicalField.ConsultationInjuryStatus: consultationFieldIndex = ConsultationFieldIndex.fldInjuryStatus; break;
                case MedicalField.AcuteChronicRadioButtonList: consultationFieldIndex = ConsultationFieldIndex.fldChronicity; break;
                case MedicalField.PartOfDayRadioButtonList: consultationFieldIndex = ConsultationFieldIndex.fldConsultationTimeOfDayId; break;
                case MedicalField.ConsentDropDown: consultationFieldIndex = ConsultationFieldIndex.fldConsentOptionDropDown; break;
                case MedicalField.TrainingRestrictionDropDown: consultationFieldIndex = ConsultationFieldIndex.fldTrainingRestrictions; break;
                case MedicalField.PlayingRestrictionDropDown: consultationFieldIndex = ConsultationFieldIndex.fldPlayingRestrictions; break;
                case MedicalField.SecurityLevel: consultationFieldIndex = ConsultationFieldIndex.fldSecurityLevel; break;
                // InjuryCode appears in both index mappings because its setter writes the code to
                // both objects.
                case MedicalField.InjuryCode: consultationFieldIndex = ConsultationFieldIndex.fldInjuryCode; break;
                case MedicalField.ConsultationGroup: consultationFieldIndex = ConsultationFieldIndex.fldGroup; break;
                case MedicalField.ConsultationConsultant: consultationFieldIndex = ConsultationFieldIndex.fldConsultant; break;
                case MedicalField.PsychologistSummaryTextbox: consultationFieldIndex = ConsultationFieldIndex.fldSummaryPsychologist; break;
                case MedicalField.ConsentNotesTextbox: consultationFieldIndex = ConsultationFieldIndex.fldConsentNotes; break;
                case MedicalField.HistoryTextbox: consultationFieldIndex = ConsultationFieldIndex.fldHistory; break;
                case MedicalField.FollowUpRequiredAthleteTextbox: consultationFieldIndex = ConsultationFieldIndex.fldActionFollowUpRequiredAthlete; break;
                case MedicalField.FollowUpRequiredPsychologistTextbox: consultationFieldIndex = ConsultationFieldIndex.fldActionFollowUpRequiredPsychologist; break;
                case MedicalField.TrainingRestrictionsTextbox: consultationFieldIndex = ConsultationFieldIndex.fldTrainingRestrictionsText; break;
                case MedicalField.PhysicalExaminationTextbox: consultationFieldIndex = ConsultationFieldIndex.fldPhysicalExamination; break;
                case MedicalField.DiagnosticTestResultsTextbox: consultationFieldIndex = ConsultationFieldIndex.fldDiagnosticTestResults; break;
                case MedicalField.DiagnosisTextbox: consultationFieldIndex = ConsultationFieldIndex.fldDiagnosis; break;
                case MedicalField.TreatmentTextbox: consultationFieldIndex = ConsultationFieldIndex.fldTreatment; break;
                case MedicalField.ManagementPlanTextbox: consultationFieldIndex = ConsultationFieldIndex.fldManagementPlan; break;
                case MedicalField.TrainingPerformanceImplicationsTextbox: consultationFieldIndex = ConsultationFieldIndex.fldTrainingRestrictionsText; break;
                case MedicalField.PlayingRestrictionsTextbox: consultationFieldIndex = ConsultationFieldIndex.fldPlayingRestrictionsText; break;
                case MedicalField.WitnessedByTextbox: consultationFieldIndex = ConsultationFieldIndex.fldWitnessedBy; break;
               case MedicalField.ConsultationLengthTextBox: consultationFieldIndex = ConsultationFieldIndex.fldConsultationLength; break;
               case MedicalField.ConsultationDate: consultationFieldIndex = ConsultationFieldIndex.fldDateConsulted; break;
               // The combined field maps to the same injury code column as InjuryCode.
               case MedicalField.InjuryCodeLateralityCombination: consultationFieldIndex = ConsultationFieldIndex.fldInjuryCode; break;

                // -1 marks a field with no consultation column. A field can therefore map in one,
                // both or neither of the two index methods; InjuryCode maps in both.
                default:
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
            // Both outputs start empty so that NoValue returns empty names instead of throwing.
            tableName = "";
            fieldName = "";

            // Takes a raw integer and casts it, so the ranges below compare fieldId directly.
            // Column names come from the index enums' member names through ToString, so renaming
            // an index member changes the name returned here.
            switch ((MedicalField)fieldId)
            {
                // The table for each case matches the object the Int32 getter reads: consultation
                // properties give "tblConsultation", medical event properties give
                // "tblMedicalEvent".
                case MedicalField.ConsentDropDown: fieldName = ConsultationFieldIndex.fldConsentOptionDropDown.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.TrainingRestrictionDropDown: fieldName = ConsultationFieldIndex.fldTrainingRestrictions.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.PlayingRestrictionDropDown: fieldName = ConsultationFieldIndex.fldPlayingRestrictions.ToString(); tableName = "tblConsultation"; break;

                case MedicalField.OnsetActivityDropDown: fieldName = MedicalEventFieldIndex.fldActivity.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.ConsultationInjuryStatus: fieldName = ConsultationFieldIndex.fldInjuryStatus.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.AcuteChronicRadioButtonList: fieldName = ConsultationFieldIndex.fldChronicity.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.PartOfDayRadioButtonList: fieldName = ConsultationFieldIndex.fldConsultationTimeOfDayId.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.InjuryMechanismDropDown: fieldName = MedicalEventFieldIndex.fldInjuryMechanismId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjurySurfaceDropDown: fieldName = MedicalEventFieldIndex.fldInjurySurfaceId.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryLaterality: fieldName = MedicalEventFieldIndex.fldInjuryLaterality.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryImmediateOutcome: fieldName = MedicalEventFieldIndex.fldImmediateOutcome.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjurySeason: fieldName = MedicalEventFieldIndex.fldSeason.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryVenue: fieldName = MedicalEventFieldIndex.fldVenue.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryMatch: fieldName = MedicalEventFieldIndex.fldMatch.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryTeamBatting: fieldName = MedicalEventFieldIndex.fldTeamBatting.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryInning: fieldName = MedicalEventFieldIndex.fldInning.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryBall: fieldName = MedicalEventFieldIndex.fldBall.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryOver: fieldName = MedicalEventFieldIndex.fldOver.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryPresentation: fieldName = MedicalEventFieldIndex.fldInjuryPresentation.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.InjuryPosition: fieldName = MedicalEventFieldIndex.fldPosition.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.SecurityLevel: fieldName = ConsultationFieldIndex.fldSecurityLevel.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.InjuryCode: fieldName = MedicalEventFieldIndex.fldInjuryCode.ToString(); tableName = "tblMedicalEvent"; break;
                case MedicalField.ConsultationGroup: fieldName = ConsultationFieldIndex.fldGroup.ToString(); tableName = "tblConsultation"; break;
                case MedicalField.ConsultationConsultant: fieldName = ConsultationFieldIndex.fldConsultant.ToString(); tableName = "tblConsultation"; break;
                // The combined field is located in the consultation table because
                // Consultation_GetInt32 reads its code from the consultation. Plain InjuryCode is
                // located in the medical event table.
                case MedicalField.InjuryCodeLateralityCombination: fieldName = ConsultationFieldIndex.fldInjuryCode.ToString(); tableName = "tblConsultation"; break;

                case MedicalField.NoValue: break;

                default:
                    // Every numbered range lives in the medical event table. Each column name is
                    // the index member at the same offset; a fieldId two above MedicalEventList00
                    // gives the name of fldListCodeType0 + 2.
                    if (fieldId >= (int)MedicalField.MedicalEventList00 && fieldId <= (int)MedicalField.MedicalEventList09)
                    {
                        int idx = fieldId - (int)MedicalField.MedicalEventList00;
                        fieldName = ((MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldListCodeType0 + idx)).ToString();    // 2000
                        tableName = ("tblMedicalEvent");
                        break;
                    }
                    else if (fieldId >= (int)MedicalField.OnsetInt32Value00 && fieldId <= (int)MedicalField.OnsetInt32Value11)
                    {
                        int idx = fieldId - (int)MedicalField.OnsetInt32Value00;
                        fieldName = ((MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldOnsetInt32Value0 + idx)).ToString();    // 202
                        tableName = ("tblMedicalEvent");
                        break;
                    }
                    else if (fieldId >= (int)MedicalField.InjuryRestriction0 && fieldId <= (int)MedicalField.InjuryRestriction4)
                    {
                        int idx = fieldId - (int)MedicalField.InjuryRestriction0;
                        fieldName = ((MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldInjuryRestriction0 + idx)).ToString();    // 187
                        tableName = ("tblMedicalEvent");
                        break;
                    }
                    else if (fieldId >= (int)MedicalField.SurveyStatus0 && fieldId <= (int)MedicalField.SurveyStatus4)
                    {
                        int idx = fieldId - (int)MedicalField.SurveyStatus0;
                        fieldName = ((MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldSurveyStatus0 + idx)).ToString();    // 192
                        tableName = ("tblMedicalEvent");
                        break;
                    }
                    else if (fieldId >= (int)MedicalField.ExpectedMissedGames0 && fieldId <= (int)MedicalField.ExpectedMissedGames4)
                    {
                        // This is the last range checked. An id outside all of them throws
                        // ArgumentOutOfRangeException with the raw number, unlike the two index
                        // methods, which return -1.
                        int idx = fieldId - (int)MedicalField.ExpectedMissedGames0;
                        fieldName = ((MedicalEventFieldIndex)((int)MedicalEventFieldIndex.fldExpectedMissedGames0 + idx)).ToString();  // 197
                        tableName = ("tblMedicalEvent");
                        break;
                    }
                    else
                        throw new ArgumentOutOfRangeException("fieldId", "Unhandled field " + fieldId.ToString());
            }
        }
    }
}
