/*
 * Describes the tblTournamentType table once, on first use of the class: nine ordered fields, a
 * primary key, and null for both foreign keys and indexes. TournamentType instances are built on
 * the shared Invariant. The field positions here are the indices TournamentType's properties use,
 * so the array order is fixed by those accessors.
 */
using FP = DalneTor.Core.FP;
using FieldInvariantMetadata = DalneTor.Metadata.FieldInvariantMetadata;
using RecordData = DalneTor.Metadata.RecordData;
using RecordForeignKey = DalneTor.Metadata.RecordForeignKey;
using RecordInvariantMetadata = DalneTor.Metadata.RecordInvariantMetadata;
using RecordIndex = DalneTor.Metadata.RecordIndex;
using RecordMetadata = DalneTor.Metadata.RecordMetadata;
using RecordPrimaryKey = DalneTor.Metadata.RecordPrimaryKey;

namespace FenlaNor.AMS.Metadata
{
    public static class TournamentTypeMetadata
    {
        #region constants

        public const string TableName = @"tblTournamentType";

        #endregion

        #region public implementation

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        public static RecordMetadata Instance { get { return _instance; } }

        #endregion

        #region private implementation

        /// <summary>
        /// Called only from the static field initializer, so the helper arrays are built a single
        /// time.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        /// <summary>
        /// Order is significant: position 2, fldWildcardCutoffDays, backs
        /// WildcardApplicationCutoffDays, and position 7, fldIconImage, uses FP.UnknownId like the
        /// key, while the colour and sort order fields use 0.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new[] {
                new FieldInvariantMetadata(@"fldTournamentTypeId", FP.UnknownId), 
                new FieldInvariantMetadata(@"fldName", "", 50), 
                new FieldInvariantMetadata(@"fldWildcardCutoffDays", -1), 
                new FieldInvariantMetadata(@"fldColor", 0), 
                new FieldInvariantMetadata(@"fldForeColor", 0), 
                new FieldInvariantMetadata(@"fldColor2", 0), 
                new FieldInvariantMetadata(@"fldForeColor2", 0), 
                new FieldInvariantMetadata(@"fldIconImage", FP.UnknownId), 
                new FieldInvariantMetadata(@"fldSortOrder", 0), 
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        /// <summary>
        /// No indexes are declared; null is handed to RecordInvariantMetadata.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        /// <summary>
        /// Declares no outgoing foreign keys; this table is the target of Tournament's
        /// fldTournamentType link.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }

        #endregion

        #region private fields

        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// Must stay below _invariantInstance, because static initializers run in textual order and
        /// _instance is built from it.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        #endregion
    }
}
