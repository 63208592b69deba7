/*
 * Stores MatchBreak objects as generic Note records, packing their event ids, UTC offset and start
 * and end times into a tilde-separated note text and unpacking it on read. Every persistence call
 * turns the item into a Note through HydrateToNote and hands its RecordData to the IOrm, and reads
 * come back through DehydrateToMatchEvent. MatchId and Id go into the note key, and all other data
 * lives only in the text. Find must set the key before Select, because Select looks the row up by
 * the item's current key.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

using DalneTor.GameAnalysis;
using DalneTor.Utilities;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class MatchBreakOrm
    {
        // Persistence

        public static bool Find(
            this MatchBreak item,
            IOrm orm,
            int matchId, int id,
            bool mustBeFound)
        {
            // Passes null as the field index list, as do all the short overloads below except
            // FindAll.
            return Find(item, orm, matchId, id, mustBeFound, null);
        }
        public static bool Find(
            this MatchBreak item,
            IOrm orm,
            int matchId, int id,
            bool mustBeFound,
            IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            // Remember old key and set item with new key

            item.GetKey(out int oldMatchId, out int oldId);
            // The new key has to be on the item before Select, because Select builds its lookup
            // record from it. The old key is kept so a miss can put it back.
            item.SetKey(matchId, id);

            // Execute database read

            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            // Restore old key

            item.SetKey(oldMatchId, oldId);
            // On a miss the item ends up unchanged: its key is restored here, and Select copies
            // payload fields only when it succeeds.
            return false;
        }

        public static bool Select(this MatchBreak item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }
        public static bool Select(this MatchBreak item, IOrm orm, bool mustBeFound, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            // The record carries the item's key and its current payload text. The code then relies
            // on orm.Select filling this same record from the matching "Note" row, which is why
            // the record is wrapped again with Note.Create below.
            RecordData record = HydrateToNote(item).RecordData;
            if (!orm.Select(record, mustBeFound, "Note", fieldIndexes.NullableConvertAll(CastFieldIndexToInt)))
                return false;

            // Only the five payload fields are copied back, so the key stays the one used for the
            // lookup. A stored text with fewer than seven fields yields the defaults of a new
            // MatchBreak here.
            MatchBreak found = DehydrateToMatchEvent(Note.Create(record));
            item.MatchEventStartId = found.MatchEventStartId;
            item.MatchEventEndId = found.MatchEventEndId;
            item.UtcOffsetMinutes = found.UtcOffsetMinutes;
            item.DateTimeStartUtc = found.DateTimeStartUtc;
            item.DateTimeEndUtc = found.DateTimeEndUtc;
            return true;
        }

        public static void AddNew(this MatchBreak item, IOrm orm)
        {
            AddNew(item, orm, null);
        }
        public static void AddNew(this MatchBreak item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            orm.Insert(HydrateToNote(item).RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Update(this MatchBreak item, IOrm orm)
        {
            return Update(item, orm, null);
        }
        public static bool Update(this MatchBreak item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.Update(HydrateToNote(item).RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this MatchBreak item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }
        public static bool InsertOrUpdate(this MatchBreak item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(HydrateToNote(item).RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Delete(
            this MatchBreak item,
            IOrm orm,
            bool mustSucceed)
        {
            // The whole hydrated record, payload text included, goes to the ORM, and mustSucceed
            // is passed through unchanged.
            return orm.Delete(HydrateToNote(item).RecordData, mustSucceed);
        }

        public static bool Delete(
            IOrm orm,
            int matchId, int id,
            bool mustSucceed)
        {
            // Only the key is set on this fresh item, so the rest of the record is built from its
            // default values.
            MatchBreak item = new MatchBreak();

            item.SetKey(matchId, id);

            return Delete(item, orm, mustSucceed);
        }

        // Key

        private const char _noteSeparator = '~';

        public static void SetKey(this MatchBreak item, int matchId, int id)
        {
            item.MatchId = matchId;
            item.Id = id;
        }
        public static void GetKey(this MatchBreak item, out int matchId, out int id)
        {
            matchId = item.MatchId;
            id = item.Id;
        }

        public static MatchBreak[] FindAll(
            IOrm orm,
            IEnumerable<NoteFieldIndex> fieldIndexes = null,
            string sqlCondition = null,
            IEnumerable<NoteFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        public static MatchBreak[] FindAll(
            IOrm orm,
            IEnumerable<NoteFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<NoteFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            // Rows are read as NoteMetadata.Invariant notes. The shown code adds no note-type
            // condition of its own, so any narrowing to break notes comes from sqlCondition. Each
            // row then goes through DehydrateToMatchEvent, so it gets that method's handling of
            // short or malformed text.
            return orm.ReadAll(
                    NoteMetadata.Invariant,
                    fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                    sqlCondition,
                    orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                )
                .ConvertAll(Note.Create)
                .Select(n => DehydrateToMatchEvent(n))
                .ToArray();
        }

        public static int InsertAll(IOrm orm, IList<MatchBreak> items)
        {
            return InsertAll(orm, items, null);
        }
        public static int InsertAll(IOrm orm, IList<MatchBreak> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            // Each item is hydrated separately through GetRecordData, and the ORM's int result is
            // returned unchanged.
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<MatchBreak> items)
        {
            return UpdateAll(orm, items, null);
        }
        public static int UpdateAll(IOrm orm, IList<MatchBreak> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<MatchBreak> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }
        public static int InsertOrUpdateAll(IOrm orm, IList<MatchBreak> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int DeleteAll(IOrm orm, IList<MatchBreak> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        private static int CastFieldIndexToInt(NoteFieldIndex index)
        {
            return (int)index;
        }
        private static RecordData GetRecordData(MatchBreak item)
        {
            return HydrateToNote(item).RecordData;
        }

        // Note translation

        private static Note HydrateToNote(MatchBreak matchBreak)
        {
            // Note text

            Note note = new Note();

            // The note key is (MatchId, NoteTypeId, -1, -1, Id). DehydrateToMatchEvent reads back
            // only MatchId and Id, so those two alone carry the MatchBreak key.
            note.SetKey(
                matchBreak.MatchId,
                matchBreak.NoteTypeId,
                -1, -1,
                matchBreak.Id
            );

            note.OppositionId = -1;
            // Seven fields are written: start id as an int, start id as its ToString text, end id
            // as an int, end id as its ToString text, the offset in minutes, and the start and end
            // times in yyyy-MM-dd HH:mm:ss.fff. For example, start 3, end 4 and offset -60 produce
            // "3", a name, "4", a name, "-60" and the two times, joined by '~'. Invariant culture
            // keeps the text independent of the current culture, and ticks below one millisecond
            // are lost.
            note.Text = String.Concat(
                ((int)matchBreak.MatchEventStartId).ToString(CultureInfo.InvariantCulture)
                , _noteSeparator
                , matchBreak.MatchEventStartId.ToString()
                , _noteSeparator
                , ((int)matchBreak.MatchEventEndId).ToString(CultureInfo.InvariantCulture)
                , _noteSeparator
                , matchBreak.MatchEventEndId.ToString()

                , _noteSeparator
                , matchBreak.UtcOffsetMinutes.ToString(CultureInfo.InvariantCulture)
                , _noteSeparator
                , matchBreak.DateTimeStartUtc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                , _noteSeparator
                , matchBreak.DateTimeEndUtc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
            );

            return note;
        }
        private static MatchBreak DehydrateToMatchEvent(Note note)
        {
            MatchBreak matchBreak = new MatchBreak();

            matchBreak.SetKey(
                note.MatchId,
                note.Id);

            string[] args = note.Text.Split(_noteSeparator);

            // A text with fewer than seven fields leaves ids, offset and times at their defaults,
            // and extra fields are ignored. A field that is not a valid number or date makes
            // int.Parse or DateTime.Parse throw FormatException.
            if (args.Length >= 7)
            {
                // Ids are rebuilt from the numeric fields 0 and 2. The ToString texts in fields 1
                // and 3 are never read.
                matchBreak.MatchEventStartId = (MatchEventId)int.Parse(args[0], CultureInfo.InvariantCulture);
                matchBreak.MatchEventEndId = (MatchEventId)int.Parse(args[2], CultureInfo.InvariantCulture);
                matchBreak.UtcOffsetMinutes = int.Parse(args[4], CultureInfo.InvariantCulture);
                // The stored format has no zone marker, so DateTime.Parse returns these times with
                // DateTimeKind.Unspecified.
                matchBreak.DateTimeStartUtc = DateTime.Parse(args[5], CultureInfo.InvariantCulture);
                matchBreak.DateTimeEndUtc = DateTime.Parse(args[6], CultureInfo.InvariantCulture);
            }

            return matchBreak;
        }
    }
}
