/*
 * SCOneRMTag is a typed wrapper over a RecordData whose layout is fixed by SCOneRMTagMetadata.
 * Each property reads or writes one slot by position, and that position must match the field's
 * place in GetFields: Name uses slot 2, which is "fldName". The metadata class builds its
 * invariant description once in static initializers from a table name, the field list, a primary
 * key, foreign keys and a null index list, and it then wraps that description in a RecordMetadata.
 * Foreign keys tie slot 1 to tblSCOneRM and slots 3 and 4 to tblPerson.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class SCOneRMTag
    {
        private readonly RecordData _data;

        public SCOneRMTag()
        {
            // A new tag gets a record built from the shared invariant metadata, so all ten slots
            // exist from the start.
            _data = new RecordData(SCOneRMTagMetadata.Invariant);
        }

        /// <summary>
        /// Checks the given record against the invariant metadata before keeping it. It stores that
        /// same record, so changes made through the properties show up in the caller's RecordData.
        /// </summary>
        public SCOneRMTag(RecordData data)
        {
            Utilities.ValidateRecordData(data, SCOneRMTagMetadata.Invariant);
            _data = data;
        }

        public static SCOneRMTag Create(RecordData data)
        {
            return new SCOneRMTag(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Copies the record and goes through Create, so the copy passes the same validation as any
        /// wrapped record.
        /// </summary>
        public SCOneRMTag Clone()
        {
            return SCOneRMTag.Create(_data.Clone());
        }

        /// <summary>
        /// The slot numbers in the properties below follow the order of GetFields, so reordering
        /// that array without renumbering them would read the wrong columns.
        /// </summary>
        public int OneRMTag
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int OneRM
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public string Name
        {
            get { return _data.GetString(2); }
            set { _data.SetString(2, value); }
        }

        public int Creator
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public int ModifiedBy
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        public DateTime DateCreatedUtc
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        public DateTime DateModifiedUtc
        {
            get { return _data.GetDateTime(6); }
            set { _data.SetDateTime(6, value); }
        }

        public int ExerciseId
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }

        public int LayoutId
        {
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }

        public int LayoutFieldId
        {
            get { return _data.GetInt32(9); }
            set { _data.SetInt32(9, value); }
        }
    }

    public static class SCOneRMTagMetadata
    {
        public const string TableName = "tblSCOneRMTag";

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Static initializers run in textual order, so _invariantInstance is built before
        /// _instance uses it. Swapping these two lines would hand null to RecordMetadata.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        /// <summary>
        /// The array order defines the slot numbers used by the SCOneRMTag properties and by the
        /// foreign keys below. fldName is the only text field, and its entry carries "" and 40
        /// where the id and date fields carry FP defaults.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new FieldInvariantMetadata[]
                       {
                           new FieldInvariantMetadata("fldOneRMTag", FP.UnknownId),

                           new FieldInvariantMetadata("fldOneRM", FP.UnknownId),

                           new FieldInvariantMetadata("fldName", "", 40),

                           new FieldInvariantMetadata("fldCreator", FP.UnknownId),

                           new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),

                           new FieldInvariantMetadata("fldDateCreatedUtc", FP.UnknownDate),

                           new FieldInvariantMetadata("fldDateModifiedUtc", FP.UnknownDate),

                           new FieldInvariantMetadata("fldExerciseId", FP.UnknownId),

                           new FieldInvariantMetadata("fldLayoutId", FP.UnknownId),

                           new FieldInvariantMetadata("fldLayoutFieldId", FP.UnknownId),

                       };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        /// <summary>
        /// No indexes are declared, so null is what reaches the RecordInvariantMetadata
        /// constructor.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        /// <summary>
        /// The numbers passed to RecordForeignKeyField are field positions in GetFields. Slots 3
        /// and 4 both point at fldPerson in tblPerson, and each carries an extra array holding
        /// FP.UnknownId.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            return new RecordForeignKey[]
                       {
                           new RecordForeignKey(new RecordForeignKeyField(1 /*fldOneRM*/, "fldOneRM"),
                                                "tblSCOneRM"),

                           new RecordForeignKey(new RecordForeignKeyField(3 /*fldCreator*/, "fldPerson", new int[] { FP.UnknownId }),
                                                "tblPerson"),

                           new RecordForeignKey(new RecordForeignKeyField(4 /*fldModifiedBy*/, "fldPerson", new int[] { FP.UnknownId }),
                                                "tblPerson"),


                       };
        }

    }
}
