using System;
using System.Runtime.CompilerServices;
using System.Text;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Record for sql table tblLayoutValidationRule.
    /// 
    /// To create new record use default constructor.
    /// To wrap existing record data use constructor with parameters.
    /// </summary>
    public sealed class LayoutValidationRule
    {
        /// <summary>
        /// All property values live in this shared RecordData. Two wrappers around the same data
        /// therefore see each other's changes.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Create record with default data.
        /// </summary>
        public LayoutValidationRule()
        {
            _data = new RecordData(LayoutValidationRuleMetadata.Invariant);
        }

        /// <summary>
        /// Wrap record data in strongly typed wrapper.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">If [data] is null.</exception>
        /// <exception cref="System.InvalidCastException">If given data object is from different table.</exception>
        public LayoutValidationRule(RecordData data)
        {
            // The data is checked against this table's metadata before it is stored, so a wrapper
            // never holds a record from another table.
            Utilities.ValidateRecordData(data, LayoutValidationRuleMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Create new Layout Validation Rule wrapper.
        /// </summary>
        public static LayoutValidationRule Create(RecordData data)
        {
            return new LayoutValidationRule(data);
        }

        /// <summary>
        /// Gets record data wrapped by this record wrapper.
        /// </summary>
        public RecordData RecordData { get { return _data; } }
    
        /// <summary>
        /// Clone record data including the data bytes.
        /// </summary>
        public LayoutValidationRule Clone()
        {
            // Wraps a copy of the data, so edits to the clone do not reach the original record.
            return LayoutValidationRule.Create(_data.Clone());
        }
            
        /// <summary>
        /// Gets or sets value of sql field 'fldLayout' in tblLayoutValidationRule.
        /// </summary>
        public Int32 LayoutId
        {
            // Index 0 matches the position of fldLayout in LayoutValidationRuleMetadata.GetFields.
            // Both lists must keep the same order.
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>
        /// Gets or sets value of sql field 'fldId' in tblLayoutValidationRule.
        /// </summary>
        public Int32 Id
        {
            // Index 1 refers to fldId, the second entry in the field metadata.
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        /// <summary>
        /// Gets or sets value of sql field 'fldRule' in tblLayoutValidationRule.
        /// </summary>
        public String Rule
        {
            // Index 2 refers to fldRule. Indexes 2 and 3 are read with GetString, so they must
            // stay string fields in the metadata.
            get { return _data.GetString(2); }
            set { _data.SetString(2, value); }
        }

        /// <summary>
        /// Gets or sets value of sql field 'fldErrorText' in tblLayoutValidationRule.
        /// </summary>
        public String ErrorText
        {
            // Index 3 refers to fldErrorText, the last entry in the field metadata.
            get { return _data.GetString(3); }
            set { _data.SetString(3, value); }
        }

    }
}
