/*
 * Typed wrapper over one RecordData laid out by QualifierMetadata.Invariant, giving typed
 * properties for each field. The wrapper keeps no state beyond that record, so RecordData, Clone
 * and the orm all work on the same values.
 */
using System;
using System.Text;
using DalneTor;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class Qualifier
    {
        #region Qualifier members
        private readonly RecordData _data;
        
        public Qualifier()
        {
            _data = new RecordData(QualifierMetadata.Invariant);
        }
        
        /// <summary>
        /// Checks the supplied record against the Qualifier invariant before keeping it. Create and
        /// Clone both route through here, so every wrapped record passes that check.
        /// </summary>
        public Qualifier(RecordData data)
        {
            Utilities.ValidateRecordData(data, QualifierMetadata.Invariant);
            _data = data;
        }
        
    	public static Qualifier Create(RecordData data)
    	{
    		return new Qualifier(data);
    	}

        public RecordData RecordData { get { return _data; } }
        
        /// <summary>
        /// Clones the underlying record, then wraps the copy through Create, so the clone is
        /// checked again against the invariant.
        /// </summary>
        public Qualifier Clone()
        {
            return Create(_data.Clone());
        }
        #endregion
            
        #region Qualifier properties
        /// <summary>
        /// Each property reads or writes one field of the record, indexed by the integer value of
        /// its QualifierFieldIndex entry.
        /// </summary>
        public Int32 QualifierId
        {
            get { return _data.GetInt32((int)QualifierFieldIndex.fldQualifier); }
            set { _data.SetInt32((int)QualifierFieldIndex.fldQualifier, value); }
        }
        public String Description
        {
            get { return _data.GetString((int)QualifierFieldIndex.fldDescription); }
            set { _data.SetString((int)QualifierFieldIndex.fldDescription, value); }
        }
        public Boolean UsesPossessionSourceZoneForValue
        {
            get { return _data.GetBoolean((int)QualifierFieldIndex.fldUsesPossessionSourceZoneForValue); }
            set { _data.SetBoolean((int)QualifierFieldIndex.fldUsesPossessionSourceZoneForValue, value); }
        }
        public Boolean UsesCurrentTackleForValue
        {
            get { return _data.GetBoolean((int)QualifierFieldIndex.fldUsesCurrentTackleForValue); }
            set { _data.SetBoolean((int)QualifierFieldIndex.fldUsesCurrentTackleForValue, value); }
        }
        public Boolean IsOvercode
        {
            get { return _data.GetBoolean((int)QualifierFieldIndex.fldIsOvercode); }
            set { _data.SetBoolean((int)QualifierFieldIndex.fldIsOvercode, value); }
        }
        public Boolean ActiveFlag
        {
            get { return _data.GetBoolean((int)QualifierFieldIndex.fldActiveFlag); }
            set { _data.SetBoolean((int)QualifierFieldIndex.fldActiveFlag, value); }
        }
        #endregion
    }
}
