/*
 * Wraps one tblVideoQualityLevel row, held as RecordData, in typed properties that read and write
 * fields by position. VideoQualityLevelMetadata builds the table's field list and primary key once
 * in static fields, and the class uses that metadata to create empty records and to validate the
 * ones it is given. Each property casts a VideoQualityLevelFieldIndex member to int, so the enum's
 * order must match the order of GetFields.
 */
using System;
using System.Text;

using DalneTor.Core;
using DalneTor.Metadata;

using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

namespace FenlaNor.AMS.Metadata
{
    public sealed class VideoQualityLevel
    {
        #region Data.

        private readonly RecordData _data;

        #endregion

        #region Constructors.

        public VideoQualityLevel()
        {
            _data = new RecordData(VideoQualityLevelMetadata.Invariant);
        }

        /// <summary>
        /// Validates the supplied record against this table's metadata and then keeps that same
        /// object, so changes made through the properties go to the caller's RecordData.
        /// </summary>
        public VideoQualityLevel(RecordData data)
        {
            Utilities.ValidateRecordData(data, VideoQualityLevelMetadata.Invariant);
            _data = data;
        }
        
        public static VideoQualityLevel Create(RecordData data)
        {
            return new VideoQualityLevel(data);
        }

        public RecordData RecordData
        {
            get
            {
                return _data;
            }
        }

        public VideoQualityLevel Clone()
        {
            // The cloned RecordData goes through Create and the validating constructor again, so
            // the clone is checked like any incoming record.
            return VideoQualityLevel.Create(_data.Clone());
        }
        
        #endregion

        #region Public Properties.

        public System.Int32 VideoQualityLevelId 
        { 
            get 
            {
                // Field index 0 here is the first entry in GetFields, fldVideoQualityLevelId.
                return _data.GetInt32((int)VideoQualityLevelFieldIndex.VideoQualityLevelId);
            } 
            set 
            {
                _data.SetInt32((int)VideoQualityLevelFieldIndex.VideoQualityLevelId, value);
            } 
        }
        
        public System.String Name 
        { 
            get 
            {
                return _data.GetString((int)VideoQualityLevelFieldIndex.Name);
            } 
            set 
            {
                _data.SetString((int)VideoQualityLevelFieldIndex.Name, value);
            } 
        }
        
        public System.String VideoFileNameSuffix 
        { 
            get 
            {
                return _data.GetString((int)VideoQualityLevelFieldIndex.VideoFileNameSuffix);
            } 
            set 
            {
                _data.SetString((int)VideoQualityLevelFieldIndex.VideoFileNameSuffix, value);
            } 
        }
        
        public System.Int32 SortOrder 
        { 
            get 
            {
                return _data.GetInt32((int)VideoQualityLevelFieldIndex.SortOrder);
            } 
            set 
            {
                _data.SetInt32((int)VideoQualityLevelFieldIndex.SortOrder, value);
            } 
        }
        
        public System.Int32 StoredFileEncodedFormat 
        { 
            get 
            {
                return _data.GetInt32((int)VideoQualityLevelFieldIndex.StoredFileEncodedFormat);
            } 
            set 
            {
                // Index 4 matches fldStoredFileEncodedFormat, the last entry in GetFields; adding
                // a field means extending the enum and the array in the same position.
                _data.SetInt32((int)VideoQualityLevelFieldIndex.StoredFileEncodedFormat, value);
            } 
        }
        
        #endregion
    }

    public static class VideoQualityLevelMetadata
    {
        #region Fields.

        public const string TableName = "tblVideoQualityLevel";
        
        #endregion

        #region Static Data.
        
        /// <summary>
        /// Static initializers run in textual order, so this must stay above _instance, which needs
        /// a non-null invariant instance.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        #endregion

        #region Internal Helpers.

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // Built once when the static fields initialize; TableName is a constant and is
            // available before that.
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }
        
        private static FieldInvariantMetadata[] GetFields()
        {
            // Array order defines the field positions used by VideoQualityLevelFieldIndex;
            // reordering entries without the enum would make properties read the wrong columns.
            return new FieldInvariantMetadata[]
            {
	            new FieldInvariantMetadata("fldVideoQualityLevelId", FP.UnknownId),
	            new FieldInvariantMetadata("fldName", "", 20),
	            new FieldInvariantMetadata("fldVideoFileNameSuffix", "", 20),
	            new FieldInvariantMetadata("fldSortOrder", 0),
	            new FieldInvariantMetadata("fldStoredFileEncodedFormat", 0)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Null is returned here because the table declares no indexes; GetForeignKeys does the
            // same for foreign keys.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }
        
        #endregion
    }

    /// <summary>
    /// Members take the values 0 to 4 implicitly, in the same order as the GetFields array.
    /// </summary>
    public enum VideoQualityLevelFieldIndex
    {
        VideoQualityLevelId,
        Name,
        VideoFileNameSuffix,
        SortOrder,
        StoredFileEncodedFormat,
    }
}
