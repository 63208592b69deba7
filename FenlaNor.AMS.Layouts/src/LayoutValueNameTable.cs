/*
 * Turns the fields of a layout into named values that an expression evaluator can read by field
 * name. The constructor walks the layout fields once and gives a value slot only to those whose
 * control type and value type carry data. For each slot it records the layout index, a default
 * value and the field name. The populate methods then fill the slots from an ILayoutValues source,
 * translating stored entity ids into display text through the EntityDictionary. GetValue serves
 * the current slot contents to expressions. The constructor must finish before any populate call,
 * since it sizes and first fills the slot arrays.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
    /// <summary>
    /// Name table over one fixed layout: slot arrays are built once in the constructor and only
    /// their contents change afterwards, so the same instance can be refilled record after record
    /// with PopulateWithValues or PopulateOneValue.
    /// </summary>
    public sealed class LayoutValueNameTable : IExpressionNameTable
    {
        /// <summary>
        /// All layout fields in layout order; a position in this array is the layoutFieldIndex that
        /// ILayoutValues getters and the populate methods take.
        /// </summary>
        private readonly LayoutField[] _layoutFields;
        /// <summary>
        /// Source of every id-to-text translation, used both for defaults in the constructor and
        /// for stored values when populating.
        /// </summary>
        private readonly EntityDictionary _entityDictionary;
        /// <summary>
        /// Maps value index to layout index, filled in ascending layout order and then trimmed, so
        /// it stays sorted and PopulateOneValue can binary-search it.
        /// </summary>
        private readonly int[] _valueFieldIndexes;
        /// <summary>
        /// Parallel to _valueFieldIndexes: the value a slot holds when its field is absent or
        /// before any populate call; never null after construction, because a missing default
        /// becomes ExpressionValue.Null.
        /// </summary>
        private readonly ExpressionValue[] _defaultValues;
        /// <summary>
        /// Field name to value index, compared case-insensitively, so "Weight" and "WEIGHT" reach
        /// the same slot.
        /// </summary>
        private readonly Dictionary<string, int> _nameToValueIndex;

        /// <summary>
        /// Current value per slot, parallel to _defaultValues; slots are replaced by the populate
        /// methods and handed out as is by GetValue.
        /// </summary>
        private ExpressionValue[] _values;

        /// <summary>
        /// Builds the slots from the layout. useNullAsDefault only suppresses defaults that are
        /// parsed from DefaultStringValue (Manikin, numeric Integer/MinSec, DatePicker/DateTime);
        /// string, checkbox and entity defaults are set regardless. Example: with five fields where
        /// only fields 1 and 3 carry data, _valueFieldIndexes ends as [1, 3] and the names of
        /// fields 1 and 3 map to 0 and 1.
        /// </summary>
        public LayoutValueNameTable(LayoutField[] layoutFields, EntityDictionary entityDictionary, bool useNullAsDefault)
        {
            _layoutFields = layoutFields;
            _entityDictionary = entityDictionary;
            // Both arrays are sized for the worst case of every field getting a slot and are
            // shrunk to the real count at the end.
            _valueFieldIndexes = new int[layoutFields.Length];
            _defaultValues = new ExpressionValue[layoutFields.Length];
            _nameToValueIndex = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            // Next free slot index while scanning, and the final slot count once the loop ends.
            int valueFieldCount = 0;
            for (int layoutFieldIndex = 0; layoutFieldIndex < layoutFields.Length; layoutFieldIndex++)
            {
                string fieldName = layoutFields[layoutFieldIndex].Name;
                // A field with a null or empty name gets no slot at all, so it can neither be read
                // by name nor populated.
                if (!String.IsNullOrEmpty(fieldName))
                {
                    // fetchRequired decides whether the field gets a slot; a default still null
                    // after the switch is stored as ExpressionValue.Null.
                    bool fetchRequired = false;
                    ExpressionValue defaultExpressionValue = null;

                    switch (layoutFields[layoutFieldIndex].ControlType)
                    {
                        case FPControlType.Manikin:
                            double manikinValue;
                            // The default is used only when it parses as a double; unparsable
                            // text, or useNullAsDefault, leaves the default null but the field
                            // still gets a slot.
                            if (!useNullAsDefault && double.TryParse(layoutFields[layoutFieldIndex].DefaultStringValue, out manikinValue))
                            {
                                defaultExpressionValue = ExpressionValue.Create(manikinValue);
                            }
                            fetchRequired = true;
                            break;
                        case FPControlType.Integer:
                        case FPControlType.MinSec:
                            // Only these four value types give an Integer or MinSec field a slot;
                            // any other value type falls through with fetchRequired false.
                            switch (layoutFields[layoutFieldIndex].ValueType)
                            {
                                case FPValueType.Numeric:
                                case FPValueType.ShortId:
                                    double integerValue;
                                    if (!useNullAsDefault && double.TryParse(layoutFields[layoutFieldIndex].DefaultStringValue, out integerValue))
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(integerValue);
                                    }
                                    fetchRequired = true;
                                    break;
                                case FPValueType.AlphaNumeric:
                                case FPValueType.LongId:
                                    // Text-like value types take the default string unparsed, even
                                    // when useNullAsDefault is set.
                                    defaultExpressionValue = ExpressionValue.Create(layoutFields[layoutFieldIndex].DefaultStringValue);
                                    fetchRequired = true;
                                    break;
                            }
                            break;
                        case FPControlType.CheckBox:
                            switch (layoutFields[layoutFieldIndex].ValueType)
                            {
                                case FPValueType.AlphaNumeric:
                                case FPValueType.LongId:
                                    // A checkbox default becomes 1.0 or 0.0 so expressions can do
                                    // arithmetic on it; the same encoding is used when populating,
                                    // so default and stored values compare alike.
                                    if (layoutFields[layoutFieldIndex].DefaultBooleanValue)
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(1.0);
                                    }
                                    else
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(0.0);
                                    }
                                    fetchRequired = true;
                                    break;
                            }
                            break;
                        case FPControlType.MatchPicker:
                        {
                            // DefaultEntityValue holds a match id; an id not in the dictionary
                            // leaves the default null, which later becomes ExpressionValue.Null.
                            int gameAnalysisMatchId = layoutFields[layoutFieldIndex].DefaultEntityValue;
                            if (_entityDictionary.GameAnalysisMatchDictionary.TryGetValue(gameAnalysisMatchId, out GameAnalysisMatchDictionaryItem gameAnalysisMatchItem))
                            {
                                defaultExpressionValue = ExpressionValue.Create(gameAnalysisMatchItem.Description);
                            }
                            fetchRequired = true;
                            break;
                        }
                        case FPControlType.PersonPicker:
                        {
                            int personId = layoutFields[layoutFieldIndex].DefaultEntityValue;
                            if (entityDictionary.PersonDictionary.TryGetValue(personId, out PersonDictionaryItem personItem))
                            {
                                // Person text is built as last name, comma, space, first name;
                                // PopulateOneValue builds the same form, so a default and a
                                // fetched person look identical to expressions.
                                defaultExpressionValue = ExpressionValue.Create(personItem.Person.LastName + ", " + personItem.Person.FirstName);
                            }
                            fetchRequired = true;
                            break;
                        }
                        case FPControlType.DropDownList:
                        case FPControlType.RadioButtonList:
                        case FPControlType.ComboWithAdd:
                            // Entity types not listed here, such as Camp, Group and SCExercise,
                            // get no default but still get a slot, because fetchRequired is set
                            // after this switch for every list-style control.
                            switch (layoutFields[layoutFieldIndex].EntityType)
                            {
                                case EntityType.CodeType:
                                    // For code types the field's EntityId names the code type,
                                    // while DefaultEntityValue names the code within it; both
                                    // lookups must succeed for a default.
                                    int codeTypeId = layoutFields[layoutFieldIndex].EntityId;
                                    if (_entityDictionary.CodeTypeDictionary.TryGetValue(codeTypeId, out CodeTypeDictionaryItem codeTypeItem))
                                    {
                                        int codeId = layoutFields[layoutFieldIndex].DefaultEntityValue;
                                        if (codeTypeItem.CodeDictionary.TryGetValue(codeId, out Code code))
                                        {
                                            // The code type's own ValueType picks which member of
                                            // the code becomes the value; any other value type
                                            // leaves the default null.
                                            switch (codeTypeItem.ValueType)
                                            {
                                                case FPValueType.ShortId:
                                                    defaultExpressionValue = ExpressionValue.Create(code.IntegerValue);
                                                    break;
                                                case FPValueType.Numeric:
                                                    defaultExpressionValue = ExpressionValue.Create(code.FloatValue);
                                                    break;
                                                case FPValueType.AlphaNumeric:
                                                    defaultExpressionValue = ExpressionValue.Create(code.Text);
                                                    break;
                                            }
                                        }
                                    }
                                    break;
                                case EntityType.InjuryCode:
                                {
                                    int injuryCodeId = layoutFields[layoutFieldIndex].DefaultEntityValue;
                                    if (_entityDictionary.InjuryCodeDictionary.TryGetValue(injuryCodeId, out InjuryCodeDictionaryItem injuryCodeItem))
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(injuryCodeItem.Description);
                                    }
                                    break;
                                }
                                case EntityType.Person:
                                {
                                    int personId = layoutFields[layoutFieldIndex].DefaultEntityValue;
                                    if (entityDictionary.PersonDictionary.TryGetValue(personId, out PersonDictionaryItem personItem))
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(personItem.Person.LastName + ", " + personItem.Person.FirstName);
                                    }
                                    break;
                                }
                                case EntityType.GameAnalysisMatch:
                                {
                                    int gameAnalysisMatchId = layoutFields[layoutFieldIndex].DefaultEntityValue;
                                    if (_entityDictionary.GameAnalysisMatchDictionary.TryGetValue(gameAnalysisMatchId, out GameAnalysisMatchDictionaryItem gameAnalysisMatchItem))
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(gameAnalysisMatchItem.Description);
                                    }
                                    break;
                                }
                                case EntityType.Tournament:
                                case EntityType.ConsultationGroup:
                                case EntityType.Consultant:
                                case EntityType.Region:
                                case EntityType.TournamentType:
                                case EntityType.GameAnalysisSeason:
                                case EntityType.GameAnalysisSeries:
                                {
                                    int id = layoutFields[layoutFieldIndex].DefaultEntityValue;
                                    Dictionary<int, DescriptionIdDictionaryItem> itemDictionary;
                                    // This inner switch must list exactly the same seven entity
                                    // types as the case labels above it; adding a label above
                                    // without a dictionary here reaches the throw.
                                    switch (layoutFields[layoutFieldIndex].EntityType)
                                    {
                                        case EntityType.Tournament:
                                            itemDictionary = _entityDictionary.TournamentDictionary;
                                            break;
                                        case EntityType.TournamentType:
                                            itemDictionary = _entityDictionary.TournamentTypeDictionary;
                                            break;
                                        case EntityType.Region:
                                            itemDictionary = _entityDictionary.RegionDictionary;
                                            break;
                                        case EntityType.Consultant:
                                            itemDictionary = _entityDictionary.ConsultantDictionary;
                                            break;
                                        case EntityType.ConsultationGroup:
                                            itemDictionary = _entityDictionary.ConsultationGroupDictionary;
                                            break;
                                        case EntityType.GameAnalysisSeason:
                                            itemDictionary = _entityDictionary.SeasonDictionary;
                                            break;
                                        case EntityType.GameAnalysisSeries:
                                            itemDictionary = _entityDictionary.SeriesDictionary;
                                            break;
                                        default:
                                            throw new InvalidOperationException("Unexpected entity type = " + layoutFields[layoutFieldIndex].EntityType.ToString());
                                    }
                                    if (itemDictionary.TryGetValue(id, out DescriptionIdDictionaryItem item))
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(item.Description);
                                    }
                                    break;
                                }
                                case EntityType.MedicalEvent:
                                {
                                    int medicalEventId = layoutFields[layoutFieldIndex].DefaultEntityValue;
                                    if (_entityDictionary.MedicalEventDictionary.TryGetValue(medicalEventId, out MedicalEventDictionaryItem medicalEventItem))
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(medicalEventItem.Description);
                                    }
                                    break;
                                }
                                case EntityType.GameAnalysisClub:
                                {
                                    int gameAnalysisClubId = layoutFields[layoutFieldIndex].DefaultEntityValue;
                                    if (_entityDictionary.GameAnalysisClubDictionary.TryGetValue(gameAnalysisClubId, out GameAnalysisClubDictionaryItem gameAnalysisClubItem))
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(gameAnalysisClubItem.Description);
                                    }
                                    break;
                                }
                                case EntityType.GameAnalysisPlayer:
                                {
                                    int gameAnalysisPlayerId = layoutFields[layoutFieldIndex].DefaultEntityValue;
                                    if (_entityDictionary.GameAnalysisPlayerDictionary.TryGetValue(gameAnalysisPlayerId, out DescriptionIdDictionaryItem gameAnalysisPlayerItem))
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(gameAnalysisPlayerItem.Description);
                                    }
                                    break;
                                }
                                case EntityType.SCType:
                                {
                                    int scTypeId = layoutFields[layoutFieldIndex].DefaultEntityValue;
                                    if (_entityDictionary.SCTypeDictionary.TryGetValue(scTypeId, out SCType scType))
                                    {
                                        defaultExpressionValue = ExpressionValue.Create(scType.Name);
                                    }
                                    break;
                                }
                            }
                            fetchRequired = true;
                            break;
                        case FPControlType.DatePicker:
                        case FPControlType.DateTime:
                            if (!useNullAsDefault)
                            {
                                // The default text is tried first with the invariant culture and,
                                // only if that fails, with the current culture; text neither can
                                // read leaves the default null.
                                if (DateTime.TryParse(layoutFields[layoutFieldIndex].DefaultStringValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime defaultDateTime) ||
                                    DateTime.TryParse(layoutFields[layoutFieldIndex].DefaultStringValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out defaultDateTime))
                                {
                                    defaultExpressionValue = ExpressionValue.Create(defaultDateTime);
                                }
                            }
                            fetchRequired = true;
                            break;
                        case FPControlType.ImageCommentSelector:
                            // An image comment selector starts as an empty string rather than
                            // Null, and keeps it whenever PopulateOneValue cannot resolve the
                            // stored text.
                            defaultExpressionValue = ExpressionValue.Create("");
                            fetchRequired = true;
                            break;
                        case FPControlType.Numeric:
                        case FPControlType.TimePicker:
                            // Numeric and TimePicker fields never get a default here, so their
                            // slot starts as ExpressionValue.Null; value types outside this list
                            // get no slot.
                            switch (layoutFields[layoutFieldIndex].ValueType)
                            {
                                case FPValueType.Numeric:
                                case FPValueType.ShortId:
                                case FPValueType.AlphaNumeric:
                                case FPValueType.Date:
                                case FPValueType.LongId:
                                    fetchRequired = true;
                                    break;
                            }
                            break;
                        // These control types carry no value an expression can use, so they get no
                        // slot and their names resolve to Null in GetValue.
                        case FPControlType.Button:
                        case FPControlType.DataGrid:
                        case FPControlType.Image:
                        case FPControlType.Label:
                        case FPControlType.Line:
                        case FPControlType.ManualModification:
                        case FPControlType.Memo:
                        case FPControlType.Panel:
                        case FPControlType.Text:
                        case FPControlType.TextList:
                        case FPControlType.VideoAnnotator:
                        case FPControlType.VideoList:
                            break;
                    }

                    if (fetchRequired)
                    {
                        // Slots are appended in ascending layoutFieldIndex order, which keeps
                        // _valueFieldIndexes sorted for the binary search in PopulateOneValue.
                        _valueFieldIndexes[valueFieldCount] = layoutFieldIndex;
                        if (defaultExpressionValue == null)
                        {
                            defaultExpressionValue = ExpressionValue.Null;
                        }
                        _defaultValues[valueFieldCount] = defaultExpressionValue;
                        // The indexer overwrites, so when two fields share a name (ignoring case)
                        // the later field wins GetValue; the earlier field's slot is still filled
                        // but no longer reachable by name.
                        _nameToValueIndex[fieldName] = valueFieldCount;
                        valueFieldCount++;
                    }
                }
            }
            // Trims the arrays to the slots actually used; with no qualifying fields all three end
            // up empty and GetValue always returns Null.
            Array.Resize(ref _valueFieldIndexes, valueFieldCount);
            Array.Resize(ref _defaultValues, valueFieldCount);
            _values = new ExpressionValue[valueFieldCount];

            // Fills the slots at once so that GetValue returns defaults even if no populate method
            // is ever called.
            PopulateWithDefaultValues();
        }

        /// <summary>
        /// Resets every slot to its field's default, storing the result of Clone on each default
        /// rather than the default object itself, so the stored defaults are not the objects handed
        /// out by GetValue after this call.
        /// </summary>
        public void PopulateWithDefaultValues()
        {
            for (int i = 0; i < _values.Length; i++)
            {
                _values[i] = _defaultValues[i].Clone();
            }
        }

        /// <summary>
        /// Refills every slot from one record, visiting slots in value-index order; each slot first
        /// reverts to its default, so nothing from a previous record survives.
        /// </summary>
        public void PopulateWithValues(ILayoutValues values)
        {
            for (int valueIndex = 0; valueIndex < _valueFieldIndexes.Length; valueIndex++)
            {
                int layoutFieldIndex = _valueFieldIndexes[valueIndex];
                PopulateOneValue(layoutFieldIndex, values, valueIndex);
            }
        }

        /// <summary>
        /// Refreshes the single slot of the field at layoutFieldIndex, as returned by
        /// FindLayoutFieldIndex; a field without a slot is silently ignored.
        /// </summary>
        public void PopulateOneValue(int layoutFieldIndex, ILayoutValues values)
        {
            // Correct only because _valueFieldIndexes is sorted ascending. Example: with [1, 3],
            // index 3 gives value index 1, while index 2 gives a negative result and nothing
            // happens.
            int valueIndex = Array.BinarySearch(_valueFieldIndexes, layoutFieldIndex);
            if (valueIndex >= 0)
            {
                PopulateOneValue(layoutFieldIndex, values, valueIndex);
            }
        }

        /// <summary>
        /// Shared worker for both populate paths: resets the slot to its default, then, if the
        /// record holds the field, replaces it by reading with the getter that matches the control
        /// and value type.
        /// </summary>
        private void PopulateOneValue(int layoutFieldIndex, ILayoutValues values, int valueIndex)
        {
            // Unlike PopulateWithDefaultValues this stores the default object itself, not a clone.
            _values[valueIndex] = _defaultValues[valueIndex];

            // A field absent from the record keeps its default; only a present field is read.
            if (values.GetFieldIsPresent(layoutFieldIndex))
            {
                switch (_layoutFields[layoutFieldIndex].ControlType)
                {
                    case FPControlType.DateTime:
                    case FPControlType.DatePicker:
                        // Date controls are read as DateTime whatever their value type.
                        _values[valueIndex] = ExpressionValue.Create(values.GetDateTimeValue(layoutFieldIndex));
                        break;
                    // For these control types a present value is not read, so the slot keeps its
                    // default.
                    case FPControlType.Button:
                    case FPControlType.DataGrid:
                    case FPControlType.Label:
                    case FPControlType.Line:
                    case FPControlType.ManualModification:
                    case FPControlType.Memo:
                    case FPControlType.Panel:
                    case FPControlType.Text:
                    case FPControlType.TextList:
                    case FPControlType.VideoAnnotator:
                    case FPControlType.VideoList:
                        break;
                    case FPControlType.MatchPicker:
                    {
                        // Starts at Null rather than the default, so a present but unknown match
                        // id yields Null, not the field's default.
                        ExpressionValue gameAnalysisMatchValue = ExpressionValue.Null;
                        int gameAnalysisMatchId = values.GetInt32Value(layoutFieldIndex);
                        if (_entityDictionary.GameAnalysisMatchDictionary.TryGetValue(gameAnalysisMatchId, out GameAnalysisMatchDictionaryItem gameAnalysisMatchItem))
                        {
                            gameAnalysisMatchValue = ExpressionValue.Create(gameAnalysisMatchItem.Description);
                        }
                        _values[valueIndex] = gameAnalysisMatchValue;
                        break;
                    }
                    case FPControlType.Image:
                        _values[valueIndex] = ExpressionValue.Create(values.GetStringValue(layoutFieldIndex));
                        break;
                    case FPControlType.PersonPicker:
                    {
                        // As with matches, a present person id missing from the dictionary yields
                        // Null rather than the default.
                        ExpressionValue personValue = ExpressionValue.Null;
                        int personId = values.GetInt32Value(layoutFieldIndex);
                        if (_entityDictionary.PersonDictionary.TryGetValue(personId, out PersonDictionaryItem personItem))
                        {
                            personValue = ExpressionValue.Create(personItem.Person.LastName + ", " + personItem.Person.FirstName);
                        }
                        _values[valueIndex] = personValue; 
                        break;
                    }
                    case FPControlType.DropDownList:
                    case FPControlType.RadioButtonList:
                    case FPControlType.ComboWithAdd:
                        // Same rule for list-style controls: the slot becomes Null unless the
                        // stored id is found, and entity types not handled below also leave Null.
                        ExpressionValue entityValue = ExpressionValue.Null;

                        switch (_layoutFields[layoutFieldIndex].EntityType)
                        {
                            case EntityType.CodeType:
                                // The code type comes from the field definition, while the code id
                                // comes from the record, mirroring the constructor's use of
                                // DefaultEntityValue.
                                int codeTypeId = _layoutFields[layoutFieldIndex].EntityId;

                                if (_entityDictionary.CodeTypeDictionary.TryGetValue(codeTypeId, out CodeTypeDictionaryItem codeTypeItem))
                                {
                                    int codeId = values.GetInt32Value(layoutFieldIndex);

                                    if (codeTypeItem.CodeDictionary.TryGetValue(codeId, out Code code))
                                    {
                                        switch (codeTypeItem.ValueType)
                                        {
                                            case FPValueType.ShortId:
                                                entityValue = ExpressionValue.Create(code.IntegerValue);
                                                break;
                                            case FPValueType.Numeric:
                                                entityValue = ExpressionValue.Create(code.FloatValue);
                                                break;
                                            case FPValueType.AlphaNumeric:
                                                entityValue = ExpressionValue.Create(code.Text);
                                                break;
                                        }
                                    }
                                }
                                break;
                            case EntityType.InjuryCode:
                            {
                                int injuryCodeId = values.GetInt32Value(layoutFieldIndex);
                                if (_entityDictionary.InjuryCodeDictionary.TryGetValue(injuryCodeId, out InjuryCodeDictionaryItem injuryCodeItem))
                                {
                                    entityValue = ExpressionValue.Create(injuryCodeItem.Description);
                                }
                                break;
                            }
                            case EntityType.Person:
                            {
                                int personId = values.GetInt32Value(layoutFieldIndex);
                                if (_entityDictionary.PersonDictionary.TryGetValue(personId, out PersonDictionaryItem personItem))
                                {
                                    entityValue = ExpressionValue.Create(personItem.Person.LastName + ", " + personItem.Person.FirstName);
                                }
                                break;
                            }
                            // Camp and Group are resolved only here; the constructor gives such
                            // fields a Null default, so an absent value reads as Null.
                            case EntityType.Camp:
                            {
                                int campId = values.GetInt32Value(layoutFieldIndex);
                                if (_entityDictionary.CampDictionary.TryGetValue(campId, out Group group))
                                {
                                    entityValue = ExpressionValue.Create(group.Name);
                                }
                                break;
                            }
                            case EntityType.Group:
                            {
                                int groupId = values.GetInt32Value(layoutFieldIndex);
                                if (_entityDictionary.GroupDictionary.TryGetValue(groupId, out Group group))
                                {
                                    entityValue = ExpressionValue.Create(group.Name);
                                }
                                break;
                            }
                            case EntityType.GameAnalysisMatch:
                            {
                                int gameAnalysisMatchId = values.GetInt32Value(layoutFieldIndex);
                                if (_entityDictionary.GameAnalysisMatchDictionary.TryGetValue(gameAnalysisMatchId, out GameAnalysisMatchDictionaryItem gameAnalysisMatchItem))
                                {
                                    entityValue = ExpressionValue.Create(gameAnalysisMatchItem.Description);
                                }
                                break;
                            }
                            case EntityType.Tournament:
                            case EntityType.ConsultationGroup:
                            case EntityType.Consultant:
                            case EntityType.Region:
                            case EntityType.TournamentType:
                            case EntityType.GameAnalysisSeason:
                            case EntityType.GameAnalysisSeries:
                            {
                                int id = values.GetInt32Value(layoutFieldIndex);
                                Dictionary<int, DescriptionIdDictionaryItem> itemDictionary;
                                // Must match the seven case labels above it exactly, as in the
                                // constructor; a mismatch reaches the throw.
                                switch (_layoutFields[layoutFieldIndex].EntityType)
                                {
                                    case EntityType.Tournament:
                                        itemDictionary = _entityDictionary.TournamentDictionary;
                                        break;
                                    case EntityType.TournamentType:
                                        itemDictionary = _entityDictionary.TournamentTypeDictionary;
                                        break;
                                    case EntityType.Region:
                                        itemDictionary = _entityDictionary.RegionDictionary;
                                        break;
                                    case EntityType.Consultant:
                                        itemDictionary = _entityDictionary.ConsultantDictionary;
                                        break;
                                    case EntityType.ConsultationGroup:
                                        itemDictionary = _entityDictionary.ConsultationGroupDictionary;
                                        break;
                                    case EntityType.GameAnalysisSeason:
                                        itemDictionary = _entityDictionary.SeasonDictionary;
                                        break;
                                    case EntityType.GameAnalysisSeries:
                                        itemDictionary = _entityDictionary.SeriesDictionary;
                                        break;
                                    default:
                                        throw new InvalidOperationException("Unexpected entity type = " + _layoutFields[layoutFieldIndex].EntityType.ToString());
                                }
                                if (itemDictionary.TryGetValue(id, out DescriptionIdDictionaryItem item))
                                {
                                    entityValue = ExpressionValue.Create(item.Description);
                                }
                                break;
                            }
                            case EntityType.MedicalEvent:
                            {
                                int medicalEventId = values.GetInt32Value(layoutFieldIndex);
                                if (_entityDictionary.MedicalEventDictionary.TryGetValue(medicalEventId, out MedicalEventDictionaryItem medicalEventItem))
                                {
                                    entityValue = ExpressionValue.Create(medicalEventItem.Description);
                                }
                                break;
                            }
                            case EntityType.GameAnalysisClub:
                            {
                                int gameAnalysisClubId = values.GetInt32Value(layoutFieldIndex);
                                if (_entityDictionary.GameAnalysisClubDictionary.TryGetValue(gameAnalysisClubId, out GameAnalysisClubDictionaryItem gameAnalysisClubItem))
                                {
                                    entityValue = ExpressionValue.Create(gameAnalysisClubItem.Description);
                                }
                                break;
                            }
                            case EntityType.GameAnalysisPlayer:
                            {
                                int gameAnalysisPlayerId = values.GetInt32Value(layoutFieldIndex);
                                if (_entityDictionary.GameAnalysisPlayerDictionary.TryGetValue(gameAnalysisPlayerId, out DescriptionIdDictionaryItem gameAnalysisPlayerItem))
                                {
                                    entityValue = ExpressionValue.Create(gameAnalysisPlayerItem.Description);
                                }
                                break;
                            }
                            case EntityType.SCExercise:
                            {
                                int scExerciseId = values.GetInt32Value(layoutFieldIndex);
                                if (_entityDictionary.SCExerciseDictionary.TryGetValue(scExerciseId, out SCExerciseDictionaryItem scExerciseItem))
                                {
                                    entityValue = ExpressionValue.Create(scExerciseItem.SCExercise.Description);
                                }
                                break;
                            }
                            case EntityType.SCType:
                            {
                                int scTypeId = values.GetInt32Value(layoutFieldIndex);
                                if (_entityDictionary.SCTypeDictionary.TryGetValue(scTypeId, out SCType scType))
                                {
                                    entityValue = ExpressionValue.Create(scType.Name);
                                }
                                break;
                            }

                        }
                        _values[valueIndex] = entityValue;
                        break;
                    case FPControlType.ImageCommentSelector:
                    {
                        string value = values.GetStringValue(layoutFieldIndex);
                        if (!String.IsNullOrEmpty(value))
                        {
                            string[] parts = value.Split('~');
                            if (parts.Length == 2)
                            {
                                string strInjuryCodeId = parts[0];
                                string strInjuryClassificationCodeId = parts[1];
                                int injuryCodeId, injuryClassificationCodeId;
                                // The second number must parse for the first to be used, but its
                                // value is not read further.
                                if (int.TryParse(strInjuryCodeId, out injuryCodeId) &&
                                    int.TryParse(strInjuryClassificationCodeId, out injuryClassificationCodeId) &&
                                    _entityDictionary.InjuryCodeDictionary.TryGetValue(injuryCodeId, out InjuryCodeDictionaryItem injuryCodeItem))
                                {
                                    _values[valueIndex] = ExpressionValue.Create(injuryCodeItem.Description);
                                    // Leaves the control-type switch once the description is
                                    // stored; the break after the if does the same when any check
                                    // fails.
                                    break;
                                }
                            }
                        }
                        break;
                    }
                    case FPControlType.Integer:
                    case FPControlType.MinSec:
                        // Integer and MinSec read with the getter matching the value type; any
                        // other value type keeps the default.
                        switch (_layoutFields[layoutFieldIndex].ValueType)
                        {
                            case FPValueType.ShortId:
                                _values[valueIndex] = ExpressionValue.Create(values.GetInt32Value(layoutFieldIndex));
                                break;
                            case FPValueType.Numeric:
                                _values[valueIndex] = ExpressionValue.Create(values.GetDoubleValue(layoutFieldIndex));
                                break;
                            case FPValueType.AlphaNumeric:
                            case FPValueType.LongId:
                                _values[valueIndex] = ExpressionValue.Create(values.GetStringValue(layoutFieldIndex));
                                break;
                        }
                        break;
                    case FPControlType.Manikin:
                        // Manikin values are always read as double, matching the double default
                        // parsed in the constructor.
                        _values[valueIndex] = ExpressionValue.Create(values.GetDoubleValue(layoutFieldIndex));
                        break;
                    case FPControlType.CheckBox:
                        switch (_layoutFields[layoutFieldIndex].ValueType)
                        {
                            case FPValueType.AlphaNumeric:
                            case FPValueType.LongId:
                                // Stored booleans become 1.0 or 0.0, the same encoding as the
                                // checkbox default.
                                if (values.GetBooleanValue(layoutFieldIndex))
                                {
                                    _values[valueIndex] = ExpressionValue.Create(1.0);
                                }
                                else
                                {
                                    _values[valueIndex] = ExpressionValue.Create(0.0);
                                }
                                break;
                        }
                        break;
                    case FPControlType.Numeric:
                    case FPControlType.TimePicker:
                        // Unlike Integer and MinSec, a LongId here is read as a double rather than
                        // as a string, and a Date value type is read as DateTime.
                        switch (_layoutFields[layoutFieldIndex].ValueType)
                        {
                            case FPValueType.Numeric:
                            case FPValueType.LongId:
                                _values[valueIndex] = ExpressionValue.Create(values.GetDoubleValue(layoutFieldIndex));
                                break;
                            case FPValueType.ShortId:
                                _values[valueIndex] = ExpressionValue.Create(values.GetInt32Value(layoutFieldIndex));
                                break;
                            case FPValueType.AlphaNumeric:
                                _values[valueIndex] = ExpressionValue.Create(values.GetStringValue(layoutFieldIndex));
                                break;
                            case FPValueType.Date:
                                _values[valueIndex] = ExpressionValue.Create(values.GetDateTimeValue(layoutFieldIndex));
                                break;
                        }
                        break;
                }
            }
        }

        #region IExpressionNameTable Members

        /// <summary>
        /// Resolves a name case-insensitively to the current slot value and returns that stored
        /// object; a name with no slot, including fields skipped for an empty name or a data-less
        /// control, yields ExpressionValue.Null.
        /// </summary>
        public ExpressionValue GetValue(string name)
        {
            if (_nameToValueIndex.TryGetValue(name, out int valueIndex))
                return _values[valueIndex];

            return ExpressionValue.Null;
        }

        #endregion

        /// <summary>
        /// Counts every layout field, including those without a slot, so it bounds layoutFieldIndex
        /// rather than the number of readable names.
        /// </summary>
        public int LayoutFieldCount
        {
            get { return _layoutFields.Length; }
        }

        /// <summary>
        /// Linear search for the first field with this FieldId; returns -1 when none matches, which
        /// PopulateOneValue ignores because no slot holds layout index -1.
        /// </summary>
        public int FindLayoutFieldIndex(int layoutFieldId)
        {
            return Array.FindIndex(_layoutFields, layoutField => layoutField.FieldId == layoutFieldId);
        }
    }
}
