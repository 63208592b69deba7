/*
 * Defines Period, a typed view over one row of tblPeriod, and PeriodMetadata, which describes that
 * table's eight fields, its key and its export rules. Each Period property reads or writes one
 * field at a fixed position, and those positions must match the order of the array in
 * GetInvariantFieldMetadata. A Period is built against PeriodMetadata.Invariant, either from a new
 * record or from a supplied record that is checked first. The nested Specific class adds export
 * behaviour, and PeriodMetadata.Instance pairs it with the invariant metadata.
 */
using System;                                                   // NotSupportedException
using System.Runtime.CompilerServices;                          // AggressiveInlining

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// All state lives in the readonly _data record, which is set once in a constructor. Properties
    /// are thin wrappers over it.
    /// </summary>
    public sealed class Period
    {
        readonly global::DalneTor.Metadata.RecordData _data;
        /// <summary>
        /// Builds a new record from the invariant metadata rather than from a supplied one.
        /// </summary>
        public Period()
        {
            _data = new global::DalneTor.Metadata.RecordData(PeriodMetadata.Invariant);
        }
        /// <summary>
        /// Checks the supplied record against the Period invariant metadata before keeping it, so a
        /// record for another table is not wrapped as a Period.
        /// </summary>
        public Period(global::DalneTor.Metadata.RecordData data)
        {
            Utilities.ValidateRecordData(data, PeriodMetadata.Invariant);
            _data = data;
        }
        public static Period Create(global::DalneTor.Metadata.RecordData data)
        {
            return new Period(data);
        }
        public global::DalneTor.Metadata.RecordData RecordData => _data;
        /// <summary>
        /// Clones the underlying record and wraps the copy through Create, which runs the
        /// validation again.
        /// </summary>
        public Period Clone()
        {
            return Create(_data.Clone());
        }
        #region Accessors
        #region PeriodId
        /// <summary>
        /// Internal unique reference to the Period.
        /// </summary>
        public int PeriodId
        {
            // Position 0 matches fldPeriod, the first entry in the field array.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _data.GetInt32(0); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { _data.SetInt32(0, value); }
        }
        #endregion
        #region Description
        /// <summary>
        /// Indicates the description of the period (month, quarter, two-quarter).
        /// </summary>
        public string Description
        {
            // Position 1 matches fldDescription.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _data.GetString(1); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { _data.SetString(1, value); }
        }
        #endregion
        #region Abbreviation
        public string Abbreviation
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _data.GetString(2); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { _data.SetString(2, value); }
        }
        #endregion
        #region DefaultFlag
        /// <summary>
        /// Only one record must have DefaultFlag set,<br/>
        /// all others in the table must have DefaultFlag reset.
        /// </summary>
        public bool DefaultFlag
        {
            // Position 3 matches fldDefaultFlag. The setter changes only this record.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _data.GetBoolean(3); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { _data.SetBoolean(3, value); }
        }
        #endregion
        #region MaxDefaultFlag
        /// <summary>
        /// Only one record must have MaxDefaultFlag set,<br/>
        /// all others in the table must have MaxDefaultFlag reset.
        /// </summary>
        public bool MaxDefaultFlag
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _data.GetBoolean(4); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { _data.SetBoolean(4, value); }
        }
        #endregion
        #region SortOrder
        /// <summary>
        /// Indicate the order in which each row is to be output to a dropdown combo box. <br/>
        /// If this is zero, then it is inferred that the order is not important.
        /// </summary>
        public int SortOrder
        {
            // Position 5 matches fldSortOrder. The getter and setter both go through the Int32
            // accessors, matching the integer default in the metadata.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _data.GetInt32(5); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { _data.SetInt32(5, value); }
        }
        #endregion
        #region ActiveFlag
        /// <summary>
        /// True : record is currently valid. <br/>
        /// False : not used currently. 
        /// </summary>
        public bool ActiveFlag
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _data.GetBoolean(6); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { _data.SetBoolean(6, value); }
        }
        #endregion
        #region StartPeriodFlag
        public bool StartPeriodFlag
        {
            // Position 7 is the last of the eight fields and matches fldStartPeriodFlag.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _data.GetBoolean(7); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { _data.SetBoolean(7, value); }
        }
        #endregion
        #endregion
    }
    public static class PeriodMetadata
    {
        /// <summary>
        /// Table name given to the invariant metadata when it is built.
        /// </summary>
        public const string TableName = "tblPeriod";
        public const bool ImportableAcrossCallTypes = false;
        public static global::DalneTor.Metadata.RecordInvariantMetadata Invariant => _invariantInstance;
        public static global::DalneTor.Metadata.RecordMetadata Instance => _instance;
        /// <summary>
        /// C# runs static field initializers in the order they are written, so _invariantInstance
        /// is built before _instance, which needs it. Swapping these two lines would pass null to
        /// the RecordMetadata constructor.
        /// </summary>
        static readonly global::DalneTor.Metadata.RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        static readonly global::DalneTor.Metadata.RecordMetadata _instance = new global::DalneTor.Metadata.RecordMetadata(_invariantInstance, Specific.Instance);
        static global::DalneTor.Metadata.RecordInvariantMetadata GetInvariantMetadata()
        {
            return new global::DalneTor.Metadata.RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }
        /// <summary>
        /// The array order sets the field positions used by the Period accessors, from fldPeriod at
        /// 0 to fldStartPeriodFlag at 7. Reordering entries here would make the properties read the
        /// wrong fields.
        /// </summary>
        static global::DalneTor.Metadata.FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new global::DalneTor.Metadata.FieldInvariantMetadata[8]
            {
                new global::DalneTor.Metadata.FieldInvariantMetadata("fldPeriod", 0),
                new global::DalneTor.Metadata.FieldInvariantMetadata("fldDescription", "Period n", 50),
                new global::DalneTor.Metadata.FieldInvariantMetadata("fldAbbreviation", "Pn", 2),
                new global::DalneTor.Metadata.FieldInvariantMetadata("fldDefaultFlag", false),
                new global::DalneTor.Metadata.FieldInvariantMetadata("fldMaxDefaultFlag", false),
                new global::DalneTor.Metadata.FieldInvariantMetadata("fldSortOrder", 0),
                new global::DalneTor.Metadata.FieldInvariantMetadata("fldActiveFlag", false),
                new global::DalneTor.Metadata.FieldInvariantMetadata("fldStartPeriodFlag", false)
            };
        }
        static global::DalneTor.Metadata.RecordPrimaryKey GetPrimaryKey()
        {
            return new global::DalneTor.Metadata.RecordPrimaryKey(1);
        }
        /// <summary>
        /// The table declares no indexes, and GetForeignKeys below declares no foreign keys; both
        /// return null.
        /// </summary>
        static global::DalneTor.Metadata.RecordIndex[] GetIndexes()
        {
            return null;
        }
        static global::DalneTor.Metadata.RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }
        /// <summary>
        /// A single shared instance: the private constructor means _instance is the only object of
        /// this class ever created.
        /// </summary>
        sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static Specific Instance => _instance;
            static readonly Specific _instance = new Specific();
            Specific()
            {
            }
            public bool ImportableAcrossCallTypes => PeriodMetadata.ImportableAcrossCallTypes;
            /// <summary>
            /// Returns null for ImportExport and an empty string for Standalone. Any other export
            /// type throws NotSupportedException with the value in the message. The context
            /// argument is not read.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, Object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                        return null;
                    case RecordExportTypeGameAnalysis.Standalone:
                        return "";
                }
                throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
            }
        }
    }
}
