using System;
using System.Collections.Generic;
using System.Globalization;
using DalneTor.Core;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
    /// <summary>
    /// Wraps a normal set of layout values. Layout values are used by field groups to interact with data objects
    /// </summary>
    public sealed class ConsultationLayoutValues : ILayoutValues
    {
        /// <summary>
        /// Entity-backed controls use this id to mean nothing is selected. Readers return it in
        /// place of zero, and injury picks fall back to it for any part that is missing or
        /// unspecified.
        /// </summary>
        private const int UnspecifiedEntityId = FP.UnknownId;

        private readonly LayoutField[] _layoutFields;
        private readonly Consultation _consultation;
        private readonly MedicalEvent _medicalEvent;
        private readonly ConsultationField[] _consultationFields;
        private readonly MedicalEventField[] _medicalEventFields;
        /// <summary>
        /// Holds values for IgnoreMember fields, which are never written to the consultation or the
        /// medical event. A key is present only after a setter has stored a value for that layout
        /// index, so presence and value share one store.
        /// </summary>
        private Dictionary<int, Object> _ignoreDictionary = new Dictionary<int, object>();

        /// <summary>
        /// Creates a new layout values
        /// </summary>
        /// <param name="layoutFields">The list of LayoutFields for this GroupMembership page</param>
        /// <param name="consultation">The Consultation object that this GroupMembership page's values are associated with</param>
        /// <param name="medicalEvent">The MedicalEvent object that this GroupMembership page's values are associated with</param>
        /// <param name="consultationFields">The list of ConsultationFields that this GroupMembership page's values are associated with</param>
        /// <param name="medicalEventFields">The list of MedicalEventFields that this GroupMembership page's values are associated with</param>
        public ConsultationLayoutValues(LayoutField[] layoutFields, Consultation consultation, MedicalEvent medicalEvent,
            ConsultationField[] consultationFields, MedicalEventField[] medicalEventFields)
        {
            // The field arrays are kept by reference and are indexed by layout field index, not by
            // record field index. They must therefore be at least as long as layoutFields.
            // Creating or clearing slots here changes the caller's arrays as well.
            _layoutFields = layoutFields;
            _consultation = consultation;
            _medicalEvent = medicalEvent;
            _consultationFields = consultationFields;
            _medicalEventFields = medicalEventFields;
        }

        /// <summary>
        /// Allows the layout to override IsPresent for a given field
        /// </summary>
        /// <param name="fieldIndex">The Layout field Id</param>
        /// <param name="value">The presence value</param>
        public void SetFieldIsPresent(int fieldIndex, bool value)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            // Either lookup may return a negative index, meaning the medical field does not map
            // straight onto that record. The branches below only test for zero or more.
            int consultationFieldIndex = (int) Common_MedicalLayout.GetConsultationFieldIndex((MedicalField) layoutField.MedicalFieldType);
            int medicalEventFieldIndex = (int) Common_MedicalLayout.GetMedicalEventFieldIndex((MedicalField) layoutField.MedicalFieldType);

            if (consultationFieldIndex >= 0)
            {
                if (!value)
                    _consultation.RecordData.SetDefaultValue(consultationFieldIndex);
            }
            else if (medicalEventFieldIndex >= 0)
            {
                if (!value)
                    _medicalEvent.RecordData.SetDefaultValue(medicalEventFieldIndex);
            }
            else if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                // A missing slot already reads as absent, and a setter call creates it again.
                // Marking a field present therefore needs no action, and only hiding it clears the
                // slot.
                if (!value) // true is assumed by default
                    _consultationFields[fieldIndex] = null;
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                if (!value) // true is assumed by default
                    _medicalEventFields[fieldIndex] = null;
            }
            else if (layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                // Removing the entry makes GetFieldIsPresent report false and makes the typed
                // getters fall back to their defaults. A later setter call adds the entry back.
                if (!value)
                    _ignoreDictionary.Remove(fieldIndex);
            }
        }

        /// <summary>
        /// Used to detect whether a field is present on a given Layout Field Id
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field that is to be tested for its presence</param>
        /// <returns>True, if Field Group that represents the value exists; otherwise, False</returns>
        public bool GetFieldIsPresent(int fieldIndex)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            bool isPresent = false;
            
            // Fields that are not stored report presence by whether their slot or key exists.
            // Entity controls compare the current id against the unspecified id. Other controls
            // check for a meaningful value, and anything unhandled counts as present.
            if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                return _consultationFields[fieldIndex] != null;
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                return _medicalEventFields[fieldIndex] != null;
            }
            else if (layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                return _ignoreDictionary.ContainsKey(fieldIndex);
            }
            else if (LayoutField.ControlTypeUsesEntities(layoutField.ControlType))
            {
                // A body-diagram control counts as present once an injury code is chosen.
                // Laterality alone does not count.
                if (layoutField.ControlType == FPControlType.BinaryLookupTable)
                {
                    int injuryCodeId;
                    int lateralityId;
                    Common_MedicalLayout.Consultation_GetBodyMan((MedicalField) layoutField.MedicalFieldType, _consultation, _medicalEvent, out injuryCodeId, out lateralityId);
                    isPresent = injuryCodeId != UnspecifiedEntityId;
                }
                else
                {
                    isPresent = GetInt32Value(fieldIndex) != UnspecifiedEntityId;
                }
            }
            else
            {
                switch (layoutField.ControlType)
                {
                    case FPControlType.Header:
                        // Header-only controls carry no value, so they always count as present.
                        // Other headers need a string that is not empty.
                        if (layoutField.ValueType == FPValueType.HeaderOnly)
                        {
                            isPresent = true;
                        }
                        else
                        {
                            isPresent = !String.IsNullOrEmpty(GetStringValue(fieldIndex));
                        }
                        break;

                    case FPControlType.DateTime:
                        // Date controls set to the unknown-date sentinel count as absent, which
                        // matches the default returned by GetDateTimeValue.
                        isPresent = GetDateTimeValue(fieldIndex) != FP.UnknownDate;
                        break;

                    case FPControlType.PathologyDiagnosedFavouriteEditor:
                        // This editor is not checked as an entity control above, yet it still uses
                        // the unspecified id to mean empty.
                        isPresent = GetInt32Value(fieldIndex) != UnspecifiedEntityId;
                        break;

                    default:
                        isPresent = true;
                        break;
                }
            }

            return isPresent;
        }
        /// <summary>
        /// Sets the bool value of a field in the layout
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field for which to set its value</param>
        /// <param name="value">A value setting the boolean value of the layout field at the given index</param>
        public void SetBooleanValue(int fieldIndex, bool value)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            
            if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                // Setting a value creates the slot when it is missing. That is what makes a field
                // hidden by SetFieldIsPresent present again.
                GetNonNullConsultationField(fieldIndex).BooleanValue = value;
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                GetNonNullMedicalEventField(fieldIndex).BooleanValue = value;
            }
            else if (layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                _ignoreDictionary[fieldIndex] = value;
            }
            else
            {
                // All other medical fields are written to the consultation or medical event
                // records by the shared layout helper.
                Common_MedicalLayout.Consultation_SetBoolean(_layoutFields[fieldIndex], _consultation, _medicalEvent, value);
            }
        }

        /// <summary>
        /// Returns the MedicalEvent field given a fieldIndex
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field to be returned</param>
        /// <returns>The MedicalEventField object associated with a layout field at the given index</returns>
        private MedicalEventField GetNonNullMedicalEventField(int fieldIndex)
        {
            // Creates the slot lazily, so a slot that is still null means the field was never set
            // or was hidden.
            if (_medicalEventFields[fieldIndex] == null)
            {
                _medicalEventFields[fieldIndex] = new MedicalEventField();
            }

            return _medicalEventFields[fieldIndex];
        }

        /// <summary>
        /// Returns the Consultation Field given a fieldIndex
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field to be returned</param>
        /// <returns>The ConsultationField object associated with a layout field at the given index</returns>
        private ConsultationField GetNonNullConsultationField(int fieldIndex)
        {
            // Creates the slot lazily, so a slot that is still null means the field was never set
            // or was hidden.
            if (_consultationFields[fieldIndex] == null)
            {
                _consultationFields[fieldIndex] = new ConsultationField();
            }

            return _consultationFields[fieldIndex];
        }

        /// <summary>
        /// Used to get the bool value of a field in the layout
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field for which to get its value </param>
        /// <returns>The boolean value of the layout field at the given index</returns>
        public bool GetBooleanValue(int fieldIndex)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            bool value = false;
            
            if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                if (_consultationFields[fieldIndex] != null)
                {
                    value = _consultationFields[fieldIndex].BooleanValue;
                }
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                if (_medicalEventFields[fieldIndex] != null)
                {
                    value = _medicalEventFields[fieldIndex].BooleanValue;
                }
            }
            else if (layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                object rawValue;
                if (_ignoreDictionary.TryGetValue(fieldIndex, out rawValue))
                {
                    // This cast assumes the same field was last set through SetBooleanValue. A
                    // value of another type stored under this index throws InvalidCastException.
                    value = (bool)rawValue;
                }
            }
            else
            {
                // The helper receives false as the fallback to return when the record holds no
                // value.
                value = Common_MedicalLayout.Consultation_GetBoolean((MedicalField) layoutField.MedicalFieldType, _consultation, _medicalEvent, value);
            }

            return value;
        }

        /// <summary>
        /// Used to set the Integer value of  a field  in the layout
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field for which to set its value</param>
        /// <param name="value">A value setting the integer value of the layout field at the given index</param>
        public void SetInt32Value(int fieldIndex, int value)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            
            if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                GetNonNullConsultationField(fieldIndex).IntegerValue = value;
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                GetNonNullMedicalEventField(fieldIndex).IntegerValue = value;
            }
            else if (layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                _ignoreDictionary[fieldIndex] = value;
            }
            else
            {
                Common_MedicalLayout.Consultation_SetInt32(_layoutFields[fieldIndex], _consultation, _medicalEvent, value);
            }
        }

        /// <summary>
        /// Used to get the Integer value of  a field  in the layout
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field for which to get its value</param>
        /// <returns>The integer value of the layout field at the given index</returns>
        public int GetInt32Value(int fieldIndex)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            // The default depends on the control type. Entity lookups default to the unspecified
            // id, so an empty slot reads as nothing selected rather than id 0.
            int value = LayoutField.ControlTypeUsesEntities(layoutField.ControlType) ? UnspecifiedEntityId : 0;

            if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                if (_consultationFields[fieldIndex] != null)
                {
                    value = _consultationFields[fieldIndex].IntegerValue;
                }
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                if (_medicalEventFields[fieldIndex] != null)
                {
                    value = _medicalEventFields[fieldIndex].IntegerValue;
                }
            }
            else if (layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                object rawValue;
                if (_ignoreDictionary.TryGetValue(fieldIndex, out rawValue))
                {
                    // The unboxing cast needs an int to have been stored. A value stored by
                    // another setter throws here.
                    value = (int)rawValue;
                }
            }
            else
            {
                // The type-dependent default is passed on, so the helper can return it when the
                // record has no value.
                value = Common_MedicalLayout.Consultation_GetInt32((MedicalField) layoutField.MedicalFieldType, _consultation, _medicalEvent, value);
            }
            
            return value;
        }

        /// <summary>
        /// Sets the double value for a field in the layout
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field for which to set its value</param>
        /// <param name="value">A value setting the double value of the layout field at the given index</param>
        public void SetDoubleValue(int fieldIndex, double value)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            
            if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                GetNonNullConsultationField(fieldIndex).FloatValue = value;
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                GetNonNullMedicalEventField(fieldIndex).FloatValue = value;
            }
            else if(layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                _ignoreDictionary[fieldIndex] = value;
            }
            else
            {
                Common_MedicalLayout.Consultation_SetDouble(_layoutFields[fieldIndex], _consultation, _medicalEvent, value);
            }
        }

        /// <summary>
        /// Gets the double value for a field in the layout
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field for which to get its value</param>
        /// <returns>The double value of the layout field at the given index</returns>
        public double GetDoubleValue(int fieldIndex)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            double value = 0d;

            if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                if (_consultationFields[fieldIndex] != null)
                {
                    value = _consultationFields[fieldIndex].FloatValue;
                }
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                if (_medicalEventFields[fieldIndex] != null)
                {
                    value = _medicalEventFields[fieldIndex].FloatValue;
                }
            }
            else if(layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                object rawValue;
                if (_ignoreDictionary.TryGetValue(fieldIndex, out rawValue))
                {
                    // Unboxing to double fails for a value stored as an int, even though int
                    // widens to double.
                    value = (double)rawValue;
                }
            }
            else
            {
                value = Common_MedicalLayout.Consultation_GetDouble((MedicalField) layoutField.MedicalFieldType, _consultation, _medicalEvent, value);
            }
            
            return value;
        }

        /// <summary>
        /// Sets the string value for a layout field
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field for which to set its value</param>
        /// <param name="value">A string value to be set in the layout field at the given index</param>
        public void SetStringValue(int fieldIndex, string value)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];

            // Body-diagram controls are checked first, before the record and ignore branches.
            // Their string is parsed into an injury code and a laterality, and both are written
            // through the helper.
            if (layoutField.ControlType == FPControlType.BinaryLookupTable)
            {
                InjurySelection selection = GetInjurySelection(value);
                Common_MedicalLayout.Consultation_SetBodyMan(
                    (MedicalField) layoutField.MedicalFieldType, 
                    _consultation, _medicalEvent, 
                    selection.InjuryCodeId, selection.LateralityId);
            }
            else if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                if (layoutField.ControlType == FPControlType.CheckBox)
                {
                    // Checkbox controls may receive their value as text. It is converted to a
                    // boolean, so a later GetStringValue on this slot returns the StringValue, not
                    // the converted value.
                    GetNonNullConsultationField(fieldIndex).BooleanValue = AlvoTix.CToTF(value);
                }
                else
                {
                    GetNonNullConsultationField(fieldIndex).StringValue = value;
                }
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                if (layoutField.ControlType == FPControlType.CheckBox)
                {
                    GetNonNullMedicalEventField(fieldIndex).BooleanValue = AlvoTix.CToTF(value);
                }
                else
                {
                    GetNonNullMedicalEventField(fieldIndex).StringValue = value;
                }
            }
            else if (layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                // The raw string is stored for IgnoreMember fields, so typed getters on this index
                // must be GetStringValue.
                _ignoreDictionary[fieldIndex] = value;
            }
            else
            {
                if (layoutField.ControlType == FPControlType.CheckBox)
                {
                    Common_MedicalLayout.Consultation_SetBoolean(layoutField, _consultation, _medicalEvent, AlvoTix.CToTF(value));
                }
                else
                {
                    Common_MedicalLayout.Consultation_SetString(layoutField, _consultation, _medicalEvent, value);
                }
            }
        }

        /// <summary>
        /// Both ids default to unspecified, so a partial or empty selection still yields a complete
        /// value that can be written.
        /// </summary>
        public class InjurySelection
        {
            public int InjuryCodeId { get; set; } = UnspecifiedEntityId;
            public int LateralityId { get; set; } = UnspecifiedEntityId;
        }

        /// <summary>
        /// Parses text of the form "injury~laterality". For example, "105~3" gives code 105 and
        /// laterality 3, "105" gives code 105 with an unspecified laterality, and "" or "~" leaves
        /// both unspecified. Text that is not numeric throws FormatException. A null rawValue
        /// throws.
        /// </summary>
        public static InjurySelection GetInjurySelection(string rawValue)
        {
            InjurySelection selection = new InjurySelection();
            // Empty parts are kept, so "~3" yields an unspecified injury code and laterality 3.
            // An empty part is read as unspecified.
            string[] ids = rawValue.Split(new char[] { '~' }, StringSplitOptions.None);
            if (ids.Length > 0)
            {
                int injuryCodeId = String.IsNullOrEmpty(ids[0]) ? UnspecifiedEntityId : Int32.Parse(ids[0], CultureInfo.InvariantCulture);
                // An explicit unspecified id is the same as the default, so it is skipped rather
                // than assigned.
                if (injuryCodeId != UnspecifiedEntityId)
                {
                    selection.InjuryCodeId = injuryCodeId;
                }
                if (ids.Length > 1)
                {
                    int lateralityId = String.IsNullOrEmpty(ids[1]) ? UnspecifiedEntityId : Int32.Parse(ids[1], CultureInfo.InvariantCulture);
                    if (lateralityId != UnspecifiedEntityId)
                    {
                        selection.LateralityId = lateralityId;
                    }
                }
            }
            return selection;
        }

        /// <summary>
        /// Used to get the string    value of  a field  in the layout
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field for which to get its value</param>
        /// <returns>The string value of the layout field at the given index</returns>
        public string GetStringValue(int fieldIndex)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            string value = String.Empty;
            
            if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                if (_consultationFields[fieldIndex] != null)
                {
                    value = _consultationFields[fieldIndex].StringValue;
                }
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                if (_medicalEventFields[fieldIndex] != null)
                {
                    value = _medicalEventFields[fieldIndex].StringValue;
                }
            }
            else if(layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                object rawValue;
                if (_ignoreDictionary.TryGetValue(fieldIndex, out rawValue))
                {
                    // The cast assumes a string was stored. Other boxed types throw
                    // InvalidCastException.
                    value = (string)rawValue;
                }
            }
            else
            {
                value = Common_MedicalLayout.Consultation_GetString((MedicalField) layoutField.MedicalFieldType, _consultation, _medicalEvent, value);
            }
            
            return value;
        }

        /// <summary>
        /// Sets the date-time value of a field in the layout
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field for which to set its value</param>
        /// <param name="value">A value setting the date-time value of the layout field at the given index</param>
        public void SetDateTimeValue(int fieldIndex, DateTime value)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            
            if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                GetNonNullConsultationField(fieldIndex).DateTimeValue = value;
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                GetNonNullMedicalEventField(fieldIndex).DateTimeValue = value;
            }
            else if(layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                _ignoreDictionary[fieldIndex] = value;
            }
            else
            {
                Common_MedicalLayout.Consultation_SetDateTime(_layoutFields[fieldIndex], _consultation, _medicalEvent, value);
            }
        }

        /// <summary>
        /// Returns a date-time value of a field in the layout
        /// </summary>
        /// <param name="fieldIndex">A value specifying the index of the layout field for which to get its value</param>
        /// <returns>The date time value of the layout field at the given index</returns>
        public DateTime GetDateTimeValue(int fieldIndex)
        {
            LayoutField layoutField = _layoutFields[fieldIndex];
            // The unknown-date sentinel doubles as the marker that GetFieldIsPresent treats as
            // absent.
            DateTime value = FP.UnknownDate;
            
            if (Common_MedicalLayout.IsConsultationField((MedicalField) layoutField.MedicalFieldType))
            {
                if (_consultationFields[fieldIndex] != null)
                {
                    value = _consultationFields[fieldIndex].DateTimeValue;
                }
            }
            else if (Common_MedicalLayout.IsMedicalEventField((MedicalField) layoutField.MedicalFieldType))
            {
                if (_medicalEventFields[fieldIndex] != null)
                {
                    value = _medicalEventFields[fieldIndex].DateTimeValue;
                }
            }
            else if(layoutField.MedicalFieldType == (int) MedicalField.Ignore)
            {
                object rawValue;
                if (_ignoreDictionary.TryGetValue(fieldIndex, out rawValue))
                {
                    // A value stored under this index by a setter of another type makes this
                    // unboxing cast throw.
                    value = (DateTime)rawValue;
                }
            }
            else
            {
                value = Common_MedicalLayout.Consultation_GetDateTime((MedicalField) layoutField.MedicalFieldType, _consultation, _medicalEvent, value);
            }
            
            return value;
        }
    }
}
