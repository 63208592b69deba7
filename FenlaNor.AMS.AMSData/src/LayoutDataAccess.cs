/*
 * Turns raw strings posted for a layout's fields, keyed by field id, into typed values stored by
 * each field's position in an ILayoutValues, and decides whether a user may view, add or edit a
 * layout. GetLayoutValues walks the fields, skips those the caller's role may not fully edit, runs
 * ValidateLayoutField and then UpdateAssessmentField. UpdateAssessmentField either resolves entity
 * ids against the EntityDictionary or passes the value to ParseAssessmentValue for typed parsing
 * and range checks. Problems come back as message strings, except that unsupported entity or
 * validation types throw. GetCanAccessLayout combines SupportsLayoutPermissions,
 * SupportsRole2RoleSecurity and GetAccessType with ownership, region and role-to-role checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using DalneTor.Core;
using DalneTor.Utilities;
using FenlaNor.AMS;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public static class LayoutDataAccess
    {
        /// <summary>
        /// Parses one raw value into layoutValues at fieldIndex and returns an error message, which
        /// is empty when the value was accepted. Entity-picking controls resolve the value as an
        /// id, checkboxes map it to a boolean, and all other controls choose a value type and parse
        /// through ParseAssessmentValue. oldLayoutValues may be null; when given, it must use the
        /// same field indexes as layoutValues.
        /// </summary>
        public static string UpdateAssessmentField(
            EntityDictionary entityDictionary,
            ILayoutValues layoutValues,
            LayoutField field,
            string rawValue,
            CultureInfo culture,
            ILayoutValues oldLayoutValues,
            int fieldIndex)
        {
            // errorMessage starts empty, so every path that does not set it reports success to the
            // caller, which tests the result with string.IsNullOrEmpty.
            string errorMessage = string.Empty;

            switch (field.ControlType)
            {
                case FPControlType.DropDownList:
                case FPControlType.PersonPicker:
                case FPControlType.DataGrid:
                case FPControlType.DataEntryFKGridC:
                case FPControlType.StaticLinkLabel:

                    // outputId stays -1 unless the parsed id is found in the dictionary for the
                    // field's entity type. The check on outputId < 0 after the switch relies on
                    // this sentinel.
                    int outputId = -1;

                    int parsedId;
                    var canParseId = false;

                    // Ids are parsed with the invariant culture and NumberStyles.Integer, so only
                    // an optional sign, digits and surrounding white space are accepted. A failed
                    // parse leaves canParseId false, and every lookup below is then skipped.
                    if (int.TryParse(rawValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedId))
                    {
                        canParseId = true;
                    }

                    switch (field.EntityType)
                    {
                        case EntityType.CodeType:

                            // Code types are looked up by the field's EntityId, and the parsed id
                            // is then matched by a linear scan of that code type's Codes array. An
                            // id that belongs to a different code type is therefore not accepted.
                            var codes = entityDictionary.CodeTypeDictionary[field.EntityId].Codes;

                            if (canParseId)
                            {
                                for (var i = 0; i < codes.Length; i++)
                                {
                                    if (codes[i].CodeId == parsedId)
                                    {
                                        outputId = codes[i].CodeId;
                                        break;
                                    }
                                }
                            }
                            break;

                        // This case and the ones after it share one pattern: a TryGetValue on the
                        // entity's own dictionary keyed by the parsed id, with outputId read from
                        // the found item rather than copied from the input.
                        case EntityType.Person:

                            if (canParseId)
                            {
                                PersonDictionaryItem person;
                                if (entityDictionary.PersonDictionary.TryGetValue(parsedId, out person))
                                {
                                    outputId = person.Person.PersonId;
                                }
                            }

                            break;

                        case EntityType.Camp:

                            if (canParseId)
                            {
                                Group camp;
                                if (entityDictionary.CampDictionary.TryGetValue(parsedId, out camp))
                                {
                                    outputId = camp.GroupId;
                                }
                            }

                            break;

                        case EntityType.InjuryCode:

                            if (canParseId)
                            {
                                InjuryCodeDictionaryItem injuryCode;
                                if (entityDictionary.InjuryCodeDictionary.TryGetValue(parsedId, out injuryCode))
                                {
                                    outputId = injuryCode.Id;
                                }
                            }

                            break;

                        case EntityType.Group:

                            if (canParseId)
                            {
                                Group group;
                                if (entityDictionary.GroupDictionary.TryGetValue(parsedId, out group))
                                {
                                    outputId = group.GroupId;
                                }
                            }

                            break;

                        case EntityType.GameAnalysisMatch:

                            if (canParseId)
                            {
                                GameAnalysisMatchDictionaryItem match;
                                if (entityDictionary.GameAnalysisMatchDictionary.TryGetValue(parsedId, out match))
                                {
                                    outputId = match.Id;
                                }
                            }

                            break;

                        case EntityType.GameAnalysisClub:

                            if (canParseId)
                            {
                                GameAnalysisClubDictionaryItem gaClub;
                                if (entityDictionary.GameAnalysisClubDictionary.TryGetValue(parsedId, out gaClub))
                                {
                                    outputId = gaClub.Id;
                                }
                            }

                            break;

                        case EntityType.GameAnalysisPlayer:

                            if (canParseId)
                            {
                                DescriptionIdDictionaryItem gaPlayer;
                                if (entityDictionary.GameAnalysisPlayerDictionary.TryGetValue(parsedId, out gaPlayer))
                                {
                                    outputId = gaPlayer.Id;
                                }
                            }

                            break;

                        case EntityType.MedicalEvent:

                            if (canParseId)
                            {
                                MedicalEventDictionaryItem me;
                                if (entityDictionary.MedicalEventDictionary.TryGetValue(parsedId, out me))
                                {
                                    outputId = me.Id;
                                }
                            }

                            break;



                        case EntityType.SCExercise:

                            if (canParseId)
                            {
                                SCExerciseDictionaryItem item;
                                if (entityDictionary.SCExerciseDictionary.TryGetValue(parsedId, out item))
                                {
                                    outputId = item.SCExercise.ExerciseId;
                                }
                            }

                            break;


                        case EntityType.SCType:

                            if (canParseId)
                            {
                                SCType scType;
                                if (entityDictionary.SCTypeDictionary.TryGetValue(parsedId, out scType))
                                {
                                    outputId = scType.TypeId;
                                }
                            }

                            break;


                        // These entity types all store DescriptionIdDictionaryItem values, so one
                        // lookup serves all of them once the inner switch has chosen the
                        // dictionary. Surgery uses SurgeonDictionary.
                        case EntityType.Tournament:
                        case EntityType.TournamentType:
                        case EntityType.Region:
                        case EntityType.ConsultationGroup:
                        case EntityType.Surgery:
                        case EntityType.GameAnalysisSeason:
                        case EntityType.GameAnalysisSeries:

                            if (canParseId)
                            {
                                Dictionary<int, DescriptionIdDictionaryItem> itemDictionary;

                                switch (field.EntityType)
                                {
                                    case EntityType.Tournament: itemDictionary = entityDictionary.TournamentDictionary; break;
                                    case EntityType.TournamentType: itemDictionary = entityDictionary.TournamentTypeDictionary; break;
                                    case EntityType.Region: itemDictionary = entityDictionary.RegionDictionary; break;
                                    case EntityType.ConsultationGroup: itemDictionary = entityDictionary.ConsultationGroupDictionary; break;
                                    case EntityType.Surgery: itemDictionary = entityDictionary.SurgeonDictionary; break;
                                    case EntityType.GameAnalysisSeason: itemDictionary = entityDictionary.SeasonDictionary; break;
                                    case EntityType.GameAnalysisSeries: itemDictionary = entityDictionary.SeriesDictionary; break;

                                    // This default cannot be reached, because the outer case list
                                    // admits only the seven types handled above.
                                    default: throw new InvalidOperationException("Unexpected entity type = " + field.EntityType);
                                }

                                DescriptionIdDictionaryItem item;
                                if (itemDictionary.TryGetValue(parsedId, out item))
                                {
                                    outputId = item.Id;
                                }
                            }

                            break;

                        default:

                            // Any entity type not listed throws. A new entity type on a picker
                            // field must be added here before its values can be saved.
                            throw new InvalidOperationException("Unsupported entity type = " + field.EntityType);
                    }

                    // Resolution failed, either because the value did not parse or because the id
                    // was not in the dictionary. Three outcomes follow, tested in order.
                    if (outputId < 0)
                    {
                        // If the old values hold exactly this id at the same index, it is written
                        // back without an error. A previously stored id is therefore kept even
                        // when the dictionary does not contain it.
                        if (oldLayoutValues != null && oldLayoutValues.GetFieldIsPresent(fieldIndex) && canParseId && oldLayoutValues.GetInt32Value(fieldIndex) == parsedId)
                        {
                            layoutValues.SetInt32Value(fieldIndex, parsedId);
                        }
                        else if (canParseId && parsedId == FP.UnknownId)
                        {
                            // An id equal to FP.UnknownId means nothing was chosen. The field is
                            // marked absent, and an error is reported only when the field is
                            // required.
                            if (field.Required)
                            {
                                errorMessage = "No value supplied for required field " + field.Name;
                            }
                            layoutValues.SetFieldIsPresent(fieldIndex, false);
                        }
                        else
                        {
                            // Otherwise -1 is stored and the raw text is echoed in the error, so
                            // the field both holds the sentinel and is reported.
                            layoutValues.SetInt32Value(fieldIndex, outputId);
                            errorMessage = "Invalid value for field " + field.Name + " (entity value not found = " + rawValue + ")";
                        }
                    }
                    else
                    {
                        // Even an id that was found is treated as no selection when it equals
                        // FP.UnknownId, matching the not-found branch above.
                        if (canParseId && parsedId == FP.UnknownId)
                        {
                            if (field.Required)
                            {
                                errorMessage = "No value supplied for required field " + field.Name;
                            }
                            layoutValues.SetFieldIsPresent(fieldIndex, false);
                        }
                        else
                        {
                            layoutValues.SetInt32Value(fieldIndex, outputId);
                        }
                    }

                    break;

                case FPControlType.CheckBox:

                    // Checkbox text is mapped to a boolean by AlvoTix.CToTF; no error is ever
                    // reported for a checkbox.
                    layoutValues.SetBooleanValue(fieldIndex, AlvoTix.CToTF(rawValue));

                    break;

                default:

                    // The value type starts from the field's ValueType. The inner switch overrides
                    // it for some controls and supplies String when a text-like control has
                    // Unknown.
                    var valueType = field.ValueType;

                    switch (field.ControlType)
                    {
                        case FPControlType.MaskedTextBox:
                        case FPControlType.TextBox:
                        case FPControlType.Memo:
                        case FPControlType.DataEntryTextboxE:
                        case FPControlType.DataEntryEditMemoE:

                            if (valueType == FPValueType.Unknown)
                            {
                                valueType = FPValueType.String;
                            }

                            break;

                        case FPControlType.DataEntrySpinEdit:
                        case FPControlType.DataEntryCheckedListBox:

                            valueType = FPValueType.Date;

                            break;

                        case FPControlType.DatePicker:

                            valueType = FPValueType.Date;

                            break;

                        case FPControlType.DataEntryPickListDisabled:

                            valueType = FPValueType.Integer;

                            break;

                        case FPControlType.DataEntryPickList:

                            valueType = FPValueType.Integer;

                            break;

                        case FPControlType.DataEntryAmbiguousDate:

                            valueType = FPValueType.Integer;

                            break;

                        // TimePicker values are kept as text, so no time parsing or range check
                        // applies to them.
                        case FPControlType.TimePicker:

                            valueType = FPValueType.String;

                            break;

                        default:

                            if (valueType == FPValueType.Unknown)
                            {
                                valueType = FPValueType.String;
                            }

                            break;
                    }

                    // Pick lists bypass ParseAssessmentValue: the value is parsed as an integer
                    // with the caller's culture and stored with no min or max check.
                    // Ambiguous-date controls match neither branch, so nothing is written for them
                    // and no error is returned.
                    if (field.ControlType == FPControlType.DataEntryPickList)
                    {
                        int parsedPickListId;

                        if (!int.TryParse(rawValue, NumberStyles.Integer, culture, out parsedPickListId))
                        {
                            errorMessage = "could not parse as integer";
                        }

                        layoutValues.SetInt32Value(fieldIndex, parsedPickListId);
                    }
                    else if (field.ControlType != FPControlType.DataEntryAmbiguousDate)
                    {
                        string internalErrorMessage = "";

                        // ParseAssessmentValue reports a short reason through the ref parameter,
                        // and that reason is wrapped here with the field name, for example
                        // "Invalid value for field Weight (more than maximum)".
                        if (!ParseAssessmentValue(rawValue, field, valueType, layoutValues, ref internalErrorMessage, culture, fieldIndex))
                        {
                            errorMessage = "Invalid value for field " + field.Name + " (" + internalErrorMessage + ")";
                        }
                    }

                    break;
            }

            return errorMessage;
        }

        /// <summary>
        /// Parses rawValue as the given value type, checks it against the field's limits and stores
        /// it at fieldIndex. On any failure it returns false with a reason in errorMessage and does
        /// not write to layoutValues.
        /// </summary>
        private static bool ParseAssessmentValue(
            string rawValue,
            LayoutField layoutField,
            FPValueType valueType,
            ILayoutValues layoutValues,
            ref string errorMessage,
            CultureInfo culture,
            int fieldIndex)
        {
            switch (valueType)
            {
                case FPValueType.String:

                    var text = rawValue;
                    // A null string is stored as empty text rather than rejected.
                    if (text == null)
                    {
                        text = "";
                    }

                    // A MaximumLength of zero or less means no limit. Length counts string
                    // characters, so with MaximumLength 5 the text "abcdef" (length 6) is
                    // rejected.
                    if (layoutField.MaximumLength > 0 && text.Length > layoutField.MaximumLength)
                    {
                        errorMessage = "length exceeds maximum";
                        return false;
                    }

                    layoutValues.SetStringValue(fieldIndex, text);

                    return true;

                case FPValueType.Double:

                    double valueR;

                    // Float plus AllowThousands uses the caller's culture for separators. Under
                    // en-US, "1,234.5" parses to 1234.5.
                    if (!double.TryParse(
                        rawValue,
                        NumberStyles.Float | NumberStyles.AllowThousands,
                        culture,
                        out valueR))
                    {
                        errorMessage = "could not parse as double";
                        return false;
                    }

                    // Both bounds are inclusive: a value equal to MinValue or MaxValue passes. The
                    // integer branch checks the same two field limits.
                    if (valueR < layoutField.MinValue)
                    {
                        errorMessage = "less than minimum";
                        return false;
                    }

                    if (valueR > layoutField.MaxValue)
                    {
                        errorMessage = "more than maximum";
                        return false;
                    }

                    layoutValues.SetDoubleValue(fieldIndex, valueR);

                    return true;

                case FPValueType.Integer:

                    int valueI;

                    // NumberStyles.Integer rejects thousands separators and decimal points, so
                    // "12.0" fails here even though it is a whole number.
                    if (!int.TryParse(rawValue, NumberStyles.Integer, culture, out valueI))
                    {
                        errorMessage = "could not parse as integer";
                        return false;
                    }

                    if (valueI < layoutField.MinValue)
                    {
                        errorMessage = "less than minimum";
                        return false;
                    }

                    if (valueI > layoutField.MaxValue)
                    {
                        errorMessage = "more than maximum";
                        return false;
                    }

                    layoutValues.SetInt32Value(fieldIndex, valueI);

                    return true;

                case FPValueType.Date:

                    DateTime valueD;

                    // With DateTimeStyles.None, a string holding only a time gets the current
                    // date, and a string holding only a date gets midnight.
                    if (!DateTime.TryParse(
                        rawValue,
                        culture,
                        DateTimeStyles.None,
                        out valueD))
                    {
                        errorMessage = "could not parse as date";
                        return false;
                    }

                    DateTimeEntryStyle dateTimeEntryStyle = layoutField.DateTimeEntryStyle;
                    switch (dateTimeEntryStyle)
                    {
                        // Date style keeps the time of day already stored (or that of
                        // FP.UnknownDate when the field is absent) and takes only the date part
                        // from the input. For example, a stored time of 14:30 is still 14:30 after
                        // a new date is entered.
                        case DateTimeEntryStyle.Date:
                            {
                                DateTime dtCurrent = FP.UnknownDate;
                                if (layoutValues.GetFieldIsPresent(fieldIndex))
                                {
                                    dtCurrent = layoutValues.GetDateTimeValue(fieldIndex);
                                }
                                TimeSpan tsOld = dtCurrent.TimeOfDay;
                                layoutValues.SetDateTimeValue(fieldIndex, valueD.Date.Add(tsOld));
                            }
                            break;

                        // Time style does the reverse: the stored date is kept, and only its time
                        // of day is replaced by the parsed time.
                        case DateTimeEntryStyle.Time:
                            {
                                DateTime dtCurrent = FP.UnknownDate;
                                if (layoutValues.GetFieldIsPresent(fieldIndex))
                                {
                                    dtCurrent = layoutValues.GetDateTimeValue(fieldIndex);
                                }
                                DateTime dtDate = dtCurrent.Date;
                                layoutValues.SetDateTimeValue(fieldIndex, dtDate.Add(valueD.TimeOfDay));
                            }
                            break;

                        // Any other entry style stores the parsed DateTime unchanged.
                        default:
                            layoutValues.SetDateTimeValue(fieldIndex, valueD);
                            break;
                    }

                    return true;

                default:
                    // A value type outside these four cases is returned as an error, not thrown.
                    errorMessage = "unexpected value type = " + valueType.ToString();
                    return false;
            }
        }

        /// <summary>
        /// Maps a validation type to the noun used in validation messages. None and Text map to
        /// empty text, and any other value throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(FPValidationType value)
        {
            switch (value)
            {
                case FPValidationType.None:
                case FPValidationType.Text:

                    return "";

                case FPValidationType.Email:

                    return "Email";

                case FPValidationType.PositiveInteger:

                    return "Positive number";

                default:

                    throw new ArgumentOutOfRangeException(
                            "value",
                            "Unexpected validation type = " + value.ToString());
            }
        }

        /// <summary>
        /// Returns an error message, or null when the value passes or is not checked. Only TextBox
        /// controls are checked, with value cast to string. Static link labels return before
        /// GetDescription runs, but every other field still goes through GetDescription and so
        /// throws for an unsupported validation type.
        /// </summary>
        public static string ValidateLayoutField(LayoutField layoutField, object value, string errorPrefix)
        {
            if (layoutField.ControlType == FPControlType.StaticLinkLabel)
            {
                return null;
            }

            var validationType = (FPValidationType)(layoutField.ValidationType);

            var validationDescription = LayoutDataAccess.GetDescription(validationType);

            var controlType = layoutField.ControlType;

            switch (controlType)
            {
                case FPControlType.TextBox:

                    string answerError = null;

                    var text = (string)value;

                    // Empty optional text skips validation. Required fields are validated even
                    // when empty, so Common_Layout.Validate decides whether empty text is
                    // acceptable. The resulting message reads like prefix + "Value for 'Email' is
                    // not a valid Email."
                    if ((layoutField.Required == true) || (!string.IsNullOrEmpty(text)))
                    {
                        if (!Common_Layout.Validate(text, validationType))
                        {
                            answerError =
                                errorPrefix + "Value for '" + layoutField.Name +
                                "' is not a valid " + validationDescription + ".";
                        }
                    }

                    return answerError;

                default:

                    return null;
            } // switch
        }

        /// <summary>
        /// Collects errors as a flat list by calling the dictionary overload and appending each
        /// field's messages in the dictionary's enumeration order. The caller's list is appended
        /// to, not cleared.
        /// </summary>
        public static void GetLayoutValues(
            Dictionary<int, string> data,
            LayoutField[] layoutFields,
            EntityDictionary entityDictionary,
            CultureInfo culture,
            List<string> errors,
            ILayoutValues athleteLatestLayoutValues,
            ILayoutValues layoutValues,
            ILayoutValues oldLayoutValues,
            Dictionary<int, LayoutFieldRolePermissionLevel> fieldIdToRolePermissionLevel)
        {
            var errorDictionary = new Dictionary<int, List<string>>();

            GetLayoutValues(data, layoutFields, entityDictionary, culture, errorDictionary, athleteLatestLayoutValues, layoutValues, oldLayoutValues, fieldIdToRolePermissionLevel);

            foreach (var kvp in errorDictionary)
            {
                errors.AddRange(kvp.Value);
            }
        }


        /// <summary>
        /// Fills layoutValues from data, indexed by each field's position in layoutFields.
        /// layoutValues, oldLayoutValues and athleteLatestLayoutValues must all share that
        /// indexing. Only data-entry controls are processed, and errors are keyed by FieldId.
        /// </summary>
        public static void GetLayoutValues(
            Dictionary<int, string> data,
            LayoutField[] layoutFields,
            EntityDictionary entityDictionary,
            CultureInfo culture,
            Dictionary<int, List<string>> errors,
            ILayoutValues athleteLatestLayoutValues,
            ILayoutValues layoutValues,
            ILayoutValues oldLayoutValues,
            Dictionary<int, LayoutFieldRolePermissionLevel> fieldIdToRolePermissionLevel)
        {
            for (var i = 0; i < layoutFields.Length; i++)
            {
                var layoutField = layoutFields[i];

                if (LayoutField.ControlTypeIsDataEntryField(layoutField.ControlType))
                {
                    string rawData;

                    // Fields present in data are parsed. Fields missing from data leave
                    // layoutValues as they were, unless the latest-value default below applies.
                    if (data.TryGetValue(layoutField.FieldId, out rawData))
                    {
                        LayoutFieldRolePermissionLevel permissionLevel;

                        // A field is processed when there is no permission map, when its level is
                        // Full, or when the map has no entry for it. A field listed with any other
                        // level is skipped: it keeps its existing value and reports no error.
                        if (fieldIdToRolePermissionLevel == null || (fieldIdToRolePermissionLevel.TryGetValue(layoutField.FieldId, out permissionLevel) && permissionLevel == LayoutFieldRolePermissionLevel.Full) || !fieldIdToRolePermissionLevel.ContainsKey(layoutField.FieldId))
                        {
                            // Validation errors do not stop parsing, so one field can collect both
                            // a validation message and a parse message.
                            var internalErrorMessage = LayoutDataAccess.ValidateLayoutField(layoutField, rawData, "");

                            var layoutFieldErrors = new List<string>();

                            if (!string.IsNullOrEmpty(internalErrorMessage))
                            {
                                layoutFieldErrors.Add(internalErrorMessage);
                            }

                            // Empty input never reaches UpdateAssessmentField. A required field
                            // gets an error and keeps its existing value, while an optional field
                            // is marked absent.
                            if (string.IsNullOrEmpty(rawData))
                            {
                                // Nothing entered

                                if (layoutField.Required)
                                {
                                    // We have not entered anything so that's bad news
                                    layoutFieldErrors.Add("No value supplied for required field " + layoutFields[i].Name);
                                }
                                else
                                {
                                    // We have not entered anything so let's mark it so
                                    layoutValues.SetFieldIsPresent(i, false);
                                }
                            }
                            else
                            {
                                var errorMessage = LayoutDataAccess.UpdateAssessmentField(
                                    entityDictionary,
                                    layoutValues,
                                    layoutField,
                                    rawData,
                                    culture,
                                    oldLayoutValues,
                                    i);

                                if (!string.IsNullOrEmpty(errorMessage))
                                {
                                    layoutFieldErrors.Add(errorMessage);
                                }
                            }

                            if (layoutFieldErrors.Count > 0)
                            {
                                // Only fields with at least one message get an entry, and an
                                // existing entry for the same FieldId is replaced.
                                errors[layoutField.FieldId] = layoutFieldErrors;
                            }
                        }

                    }
                    else if (layoutField.LatestDefaultType == 300 && athleteLatestLayoutValues.GetFieldIsPresent(i))
                    {
                        // This branch runs when the field was not submitted, its LatestDefaultType
                        // is 300 and the athlete's latest values contain it; the latest value at
                        // the same index is then copied. athleteLatestLayoutValues is read
                        // whenever such an unsubmitted field occurs, so it must be non-null in
                        // that case. Value types other than these four copy nothing.
                        switch (layoutField.ValueType)
                        {
                            case FPValueType.Date:
                                layoutValues.SetDateTimeValue(i, athleteLatestLayoutValues.GetDateTimeValue(i));
                                break;

                            case FPValueType.Double:
                                layoutValues.SetDoubleValue(i, athleteLatestLayoutValues.GetDoubleValue(i));
                                break;

                            case FPValueType.Integer:
                                layoutValues.SetInt32Value(i, athleteLatestLayoutValues.GetInt32Value(i));
                                break;

                            case FPValueType.String:
                                layoutValues.SetStringValue(i, athleteLatestLayoutValues.GetStringValue(i));
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A follow-up tries the follow-up layout type first, then falls back to the standard type.
        /// LayoutType.Unknown means no default layout exists, and null is returned when neither
        /// type finds one. The action parameter is not used.
        /// </summary>
        public static Layout FindDefaultConsultationLayout(IDataAccess dal, ConsultationMedicalType consultationMedicalType, bool isFollowup, PageAction action, LayoutFieldIndex[] fieldIndexes)
        {
            // Only follow-ups try the follow-up layout type; other consultations go straight to
            // the standard type.
            if (isFollowup)
            {
                var layoutType = Consultation.GetDefaultConsultationLayoutType(consultationMedicalType, true/*isFollowup*/);

                if (layoutType != LayoutType.Unknown)
                {
                    // The first returned layout is used. An empty result falls through to the
                    // standard type.
                    var layouts = dal.FindMultiLayouts(new LayoutType[] { layoutType }, true/*consultationMode*/, false, false/*excludeProformas*/, fieldIndexes);

                    if (layouts.Length > 0)
                    {
                        return layouts[0];
                    }
                }
            }

            var layoutType2 = Consultation.GetDefaultConsultationLayoutType(consultationMedicalType, false/*isFollowup*/);

            if (layoutType2 != LayoutType.Unknown)
            {
                var layouts2 = dal.FindMultiLayouts(new LayoutType[] { layoutType2 }, true/*consultationMode*/, false/*selectFieldRoles*/, false/*excludeProfomas*/, fieldIndexes);

                if (layouts2.Length > 0)
                {
                    return layouts2[0];
                }
            }
            
            return null;
        }


        /// <summary>
        /// Maps a page action to the role-to-role access type that must be found. View needs View.
        /// Add, Copy, Edit and AddConsent need Edit for injury medical-event layouts and View for
        /// every other layout type. All other actions give Unknown.
        /// </summary>
        public static LayoutRole2RoleAccessType GetAccessType(PageAction action, LayoutType layoutType)
        {
            switch (action)
            {
                case PageAction.View:
                    return LayoutRole2RoleAccessType.View;
                    
                case PageAction.AddConsent:
                case PageAction.Edit:
                case PageAction.Add:
                case PageAction.Copy:
                    if (layoutType == LayoutType.MedicalEvent_Injury)
                    {
                        return LayoutRole2RoleAccessType.Edit;
                    }
                    else
                    {
                        return LayoutRole2RoleAccessType.View;
                    }
                    
                default:
                    return LayoutRole2RoleAccessType.Unknown;
            }
        }

        /// <summary>
        /// Medical layout types and entity-session layouts skip role-to-role checks, so
        /// GetCanAccessLayout grants access to them once the region test passes.
        /// </summary>
        public static bool SupportsRole2RoleSecurity(LayoutType layoutType)
        {
            var result = true;

            if (Layout.GetMedicalLayoutTypes().Contains(layoutType))
            {
                result = false;
            }
            else if (layoutType == LayoutType.EntitySession)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Entity-session layouts have no layout permissions, so GetCanAccessLayout grants them to
        /// every caller.
        /// </summary>
        public static bool SupportsLayoutPermissions(LayoutType layoutType)
        {
            var result = true;

            if (layoutType == LayoutType.EntitySession)
            {
                result = false;
            }

            return result;
        }


        /// <summary>
        /// Decides whether userId may perform pageAction on a layout about personId created by
        /// creatorId. The checks run in order and stop at the first grant: the about-me flags, then
        /// the created-by-me flags, then a combined region and role-to-role test. A null
        /// layoutPermission denies access whenever the layout type supports permissions.
        /// </summary>
        public static bool GetCanAccessLayout(int userId, int roleId, IList<int> myRegionIdWithDesc, int personId, ICollection<int> personRoleIds, ICollection<int> personRegionIds, PageAction pageAction, int layoutId, IList<LayoutRole2RoleAccess> role2roleAccess, LayoutPermission layoutPermission, int creatorId, LayoutType layoutType)
        {
            var result = false;

            if (SupportsLayoutPermissions(layoutType))
            {
                if (layoutPermission != null)
                {
                    var supportsRole2RoleSecurity = SupportsRole2RoleSecurity(layoutType);

                    var thisAccessType = GetAccessType(pageAction, layoutType);

                    // When the user is the subject, View needs CanViewIfAboutMe, Add also needs
                    // CanAdd, and Edit or Copy also need CanEditIfAboutMe. Any other action leaves
                    // result false here.
                    if (userId == personId)
                    {
                        switch (pageAction)
                        {
                            case PageAction.View:
                                result = layoutPermission.CanViewIfAboutMe;
                                break;
                            case PageAction.Add:
                                result = layoutPermission.CanViewIfAboutMe && layoutPermission.CanAdd;
                                break;
                            case PageAction.Edit:
                            case PageAction.Copy:
                                result = layoutPermission.CanViewIfAboutMe && layoutPermission.CanEditIfAboutMe;
                                break;
                        }
                    }

                    // Creator rights cover only View, Edit and Copy; Add by the creator falls
                    // through to the checks below.
                    if (!result && userId == creatorId)
                    {
                        switch (pageAction)
                        {
                            case PageAction.View:
                                result = layoutPermission.CanViewIfCreatedByMe;
                                break;

                            case PageAction.Edit:
                            case PageAction.Copy:
                                result = layoutPermission.CanEditIfCreatedByMe;
                                break;
                        }
                    }

                    if (!result) // not needed for 'editIfAboutMe' or 'viewIfAboutMe'
                    {
                        bool canAddIfMyRegion = false;
                        bool canAddIfOtherRegion = false;

                        // For Add with no subject (FP.UnknownId), CanAdd alone decides, and a
                        // grant skips the region test. With a subject, CanAdd must be set before
                        // either region flag is considered.
                        if (pageAction == PageAction.Add)
                        {
                            if (personId == FP.UnknownId)
                            {
                                result = layoutPermission.CanAdd;
                            }
                            else
                            {
                                if (layoutPermission.CanAdd)
                                {
                                    canAddIfMyRegion = layoutPermission.CanAddGroupsMyRegion; //can add if the layout permission has canAdd and any of the form owners personregions are in the logged on persons region
                                    canAddIfOtherRegion = layoutPermission.CanAddGroupsOtherRegions;
                                }
                            }
                        }
                        else if (pageAction == PageAction.View)
                        {
                            // For View and Edit, the region flags come straight from the matching
                            // view or edit permissions; the variable names say "add" but hold
                            // whichever action's flags apply. Copy and other actions set neither
                            // flag, so they fail the region test.
                            canAddIfMyRegion = layoutPermission.CanViewGroupsMyRegion;
                            canAddIfOtherRegion = layoutPermission.CanViewGroupsOtherRegions;
                        }
                        else if (pageAction == PageAction.Edit)
                        {
                            canAddIfMyRegion = layoutPermission.CanEditGroupsMyRegion;
                            canAddIfOtherRegion = layoutPermission.CanEditGroupsOtherRegions;
                        }

                        if (!result) // region test only
                        {
                            var regionTestPassed = false;

                            // The other-regions flag passes without looking at regions. The
                            // my-region flag passes only when some id in myRegionIdWithDesc is
                            // also in personRegionIds: my regions {3, 7} with person regions {7}
                            // pass, while person regions {5} fail.
                            if (canAddIfOtherRegion)
                            {
                                regionTestPassed = true;
                            }
                            else if (canAddIfMyRegion)
                            {
                                regionTestPassed = myRegionIdWithDesc.Any( x => personRegionIds.Contains(x));
                            }

                            if (regionTestPassed)
                            {
                                // With role-to-role security, a passed region test still needs an
                                // entry for this layout whose from-role is roleId, whose to-role
                                // is one of the subject's roles, and whose access type equals
                                // thisAccessType. A null list denies access.
                                if (supportsRole2RoleSecurity)
                                {
                                    if (role2roleAccess != null)
                                    {
                                        result = role2roleAccess.Any(
                                            x => x.LayoutId == layoutId && x.RoleFromId == roleId && personRoleIds.Contains(x.RoleToId) && x.AccessType == thisAccessType
                                        );
                                    }
                                }
                                else
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Layout types without layout permissions are open to every caller, whatever the
                // action.
                result = true;
            }

            return result;
        }

    }

}
