/*
 * Builds the static description of the tblTournament table once, when the class is first used: 25
 * ordered fields, a primary key, four foreign keys and no indexes. GetInvariantMetadata combines
 * the results of the helper methods into a RecordInvariantMetadata, and a RecordMetadata is then
 * layered on top of it. Tournament and TournamentOrm use the invariant to create, check and read
 * records. Each field's position in GetFields is the index used both by the Tournament properties
 * and by the foreign key definitions here.
 */
using FP = DalneTor.Core.FP;
using FieldInvariantMetadata = DalneTor.Metadata.FieldInvariantMetadata;
using RecordData = DalneTor.Metadata.RecordData;
using RecordForeignKey = DalneTor.Metadata.RecordForeignKey;
using RecordForeignKeyField = DalneTor.Metadata.RecordForeignKeyField;
using RecordInvariantMetadata = DalneTor.Metadata.RecordInvariantMetadata;
using RecordIndex = DalneTor.Metadata.RecordIndex;
using RecordMetadata = DalneTor.Metadata.RecordMetadata;
using RecordPrimaryKey = DalneTor.Metadata.RecordPrimaryKey;

namespace FenlaNor.AMS.Metadata
{
    public static class TournamentMetadata
    {
        #region constants

        public const string TableName = @"tblTournament";

        #endregion

        #region public implementation

        /// <summary>
        /// One shared object; Tournament's constructors and TournamentOrm.FindAll all build on this
        /// same instance.
        /// </summary>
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
        /// Order is significant because array position is the field index: for example, fldDrawSize
        /// at 7 backs Tournament.DrawSizeId, and fldSurface at 8 backs SurfaceId and the tblCode
        /// foreign key. Each second argument has the type of the accessor the matching property
        /// uses: int or FP.UnknownId for GetInt32, FP.UnknownDate for GetDateTime, bool for
        /// GetBoolean and string for GetString.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new[] {
                new FieldInvariantMetadata(@"fldTournament", FP.UnknownId), 
                new FieldInvariantMetadata(@"fldName", "", 100), 
                new FieldInvariantMetadata(@"fldDateStart", FP.UnknownDate), 
                new FieldInvariantMetadata(@"fldDateEnd", FP.UnknownDate), 
                new FieldInvariantMetadata(@"fldDateEntryStart", FP.UnknownDate), 
                new FieldInvariantMetadata(@"fldDateEntryEnd", FP.UnknownDate), 
                new FieldInvariantMetadata(@"fldTournamentType", FP.UnknownId), 
                new FieldInvariantMetadata(@"fldDrawSize", 28), 
                new FieldInvariantMetadata(@"fldSurface", FP.UnknownId), 
                new FieldInvariantMetadata(@"fldPrizeMoney", 0), 
                new FieldInvariantMetadata(@"fldContactName", "", 50), 
                new FieldInvariantMetadata(@"fldContactEmail", "", 64), 
                new FieldInvariantMetadata(@"fldContactTelephone", "", 20), 
                new FieldInvariantMetadata(@"fldUrl", "", 150), 
                new FieldInvariantMetadata(@"fldCreatedBy", FP.UnknownId), 
                new FieldInvariantMetadata(@"fldDateCreatedUTC", FP.UnknownDate), 
                new FieldInvariantMetadata(@"fldModifiedBy", FP.UnknownId), 
                new FieldInvariantMetadata(@"fldDateModifiedUTC", FP.UnknownDate), 
                new FieldInvariantMetadata(@"fldGenderFemales", true), 
                new FieldInvariantMetadata(@"fldGenderMales", true), 
                new FieldInvariantMetadata(@"fldVenueName", "", 80), 
                new FieldInvariantMetadata(@"fldVenueAddress", "", 220), 
                new FieldInvariantMetadata(@"fldVenueLocation", "", 50), 
                new FieldInvariantMetadata(@"fldVenueState", "", 30), 
                new FieldInvariantMetadata(@"fldExternalSource", FP.UnknownId), 
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // TournamentOrm treats TournamentId, field 0, as the whole key in SetKey and GetKey.
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // No indexes are declared; null is handed to RecordInvariantMetadata.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // One shared array holding FP.UnknownId is given as ignore values to the creator,
            // modifier and surface keys; the tournament type key on field 6 gets none.
            var ignoreValues = new[] { FP.UnknownId };

            // Each entry pairs a local field index with a column and table: 14 (CreatedById) and
            // 16 (ModifiedById) go to tblPerson.fldPerson, 6 to
            // tblTournamentType.fldTournamentTypeId, and 8 (SurfaceId) to tblCode.fldCode with the
            // condition string "fldCodeType=82" built by concatenation.
            return new[] {
                new RecordForeignKey(new RecordForeignKeyField(14, @"fldPerson", ignoreValues), @"tblPerson"), 
                new RecordForeignKey(new RecordForeignKeyField(16, @"fldPerson", ignoreValues), @"tblPerson"), 
                new RecordForeignKey(new RecordForeignKeyField(6, @"fldTournamentTypeId"), @"tblTournamentType"), 
                new RecordForeignKey(new RecordForeignKeyField(8, @"fldCode", ignoreValues), 
                    @"tblCode", "", @"fldCodeType=" + 82, true), 
            };
        }

        #endregion

        #region private fields

        /// <summary>
        /// Static initializers run in textual order, so _invariantInstance must stay above
        /// _instance; swapped, _instance would be built from null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        #endregion
    }
}
