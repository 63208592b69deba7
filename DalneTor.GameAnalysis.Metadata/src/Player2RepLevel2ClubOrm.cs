/*
 * Extension and static helpers that store and load Player2RepLevel2Club records through an IOrm,
 * always handing the orm the item's RecordData rather than the item itself. Optional lists of
 * Player2RepLevel2ClubFieldIndex values become int sequences through Utilities.NullableConvertAll
 * with CastFieldIndexToInt; the shorter overloads pass null for that list. Single-record reads
 * locate a row by the four-part key of player id, rep level id, club id and sequence number, which
 * SetKey writes onto the item and GetKey reads back. Each synchronous method has an async twin
 * that takes the same steps in the same order, and the bulk methods map a list of items to their
 * RecordData before one orm call.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utilities = DalneTor.GameAnalysis.Metadata.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class Player2RepLevel2ClubOrm
    {
        /// <summary>
        /// Passes null for fieldIndexes to the full Find overload below.
        /// </summary>
        public static bool Find(this Player2RepLevel2Club item, IOrm orm, int playerId, int repLevelId, int clubId, int seqNo, bool mustBeFound)
        {
            return Find(item, orm, playerId, repLevelId, clubId, seqNo, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this Player2RepLevel2Club item, IOrm orm, int playerId, int repLevelId, int clubId, int seqNo, bool mustBeFound)
        {
            return FindAsync(item, orm, playerId, repLevelId, clubId, seqNo, mustBeFound, null);
        }

        /// <summary>
        /// Moves the item to the requested key and selects the row. On a true result the item keeps
        /// the new key along with whatever Select loaded. On a false result the old key is put
        /// back. Because the key is overwritten before Select runs, an exception thrown by Select
        /// leaves the new key on the item, since the restore is never reached.
        /// </summary>
        public static bool Find(this Player2RepLevel2Club item, IOrm orm, int playerId, int repLevelId, int clubId, int seqNo, bool mustBeFound, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            int playerId_saved;
            int repLevelId_saved;
            int clubId_saved;
            int seqNo_saved;
            // Takes a snapshot of the current key so a miss can undo the SetKey call that follows.
            item.GetKey(out playerId_saved, out repLevelId_saved, out clubId_saved, out seqNo_saved);

            item.SetKey(playerId, repLevelId, clubId, seqNo);

            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Example: the item holds (1, 2, 3, 0) and Find asks for (5, 2, 3, 1) and gets false;
            // the item's key is back to (1, 2, 3, 0) after this line.
            item.SetKey(playerId_saved, repLevelId_saved, clubId_saved, seqNo_saved);
            return false;
        }

        /// <summary>
        /// Async form of Find. The old key is restored only after the awaited SelectAsync completes
        /// with false, so other code that reads the item while the select is pending sees the
        /// requested key.
        /// </summary>
        public static async Task<bool> FindAsync(this Player2RepLevel2Club item, IOrm orm, int playerId, int repLevelId, int clubId, int seqNo, bool mustBeFound, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            int playerId_saved;
            int repLevelId_saved;
            int clubId_saved;
            int seqNo_saved;
            item.GetKey(out playerId_saved, out repLevelId_saved, out clubId_saved, out seqNo_saved);

            item.SetKey(playerId, repLevelId, clubId, seqNo);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            item.SetKey(playerId_saved, repLevelId_saved, clubId_saved, seqNo_saved);
            return false;
        }

        public static bool Select(this Player2RepLevel2Club item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this Player2RepLevel2Club item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Selects by the key already set on the item. The table is named by the literal string
        /// here, while FindAll identifies it through Player2RepLevel2ClubMetadata.Invariant.
        /// </summary>
        public static bool Select(this Player2RepLevel2Club item, IOrm orm, bool mustBeFound, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "Player2RepLevel2Club", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Async form of Select, with the same arguments passed to orm.SelectAsync.
        /// </summary>
        public static Task<bool> SelectAsync(this Player2RepLevel2Club item, IOrm orm, bool mustBeFound, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Player2RepLevel2Club", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this Player2RepLevel2Club item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this Player2RepLevel2Club item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// The item's RecordData and the converted field indexes go straight to orm.Insert. No
        /// value comes back from this method.
        /// </summary>
        public static void AddNew(this Player2RepLevel2Club item, IOrm orm, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Async form of AddNew, awaiting orm.InsertAsync.
        /// </summary>
        public static async Task AddNewAsync(this Player2RepLevel2Club item, IOrm orm, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this Player2RepLevel2Club item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this Player2RepLevel2Club item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns the orm's bool unchanged; the row to update is identified from the RecordData.
        /// </summary>
        public static bool Update(this Player2RepLevel2Club item, IOrm orm, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData,Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this Player2RepLevel2Club item, IOrm orm, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this Player2RepLevel2Club item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this Player2RepLevel2Club item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Leaves the choice between insert and update to orm.InsertOrUpdate and returns its bool.
        /// </summary>
        public static bool InsertOrUpdate(this Player2RepLevel2Club item, IOrm orm, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData,Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this Player2RepLevel2Club item, IOrm orm, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes using the key held in the item's RecordData; mustSucceed is passed through to
        /// the orm without change.
        /// </summary>
        public static bool Delete(this Player2RepLevel2Club item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this Player2RepLevel2Club item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a new item with only the four key fields set and every other field left at its
        /// constructor default, then deletes through the item overload.
        /// </summary>
        public static bool Delete(IOrm orm, int playerId, int repLevelId, int clubId, int seqNo, bool mustSucceed)
        {
            var item = new Player2RepLevel2Club();
            item.SetKey(playerId, repLevelId, clubId, seqNo);

            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Async form of the delete by key; it returns the orm's task directly without awaiting it.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int playerId, int repLevelId, int clubId, int seqNo, bool mustSucceed)
        {
            var item = new Player2RepLevel2Club();
            item.SetKey(playerId, repLevelId, clubId, seqNo);

            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// Writes all four key properties. Find and the delete by key both depend on this to target
        /// a row.
        /// </summary>
        public static void SetKey(this Player2RepLevel2Club item, int playerId, int repLevelId, int clubId, int seqNo)
        {
            item.PlayerId = playerId;
            item.RepLevelId = repLevelId;
            item.ClubId = clubId;
            item.SeqNo = seqNo;
        }

        /// <summary>
        /// Reads the four key properties into out parameters, in the same order that SetKey takes
        /// them.
        /// </summary>
        public static void GetKey(this Player2RepLevel2Club item, out int playerId, out int repLevelId, out int clubId, out int seqNo)
        {
            playerId = item.PlayerId;
            repLevelId = item.RepLevelId;
            clubId = item.ClubId;
            seqNo = item.SeqNo;
        }

        /// <summary>
        /// The defaults are all fields, no SQL condition, no ordering, a top limit of -1 and
        /// distinct set to false. The async overload below declares no default values, so callers
        /// must supply every argument.
        /// </summary>
        public static Player2RepLevel2Club[] FindAll(IOrm orm, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes = null, String sqlCondition = null, IEnumerable<Player2RepLevel2ClubFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<Player2RepLevel2Club[]> FindAllAsync(IOrm orm, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<Player2RepLevel2ClubFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows through the invariant metadata, passing sqlCondition to the orm as raw text.
        /// Utilities.ConvertAll then wraps each returned record with Player2RepLevel2Club.Create.
        /// </summary>
        public static Player2RepLevel2Club[] FindAll(IOrm orm, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<Player2RepLevel2ClubFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(Player2RepLevel2ClubMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Player2RepLevel2Club.Create);
        }

        /// <summary>
        /// Async form of FindAll; the conversion to items happens after the read is awaited.
        /// </summary>
        public static async Task<Player2RepLevel2Club[]> FindAllAsync(IOrm orm, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<Player2RepLevel2ClubFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(Player2RepLevel2ClubMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Player2RepLevel2Club.Create);
        }



        /// <summary>
        /// Passes null for fieldIndexes to the full InsertAll overload.
        /// </summary>
        public static Int32 InsertAll(IOrm orm, IList<Player2RepLevel2Club> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<Int32> InsertAllAsync(IOrm orm, IList<Player2RepLevel2Club> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Converts the items to an array of RecordData, one entry per item in list order, and
        /// returns the Int32 that orm.InsertAll reports.
        /// </summary>
        public static Int32 InsertAll(IOrm orm, IList<Player2RepLevel2Club> items, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<Int32> InsertAllAsync(IOrm orm, IList<Player2RepLevel2Club> items, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        /// <summary>
        /// Passes null for fieldIndexes to the full UpdateAll overload.
        /// </summary>
        public static Int32 UpdateAll(IOrm orm, IList<Player2RepLevel2Club> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<Int32> UpdateAllAsync(IOrm orm, IList<Player2RepLevel2Club> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same shape as InsertAll, returning the Int32 from orm.UpdateAll.
        /// </summary>
        public static Int32 UpdateAll(IOrm orm, IList<Player2RepLevel2Club> items, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData),Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<Int32> UpdateAllAsync(IOrm orm, IList<Player2RepLevel2Club> items, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        /// <summary>
        /// Passes null for fieldIndexes to the full InsertOrUpdateAll overload.
        /// </summary>
        public static Int32 InsertOrUpdateAll(IOrm orm, IList<Player2RepLevel2Club> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<Player2RepLevel2Club> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same shape as InsertAll, returning the Int32 from orm.InsertOrUpdateAll.
        /// </summary>
        public static Int32 InsertOrUpdateAll(IOrm orm, IList<Player2RepLevel2Club> items, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<Player2RepLevel2Club> items, IEnumerable<Player2RepLevel2ClubFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        /// <summary>
        /// Unlike the other bulk operations, DeleteAll takes no field-index list; only the records
        /// themselves are passed.
        /// </summary>
        public static Int32 DeleteAll(IOrm orm, IList<Player2RepLevel2Club> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<Int32> DeleteAllAsync(IOrm orm, IList<Player2RepLevel2Club> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }



        /// <summary>
        /// Turns an enum member into its underlying integer, which is the form of field index the
        /// IOrm calls receive.
        /// </summary>
        private static Int32 CastFieldIndexToInt(Player2RepLevel2ClubFieldIndex index)
        {
            return (Int32)index;
        }

        /// <summary>
        /// Method-group target that lets Utilities.ConvertAll map items to RecordData.
        /// </summary>
        private static RecordData GetRecordData(Player2RepLevel2Club item)
        {
            return item.RecordData;
        }
    }
}
