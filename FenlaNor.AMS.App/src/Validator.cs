/*
 * Turns raw typed layout-field values into AssessmentField records and checks a whole entry
 * against its layout. GetAssessmentFields walks the layout fields and hands each data-entry value
 * to UpdateAssessmentField. That method either maps a list selection through the EntityDictionary
 * to an entity ID, or parses the value by its value type through ParseAssessmentValue, and reports
 * problems as text rather than throwing. Validate is a separate pass: required-field presence,
 * layout type, person, date window, daily limit, expression rules over formula-filled values, then
 * media file extensions. The date and daily-limit checks are public and return an empty string
 * when they pass.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Xamarin.Core;
using System.Globalization;
using System.Linq;
using DalneTor.Utilities;
using DalneTor.Metadata;
using DalneTor.Core;
using System.IO;
using FenlaNor.AMS.SC;
using FenlaNor.AMS.AMSData.DataAccess;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Holds no state; every method works only on its arguments, plus the current clock for the
    /// date checks.
    /// </summary>
    public static class Validator
    {
        /// <summary>
        /// Returns the set of AssessmentFields keyed by layout field Id with entries from the origin dictionary of raw
        /// values and the layout field.
        /// </summary>
        /// <param name="layoutFieldIdToStringValue"></param>
        /// <param name="layoutFields"></param>
        /// <param name="entityDictionary"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public static AssessmentField[] GetAssessmentFields(Dictionary<int, TypedValue> layoutFieldIdToStringValue,
            IList<LayoutField> layoutFields, EntityDictionary entityDictionary, CultureInfo culture, List<string> errors)
        {
            // The result has one slot per layout field, in layout order. Slots for non-entry
            // controls, missing or null values, and empty values stay null, so callers must read
            // it by position and skip nulls.
            AssessmentField[] assessmentFields = new AssessmentField[layoutFields.Count];
            for (int i = 0; i < layoutFields.Count; i = checked(i + 1))
            {
                LayoutField layoutField = layoutFields[i];
                // Controls for which ControlTypeIsDataEntryField is false are skipped, and their
                // slot stays null.
                if (LayoutField.ControlTypeIsDataEntryField(layoutField.ControlType))
                {
                    TypedValue value;
                    // Values are looked up by the field's FieldId rather than by position, so the
                    // dictionary may hold values for only some of the fields.
                    if (layoutFieldIdToStringValue.TryGetValue(layoutField.FieldId, out value))
                    {
                        if (value != null)
                        {
                            AssessmentField field;
                            // A field can come back together with an error, for example when an
                            // entity value is not found. The field is therefore stored and the
                            // error collected independently. errors is only appended to and must
                            // not be null.
                            string error = UpdateAssessmentField(entityDictionary, out field, layoutField, value, culture);
                            // field is null when an empty value was supplied, so the Id is set
                            // only on a created field.
                            if (field != null)
                                field.Id = layoutField.FieldId;
                            assessmentFields[i] = field;
                            if (!string.IsNullOrEmpty(error))
                            {
                                errors.Add(error);
                            }
                        }
                    }
                }
            }
            return assessmentFields;
        }

        /// <summary>
        /// Returns an empty string on success or a message on failure, and always assigns
        /// assessmentField, which is null when no value was given. List-type controls treat
        /// rawValue.Int32Value as a key into the EntityDictionary table chosen by field.EntityType;
        /// every other control is parsed from text.
        /// </summary>
        public static string UpdateAssessmentField(EntityDictionary entityDictionary, out AssessmentField assessmentField, LayoutField field, TypedValue rawValue,
            CultureInfo culture)
        {
            string error = string.Empty;
            FPControlType controlType = field.ControlType;
            if (controlType == FPControlType.DropDownList || controlType == FPControlType.RadioButtonList ||
                controlType == FPControlType.AutoComplete || controlType == FPControlType.CheckBox)
            {
                // -1 marks the value as unresolved. Any successful lookup replaces it with the ID
                // from the found item, and an ID below zero would also be treated as not found by
                // the check further down.
                int fieldValueId = -1;
                // The raw value is read as an integer key whatever rawValue.Type is.
                int codeIndex = rawValue.Int32Value;
                switch (field.EntityType)
                {
                    case EntityType.CodeType:
                        // Code types need two lookups: the field's EntityId selects the code type,
                        // then codeIndex selects the code within it.
                        CodeTypeDictionaryItem codeTypeDictionaryItem;
                        Code code;
                        if (entityDictionary.CodeTypeDictionary.TryGetValue(field.EntityId, out codeTypeDictionaryItem) &&
                            codeTypeDictionaryItem.CodeDictionary.TryGetValue(codeIndex, out code))
                        {
                            fieldValueId = code.CodeId;
                        }
                        break;
                    // The remaining entity types are keyed directly by codeIndex in a single
                    // dictionary. The stored value is the ID taken from the found item, which need
                    // not equal the key.
                    case EntityType.Person:
                        PersonDictionaryItem personDictionaryItem;
                        if (entityDictionary.PersonDictionary.TryGetValue(codeIndex, out personDictionaryItem))
                        {
                            fieldValueId = personDictionaryItem.Person.PersonId;
                        }
                        break;
                    case EntityType.Camp:
                        Group camp;
                        if (entityDictionary.CampDictionary.TryGetValue(codeIndex, out camp))
                        {
                            fieldValueId = camp.GroupId;
                        }
                        break;
                    case EntityType.Group:
                        Group team;
                        if (entityDictionary.GroupDictionary.TryGetValue(codeIndex, out team))
                        {
                            fieldValueId = team.GroupId;
                        }
                        break;
                    case EntityType.GameAnalysisMatch:
                        GameAnalysisMatchDictionaryItem match;
                        if (entityDictionary.GameAnalysisMatchDictionary.TryGetValue(codeIndex, out match))
                        {
                            fieldValueId = match.Id;
                        }
                        break;
                    case EntityType.GameAnalysisClub:
                        GameAnalysisClubDictionaryItem club;
                        if (entityDictionary.GameAnalysisClubDictionary.TryGetValue(codeIndex, out club))
                        {
                            fieldValueId = club.Id;
                        }
                        break;
                    case EntityType.GameAnalysisPlayer:
                        DescriptionIdDictionaryItem player;
                        if (entityDictionary.GameAnalysisPlayerDictionary.TryGetValue(codeIndex, out player))
                        {
                            fieldValueId = player.Id;
                        }
                        break;

                    case EntityType.SCExercise:
                        SCExerciseDictionaryItem scExerciseDictionaryItem;
                        if (entityDictionary.SCExerciseDictionary.TryGetValue(codeIndex, out scExerciseDictionaryItem))
                        {
                            fieldValueId = scExerciseDictionaryItem.SCExercise.ExerciseId;
                        }
                        break;
                    case EntityType.InjuryCode:
                        InjuryCodeDictionaryItem injuryCodeDictionaryItem;
                        if (entityDictionary.InjuryCodeDictionary.TryGetValue(codeIndex, out injuryCodeDictionaryItem))
                        {
                            fieldValueId = injuryCodeDictionaryItem.Id;
                        }
                        break;
                    case EntityType.MedicalEvent:
                        MedicalEventDictionaryItem medicalEventDictionaryItem;
                        if (entityDictionary.MedicalEventDictionary.TryGetValue(codeIndex, out medicalEventDictionaryItem))
                        {
                            fieldValueId = medicalEventDictionaryItem.Id;
                        }
                        break;

                    // These types all use DescriptionIdDictionaryItem tables, so the inner switch
                    // only picks the table and a single lookup follows. Its default is reached
                    // only if a type is in this outer case list without a matching inner case.
                    case EntityType.Tournament:
                    case EntityType.TournamentType:
                    case EntityType.Region:
                    case EntityType.GameAnalysisSeason:
                    case EntityType.GameAnalysisSeries:
                    case EntityType.ConsultationGroup:
                    case EntityType.Surgery:
                        Dictionary<int, DescriptionIdDictionaryItem> descriptions;
                        switch (field.EntityType)
                        {
                            case EntityType.Tournament:
                                descriptions = entityDictionary.TournamentDictionary;
                                break;
                            case EntityType.TournamentType:
                                descriptions = entityDictionary.TournamentTypeDictionary;
                                break;
                            case EntityType.Region:
                                descriptions = entityDictionary.RegionDictionary;
                                break;
                            case EntityType.ConsultationGroup:
                                descriptions = entityDictionary.ConsultationGroupDictionary;
                                break;
                            case EntityType.Surgery:
                                descriptions = entityDictionary.SurgeonDictionary;
                                break;
                            case EntityType.GameAnalysisSeason:
                                descriptions = entityDictionary.SeasonDictionary;
                                break;
                            case EntityType.GameAnalysisSeries:
                                descriptions = entityDictionary.SeriesDictionary;
                                break;
                            default:
                                throw new InvalidOperationException("Unexpected entity type = " + field.EntityType.ToString());
                        }
                        DescriptionIdDictionaryItem item;
                        if (descriptions.TryGetValue(codeIndex, out item))
                        {
                            fieldValueId = item.Id;
                        }
                        break;

                    // An entity type not listed throws instead of returning an error string, so
                    // any new entity type used by a list control must be added here.
                    default:
                        throw new InvalidOperationException("Unsupported entity type = " + field.EntityType);
                }
                // Example: codeIndex 7 with no matching entry leaves fieldValueId at -1. If 7 is
                // not FP.UnknownId, the field is still created with IntegerValue -1 and an "entity
                // value not found" error. FP.UnknownId instead means no selection: the field is
                // null, with an error only when the field is required.
                if (fieldValueId < 0)
                {
                    if (codeIndex == FP.UnknownId)
                    {
                        if (field.Required)
                        {
                            error = "No value supplied for required field " + field.Name;
                        }
                        assessmentField = null;
                    }
                    else
                    {
                        // The field is kept even though the value is invalid, so
                        // GetAssessmentFields stores it alongside the error.
                        assessmentField = new AssessmentField();
                        assessmentField.IntegerValue = fieldValueId;
                        error = "Invalid value for field " + field.Name + " (entity value not found = " + rawValue.Int32Value.ToString() + ")";
                    }
                }
                else
                {
                    assessmentField = new AssessmentField();
                    assessmentField.IntegerValue = fieldValueId;
                }
            }
            else
            {

                // Control type decides the parse type. Some controls force a type, while text-like
                // and unlisted controls keep the layout's ValueType and fall back to String only
                // when it is Unknown.
                FPValueType valueType = field.ValueType;
                switch (field.ControlType)
                {
                    case FPControlType.TextBox:
                    case FPControlType.DataLabel:
                    case FPControlType.MaskedTextBox:
                        if (valueType == FPValueType.Unknown)
                            valueType = FPValueType.String; break;
                    case FPControlType.CheckBoxList:
                        valueType = FPValueType.String; break;
                    case FPControlType.DateBox:
                    case FPControlType.DatePicker:
                        valueType = FPValueType.Date; break;
                    case FPControlType.Integer:
                        valueType = FPValueType.Integer; break;
                    case FPControlType.Slider:
                        valueType = FPValueType.Integer; break;
                    case FPControlType.Weight:
                        valueType = FPValueType.Integer; break;
                    case FPControlType.Height:
                        valueType = FPValueType.Integer; break;
                    case FPControlType.Temperature:
                        // Temperature and Distance are kept as text, so only MaximumLength applies
                        // to them and no MinValue or MaxValue range check.
                        valueType = FPValueType.String; break;
                    case FPControlType.Distance:
                        valueType = FPValueType.String; break;
                    case FPControlType.Curvature:
                        valueType = FPValueType.Double; break;
                    default:
                        if (valueType == FPValueType.Unknown)
                            valueType = FPValueType.String;
                        break;
                }
                // A blank field is created up front; ParseAssessmentValue fills one of its value
                // properties.
                assessmentField = new AssessmentField();
                // Weight and Height skip parsing entirely. They return an empty AssessmentField
                // and no error, even when required and blank, so the Integer type chosen above has
                // no effect for them here.
                if (field.ControlType != FPControlType.Weight
                    && field.ControlType != FPControlType.Height
                    )
                {
                    string parseErrorMessage = "";
                    // Non-string values are first rendered as invariant text so that one parser
                    // handles every raw type.
                    string rawStringValue = GetStringValue(rawValue);
                    if (string.IsNullOrEmpty(rawStringValue))
                    {
                        if (field.Required)
                        {
                            error = "No value supplied for required field " + field.Name;
                        }
                        assessmentField = null;
                    }
                    else if (!ParseAssessmentValue(rawStringValue, field, valueType, assessmentField, ref parseErrorMessage,
                        rawValue.Type == FieldValueType.String ? culture : CultureInfo.InvariantCulture))
                    {
                        // Parse messages are wrapped with the field name, for example "Invalid
                        // value for field Age (less than minimum)".
                        error = "Invalid value for field " + field.Name + " (" + parseErrorMessage + ")";
                    }
                }
            }
            return error;
        }

        /// <summary>
        /// Returns null for any type not in the switch, which UpdateAssessmentField treats the same
        /// as an empty value.
        /// </summary>
        public static string GetStringValue(TypedValue value)
        {
            string stringValue = null;
            switch (value.Type)
            {
                case FieldValueType.Int32: stringValue = value.Int32Value.ToString(CultureInfo.InvariantCulture); break;
                case FieldValueType.String: stringValue = value.StringValue; break;
                // Dates use the invariant general format (month/day/year with time), which
                // ParseAssessmentValue reads back with the invariant culture.
                case FieldValueType.DateTime: stringValue = value.DateTimeValue.ToString(CultureInfo.InvariantCulture); break;
                case FieldValueType.Double: stringValue = value.DoubleValue.ToString(CultureInfo.InvariantCulture); break;
                case FieldValueType.Bool: stringValue = AlvoTix.CToYN(value.BoolValue).ToString(); break;
            }

            return stringValue;
        }

        /// <summary>
        /// Parses rawValue according to valueType into the matching property of assessmentField.
        /// Returns false with errorMessage set when the text cannot be parsed or breaks a layout
        /// limit; assessmentField is written only on success.
        /// </summary>
        private static bool ParseAssessmentValue(string rawValue, LayoutField layoutField, FPValueType valueType, AssessmentField assessmentField, ref string errorMessage, CultureInfo culture)
        {
            switch (valueType)
            {
                case FPValueType.String:
                case FPValueType.Memo:
                    {
                        string value = rawValue;
                        if (value == null) value = "";
                        // A MaximumLength of zero or less means no limit. Example: MaximumLength
                        // 10 rejects an 11-character value.
                        if (layoutField.MaximumLength > 0 && value.Length > layoutField.MaximumLength)
                        {
                            errorMessage = "length exceeds maximum";
                            return false;
                        }
                        assessmentField.StringValue = value;
                        return true;
                    }
                case FPValueType.Double:
                    {
                        double parsed;
                        // Accepts a sign, decimal point, exponent, group separators and
                        // surrounding white space, but not currency symbols or parentheses.
                        // Separator characters come from the culture passed in.
                        if (!double.TryParse(rawValue,
                            NumberStyles.AllowDecimalPoint
                            | NumberStyles.AllowExponent
                            | NumberStyles.AllowLeadingSign
                            | NumberStyles.AllowLeadingWhite
                            | NumberStyles.AllowThousands
                            | NumberStyles.AllowTrailingWhite,
                            culture, out parsed))
                        {
                            errorMessage = "could not parse as double";
                            return false;
                        }
                        else
                        {
                            // MinValue and MaxValue bound the value inclusively. Example: with
                            // MinValue 0 and MaxValue 10, both 0 and 10 pass and 10.5 fails as
                            // "more than maximum".
                            if (parsed < layoutField.MinValue)
                            {
                                errorMessage = "less than minimum";
                                return false;
                            }
                            if (parsed > layoutField.MaxValue)
                            {
                                errorMessage = "more than maximum";
                                return false;
                            }
                            assessmentField.FloatValue = parsed;
                            return true;
                        }
                    }
                case FPValueType.Integer:
                    {
                        int parsed;
                        // NumberStyles.Integer allows only surrounding white space and a leading
                        // sign, so "3.0" or "1,000" fails here even though the Double path would
                        // accept them.
                        if (!int.TryParse(rawValue,
                            NumberStyles.Integer, culture, out parsed))
                        {
                            errorMessage = "could not parse as integer";
                            return false;
                        }
                        else
                        {
                            // The same inclusive range as the Double case. It is checked after
                            // parsing so that out-of-range numbers are reported apart from parse
                            // failures.
                            if (parsed < layoutField.MinValue)
                            {
                                errorMessage = "less than minimum";
                                return false;
                            }
                            if (parsed > layoutField.MaxValue)
                            {
                                errorMessage = "more than maximum";
                                return false;
                            }
                            assessmentField.IntegerValue = parsed;
                            return true;
                        }
                    }
                case FPValueType.Date:
                    {
                        DateTime parsed;
                        // Date fields get no MinValue or MaxValue check; any date the culture can
                        // parse is accepted.
                        if (!DateTime.TryParse(rawValue,
                            culture,
                            DateTimeStyles.None, out parsed))
                        {
                            errorMessage = "could not parse as date";
                            return false;
                        }
                        else
                        {
                            assessmentField.DateTimeValue = parsed;
                            return true;
                        }
                    }
                // Any other value type fails, with the type named in the message.
                default:
                    {
                        errorMessage = "unexpected value type = " + valueType.ToString();
                        return false;
                    }
            }

        }

        /// <summary>
        /// Loops through all fields in the layout and makes sure they conform to the layout validation rules, and that 
        /// required values have been supplied.
        /// </summary>
        /// <param name="layoutFields"></param>
        /// <returns></returns>
        public static string[] Validate(UserContext userContext, int personId, DateTime date, IList<LayoutField> layoutFields, PageAction pageAction,
            IList<LayoutValidationRule> layoutValidationRules, Layout layout, EntityDictionary entityDictionary,
            int existingCountForPersonDate, ILayoutValues values, IExpressionFunctions externalFunctions,
            FormulaValuesDictionary formulaValuesDictionary, int entityId, Dictionary<int, MediaFile> layoutFieldIdToFile)
        {
            // Errors accumulate here. Most checks below return at once with the errors so far;
            // only the validation rules and file-extension checks add several messages before
            // returning.
            List<string> errors = new List<string>();
            for (int i = 0; i < layoutFields.Count; i = checked(i + 1))
            {
                LayoutField field = layoutFields[i];
                // Presence is checked by index i, so values must be ordered like layoutFields.
                // When values is null this step is skipped, and the null is reported later, after
                // the layout, person, date and daily-limit checks.
                if (field.Required)
                {
                    if (values != null && !values.GetFieldIsPresent(i))
                    {
                        errors.Add("No value supplied for required field " + field.Name);
                    }
                }
            }
            // Missing required values stop validation here, so rule expressions never run with
            // absent inputs.
            if (errors.Count > 0) 
                return errors.ToArray();
            List<LayoutType> assessmentLayoutTypes = new List<LayoutType>
            {
                LayoutType.Assessment, LayoutType.SportsCode, LayoutType.GameAnalysis, LayoutType.MedicalInformation
            };
            // Medical layout types are accepted along with assessment, SportsCode, game-analysis
            // and medical information layouts.
            assessmentLayoutTypes.AddRange(Layout.GetMedicalLayoutTypes());

            // layout.LayoutType is cast to the enum, so a number outside the accepted set fails
            // this check.
            if (!assessmentLayoutTypes.Contains((LayoutType)layout.LayoutType))
            {
                errors.Add("Invalid layout (not a supported layout type) = " + layout.LayoutId);
                return errors.ToArray();
            }
            // A person must be selected before the date and count checks run.
            if (personId == FP.UnknownId)
            {
                errors.Add("No person selected");
                return errors.ToArray();
            }
            // The date window applies only to these layout types; SportsCode layouts skip it. The
            // future check runs before the past check, and either failure returns at once.
            switch ((LayoutType)layout.LayoutType)
            {
                case LayoutType.Assessment:
                case LayoutType.InjuryAssessment:
                case LayoutType.MedicalAttention:
                case LayoutType.MedicalInformation:
                case LayoutType.IllnessAssessment:
                case LayoutType.TreatmentSummary:
                case LayoutType.TreatmentSession:
                case LayoutType.Referral:
                case LayoutType.PreparticipationExam:
                case LayoutType.Surgery:
                case LayoutType.Consultation:
                case LayoutType.Medication:
                case LayoutType.Rehabilitation:
                case LayoutType.GameAnalysis:
                case LayoutType.PlayerLoadGeneral:
                case LayoutType.PlayerLoadParticipation:
                case LayoutType.PlayerLoadCondition:
                case LayoutType.PlayerLoadWellness:
                    {
                        string futureDateDaysErrorMessage = ValidateFutureDateDays(date, layout);
                        if (!string.IsNullOrEmpty(futureDateDaysErrorMessage))
                        {
                            errors.Add(futureDateDaysErrorMessage);
                            return errors.ToArray();
                        }
                        string PastDateDaysErrorMessage = ValidatePastDateDays(date, layout);
                        if (!string.IsNullOrEmpty(PastDateDaysErrorMessage))
                        {
                            errors.Add(PastDateDaysErrorMessage);
                            return errors.ToArray();
                        }
                        break;
                    }
            }
            // Runs for every accepted layout type. It only rejects adds, so editing an existing
            // entry is never blocked by the daily limit.
            string maxAssessmentsPerDayErrorMessage = ValidateMaxAssessmentsPerDay(pageAction, layout, existingCountForPersonDate);
            if (!string.IsNullOrEmpty(maxAssessmentsPerDayErrorMessage))
            {
                errors.Add(maxAssessmentsPerDayErrorMessage);
                return errors.ToArray();
            }


            // A null values passed the required-field step, so it is caught here before formulas
            // and rules need it.
            if (values == null)
            {
                errors.Add("Field values not specified");
                return errors.ToArray();
            }

            // The name table lets rule expressions refer to field values; one of the two branches
            // below fills it.
            LayoutValueNameTable valueNameTable = new LayoutValueNameTable(layoutFields.ToArray(), entityDictionary, true);

            // Extra values come from formulaValuesDictionary for entityId and may be null or
            // empty. They are layered over the field values only when non-empty.
            Dictionary<string, ExpressionValue> extraValuesDictionary = FenlaNor.AMS.AMSData.CommonAMSHelpers.GetValuesDictionary(formulaValuesDictionary, entityId);
            int lookupDataCount;
            int[] fieldIndices;
            FPValueType[] valueTypes;
            Expression[] formulae;
            // When Prepare reports lookup data, OneRow receives the name table together with the
            // prepared formulae; otherwise the table is filled directly from values. Either way
            // the table is populated before any rule is evaluated.
            LayoutFormulae.PopulateFormulaValues_Prepare(layoutFields.ToArray(), externalFunctions,
out lookupDataCount, out fieldIndices, out valueTypes, out formulae);
            if (lookupDataCount > 0)
            {
                LayoutFormulae.PopulateFormulaValues_OneRow(values,
                    lookupDataCount, fieldIndices, valueTypes, formulae,
                    valueNameTable, extraValuesDictionary);
            }
            else
            {
                valueNameTable.PopulateWithValues(values);
            }
            IExpressionNameTable nameTable = valueNameTable;

            // Wrapping is skipped for a null or empty dictionary, so rules then read only the
            // field values.
            if (extraValuesDictionary != null)
            {
                if (extraValuesDictionary.Count > 0)
                    nameTable = new ExtraValuesNameTable(valueNameTable, extraValuesDictionary);
            }

            // Every rule runs even after one fails, so all rule messages are collected. A rule
            // that does not parse is skipped and never produces an error.
            foreach (LayoutValidationRule layoutValidationRule in layoutValidationRules)
            {
                Expression validationExpression = null;
                string parsingErrorText = "";
                if (Expression.TryParse(layoutValidationRule.Rule, externalFunctions, out validationExpression, out parsingErrorText))
                {
                    ExpressionValue value = ExpressionValue.Null;
                    try
                    {
                        // An exception during evaluation is discarded, and the rule is judged on
                        // ExpressionValue.Null instead.
                        value = validationExpression.Evaluate(nameTable);
                    }
                    catch (Exception)
                    {
                    }
                    if (value.Type == ExpressionValueType.Double)
                    {
                        // Booleans are numbers (1 and 0): only a result of false (0) fails the rule.
                        // Non-numeric results are ignored.
                        if (value.AsNullableDouble() == 0)
                        {
                            // The rule text is shown when no custom ErrorText is set: "Validation
                            // rule failed: " followed by the rule expression.
                            string errorText = layoutValidationRule.ErrorText;
                            if (string.IsNullOrEmpty(errorText))
                            {
                                errorText = "Validation rule failed: " + layoutValidationRule.Rule;
                            }
                            errors.Add(errorText);
                        }
                    }
                }
            }

            ///  Check that any attached media files do not have restricted file extensions
            List<string> errorMessages = GetFileExtensionValidationErrors(
                layoutFieldIdToFile.Values.Where(x => x != null).ToList(),
                userContext.GetStore()
                );
            // Null entries in layoutFieldIdToFile were filtered out above, but the dictionary and
            // userContext must themselves be non-null. File errors come after any rule errors in
            // the result.
            errors.AddRange(errorMessages);
            return errors.ToArray();
        }

        /// <summary>
        /// Checks each file's name only, with the directory stripped by Path.GetFileName, against
        /// the site parameters in store. Returns one prefixed message per rejected file, or an
        /// empty list when all pass.
        /// </summary>
        public static List<string> GetFileExtensionValidationErrors(IList<MediaFile> mediaFiles, SiteParametersContext store)
        {
            List<string> errors = new List<string>();
            foreach (var mediaFile in mediaFiles)
            {
                string fileName = Path.GetFileName(mediaFile.Path);
                string validationResult = FenlaNor.AMS.AMSData.DataAccess.StoredFileHelper.ValidateStoredFileExtension(fileName, store);
                if (!string.IsNullOrEmpty(validationResult))
                {
                    // Example: a rejected photo.exe gives "File photo.exe - " followed by the
                    // helper's message.
                    errors.Add("File " + fileName + " - " + validationResult);
                }
            }
            return errors;
        }
        /// <summary>
        /// Used when validating that an entered value is valid (for example for offline data entry)
        /// </summary>
        /// <param name="entityDictionary"></param>
        /// <param name="layoutField"></param>
        /// <param name="value"></param>
        /// <param name="foundEntityId"></param>
        /// <returns></returns>
        public static int GetCodeTypeFoundEntityId(FenlaNor.AMS.Layouts.EntityDictionary entityDictionary,
            LayoutField layoutField, object value, int foundEntityId)
        {
            // The indexer throws KeyNotFoundException when the field's EntityId has no code type,
            // unlike the TryGetValue lookups in UpdateAssessmentField.
            Code[] codeItems = entityDictionary.CodeTypeDictionary[layoutField.EntityId].Codes;
            int referenceValue;
            // The value is formatted invariantly and must parse as an integer that matches a
            // CodeId; otherwise the passed-in foundEntityId comes back unchanged. Example: value
            // 12 with a code whose CodeId is 12 returns 12, while "abc" returns foundEntityId.
            if (int.TryParse(string.Format(CultureInfo.InvariantCulture, "{0}", value),
                NumberStyles.Integer, CultureInfo.InvariantCulture, out referenceValue))
            {
                for (int i = 0; i < codeItems.Length; i = checked(i + 1))
                {
                    if (codeItems[i].CodeId == referenceValue)
                    {
                        foundEntityId = codeItems[i].CodeId;
                        break;
                    }
                }
            }
            else
            {
                var valueType = entityDictionary.CodeTypeDictionary[layoutField.EntityId].ValueType;
            }
            return foundEntityId;
        }
        /// <summary>
        /// A MaximumAssessmentsPerDay of zero or less turns the limit off. Example: with a limit of
        /// 2, adding when 2 entries exist fails with "No more than 2 assessments ...", while 1
        /// existing entry passes.
        /// </summary>
        public static string ValidateMaxAssessmentsPerDay(PageAction pageAction, Layout assessmentLayout, int existingAssessmentsForLayoutPersonDate)
        {
            string errorMessage = string.Empty;
            if (assessmentLayout.MaximumAssessmentsPerDay > 0 && pageAction == PageAction.Add
                && existingAssessmentsForLayoutPersonDate >= assessmentLayout.MaximumAssessmentsPerDay)
            {
                string limitText = null;
                // Singular wording for a limit of one.
                if (assessmentLayout.MaximumAssessmentsPerDay == 1)
                    limitText = "1 assessment";
                else
                {
                    limitText = assessmentLayout.MaximumAssessmentsPerDay.ToString() + " assessments";
                }

                errorMessage = "No more than " + limitText + " can be entered per person per day for layout " +
                    LayoutHelper.GetName(assessmentLayout);
            }
            return errorMessage;
        }

        /// <summary>
        /// A negative AllowFutureDateDays turns the check off. Otherwise the limit is Now plus
        /// AllowFutureDateDays + 1 days, compared including the time of day. Example: at 10:00 with
        /// AllowFutureDateDays 0, dates up to 10:00 tomorrow pass, so midnight tomorrow is
        /// accepted.
        /// </summary>
        public static string ValidateFutureDateDays(DateTime assessmentDate, Layout assessmentLayout)
        {
            string errorMessage = string.Empty;
            if (assessmentLayout.AllowFutureDateDays >= 0)
            {
                if (DateTime.Compare(assessmentDate, DateTime.Now.AddDays(checked(assessmentLayout.AllowFutureDateDays + 1))) > 0)
                {
                    // The message shows DateTime.Today, the local date where this code runs.
                    errorMessage = "Unexpected entry date (out of range) = " + assessmentDate.ToString("yyyy-MM-dd")
                        + " (server date = " + DateTime.Today.ToString("yyyy-MM-dd") + ")";
                }
            }
            return errorMessage;
        }

        /// <summary>
        /// A negative AllowPastDateDays turns the check off. Otherwise dates earlier than Now minus
        /// AllowPastDateDays + 1 days fail. Example: at 10:00 with AllowPastDateDays 0, yesterday
        /// from 10:00 onward passes, and midnight yesterday fails.
        /// </summary>
        public static string ValidatePastDateDays(DateTime assessmentDate, Layout assessmentLayout)
        {
            string errorMessage = string.Empty;
            if (assessmentLayout.AllowPastDateDays >= 0)
            {
                // checked makes an AllowPastDateDays of int.MaxValue throw OverflowException when
                // 1 is added, instead of wrapping.
                if (DateTime.Compare(assessmentDate, DateTime.Now.AddDays(checked(0 - ((assessmentLayout.AllowPastDateDays + 1))))) < 0)
                {
                    errorMessage = "Unexpected entry date (out of range) = " + assessmentDate.ToString("yyyy-MM-dd")
                        + " (server date = " + DateTime.Today.ToString("yyyy-MM-dd") + ")";
                }
            }
            return errorMessage;
        }

        /// <summary>
        /// Takes an object instead of a string. Each case formats rawValue with the invariant
        /// culture and parses it the same way, so no caller culture is involved. A null rawValue
        /// formats to an empty string, which passes the String case and fails the numeric and date
        /// cases. Memo is not handled here and falls to the default error.
        /// </summary>
        private static bool ParseAssessmentValue(object rawValue, LayoutField layoutField, FPValueType valueType, AssessmentField assessmentField, ref string errorMessage)
        {
            switch (valueType)
            {
                case FPValueType.String:
                    {
                        string value = string.Format(CultureInfo.InvariantCulture, "{0}", rawValue);
                        if (value == null) value = "";
                        if (layoutField.MaximumLength > 0 && value.Length > layoutField.MaximumLength)
                        {
                            errorMessage = "length exceeds maximum";
                            return false;
                        }
                        assessmentField.StringValue = value;
                        return true;
                    }
                case FPValueType.Double:
                    {
                        double parsed;
                        if (!double.TryParse(
                            string.Format(CultureInfo.InvariantCulture, "{0}", rawValue),
                            NumberStyles.AllowDecimalPoint
                            | NumberStyles.AllowExponent
                            | NumberStyles.AllowLeadingSign
                            | NumberStyles.AllowLeadingWhite
                            | NumberStyles.AllowThousands
                            | NumberStyles.AllowTrailingWhite,
                            CultureInfo.InvariantCulture, out parsed))
                        {
                            errorMessage = "could not parse as double";
                            return false;
                        }
                        else
                        {
                            if (parsed < layoutField.MinValue)
                            {
                                errorMessage = "less than minimum";
                                return false;
                            }
                            if (parsed > layoutField.MaxValue)
                            {
                                errorMessage = "more than maximum";
                                return false;
                            }
                            assessmentField.FloatValue = parsed;
                            return true;
                        }
                    }
                case FPValueType.Integer:
                    {
                        int parsed;
                        if (!int.TryParse(
                            string.Format(CultureInfo.InvariantCulture, "{0}", rawValue),
                            NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
                        {
                            errorMessage = "could not parse as integer";
                            return false;
                        }
                        else
                        {
                            if (parsed < layoutField.MinValue)
                            {
                                errorMessage = "less than minimum";
                                return false;
                            }
                            if (parsed > layoutField.MaxValue)
                            {
                                errorMessage = "more than maximum";
                                return false;
                            }
                            assessmentField.IntegerValue = parsed;
                            return true;
                        }
                    }
                case FPValueType.Date:
                    {
                        DateTime parsed;
                        if (!DateTime.TryParse(
                            string.Format(CultureInfo.InvariantCulture, "{0}", rawValue),
                            CultureInfo.InvariantCulture,
                            DateTimeStyles.None, out parsed))
                        {
                            errorMessage = "could not parse as date";
                            return false;
                        }
                        else
                        {
                            assessmentField.DateTimeValue = parsed;
                            return true;
                        }
                    }
                default:
                    {
                        errorMessage = "unexpected value type = " + valueType.ToString();
                        return false;
                    }
            }
        }
    }
}
