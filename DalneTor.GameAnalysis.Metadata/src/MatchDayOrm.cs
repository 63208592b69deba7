/*
 * Persists MatchDay objects as Note records, packing the UTC offset and the start and end times
 * into a tilde-separated note text. Each operation converts the item through HydrateToNote and
 * passes its RecordData to the IOrm, and reads return through DehydrateToMatchDay. MatchId and
 * DayNumber form the key: the day number goes into the fourth note key slot and is read back from
 * PeriodId. Find sets the key before calling Select, because Select looks the row up by the item's
 * current key.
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
    public static class MatchDayOrm
    {
        // Persistence

        public static bool Find(
            this MatchDay item,
            IOrm orm,
            int matchId, int dayNumber,
            bool mustBeFound)
        {
            return Find(item, orm, matchId, dayNumber, mustBeFound, null);
        }
        public static bool Find(
            this MatchDay item,
            IOrm orm,
            int matchId, int dayNumber,
            bool mustBeFound,
            IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            // Remember old key and set item with new key

            item.GetKey(out int oldMatchId, out int oldDayNumber);
            // Select builds its lookup record from the item, so the new key must be set first. The
            // old key is saved so a miss can restore it.
            item.SetKey(matchId, dayNumber);

            // Execute database read

            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            // Restore old key

            item.SetKey(oldMatchId, oldDayNumber);
            // Select copies nothing unless it succeeds, so after a miss the item matches its state
            // before the call.
            return false;
        }

        public static bool Select(this MatchDay item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }
        public static bool Select(this MatchDay item, IOrm orm, bool mustBeFound, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            // The record holds the item's key and current text, and the code relies on orm.Select
            // filling this same record from the "Note" row before it is wrapped again with
            // Note.Create.
            RecordData record = HydrateToNote(item).RecordData;
            if (!orm.Select(record, mustBeFound, "Note", fieldIndexes.NullableConvertAll(CastFieldIndexToInt)))
                return false;

            MatchDay found = DehydrateToMatchDay(Note.Create(record));
            // Only the offset and the two times are copied, so MatchId and DayNumber keep the
            // values used for the lookup. A stored text with fewer than three fields copies in
            // default values.
            item.UtcOffsetMinutes = found.UtcOffsetMinutes;
            item.DateTimeStartUtc = found.DateTimeStartUtc;
            item.DateTimeEndUtc = found.DateTimeEndUtc;
            return true;
        }

        public static void AddNew(this MatchDay item, IOrm orm)
        {
            AddNew(item, orm, null);
        }
        public static void AddNew(this MatchDay item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            orm.Insert(HydrateToNote(item).RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Update(this MatchDay item, IOrm orm)
        {
            return Update(item, orm, null);
        }
        public static bool Update(this MatchDay item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.Update(HydrateToNote(item).RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this MatchDay item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }
        public static bool InsertOrUpdate(this MatchDay item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(HydrateToNote(item).RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Delete(
            this MatchDay item,
            IOrm orm,
            bool mustSucceed)
        {
            // The full hydrated record, text included, goes to the ORM, and mustSucceed is passed
            // through unchanged.
            return orm.Delete(HydrateToNote(item).RecordData, mustSucceed);
        }

        public static bool Delete(
            IOrm orm,
            int matchId, int dayNumber,
            bool mustSucceed)
        {
            // Only the key is set here, so the offset and times in the record are defaults.
            MatchDay item = new MatchDay();

            item.SetKey(matchId, dayNumber);

            return Delete(item, orm, mustSucceed);
        }

        // Key

        private const NoteTypeKnownId _nodeTypeId = NoteTypeKnownId.MatchDatesByDay;
        private const char _noteSeparator = '~';

        public static void SetKey(this MatchDay item, int matchId, int dayNumber)
        {
            item.MatchId = matchId;
            item.DayNumber = dayNumber;
        }
        public static void GetKey(this MatchDay item, out int matchId, out int dayNumber)
        {
            matchId = item.MatchId;
            dayNumber = item.DayNumber;
        }

        public static MatchDay[] FindAll(
            IOrm orm,
            IEnumerable<NoteFieldIndex> fieldIndexes = null,
            string sqlCondition = null,
            IEnumerable<NoteFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        public static MatchDay[] FindAll(
            IOrm orm,
            IEnumerable<NoteFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<NoteFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            // No note-type condition is added here, so any limit to day notes comes from
            // sqlCondition. Every returned row is parsed by DehydrateToMatchDay.
            return orm.ReadAll(
                    NoteMetadata.Invariant,
                    fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                    sqlCondition,
                    orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                )
                .ConvertAll(Note.Create)
                .Select(n => DehydrateToMatchDay(n))
                .ToArray();
        }

        public static int InsertAll(IOrm orm, IList<MatchDay> items)
        {
            return InsertAll(orm, items, null);
        }
        public static int InsertAll(IOrm orm, IList<MatchDay> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            // Each item is hydrated on its own by GetRecordData, and the ORM's int result is
            // returned as is.
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<MatchDay> items)
        {
            return UpdateAll(orm, items, null);
        }
        public static int UpdateAll(IOrm orm, IList<MatchDay> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<MatchDay> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }
        public static int InsertOrUpdateAll(IOrm orm, IList<MatchDay> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int DeleteAll(IOrm orm, IList<MatchDay> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        private static int CastFieldIndexToInt(NoteFieldIndex index)
        {
            return (int)index;
        }
        private static RecordData GetRecordData(MatchDay item)
        {
            return HydrateToNote(item).RecordData;
        }

        // Note translation

        private static Note HydrateToNote(MatchDay matchDay)
        {
            // Note text

            Note note = new Note();

            // The key is (MatchId, MatchDatesByDay, -1, DayNumber, 100). The last value is the
            // same for every MatchDay, so among the values set here only MatchId and DayNumber
            // differ between days. DehydrateToMatchDay reads the day number back from PeriodId, so
            // the fourth argument and that property must stay in step.
            note.SetKey(
                matchDay.MatchId,
                matchDay.NoteTypeId,
                -1, matchDay.DayNumber,
                100
            );

            note.OppositionId = -1;
            // Three fields are written: the offset in minutes, then the start and end times in
            // yyyy-MM-dd HH:mm:ss.fff. For example, an offset of 60 gives "60" followed by the two
            // times, each separated by '~'. Invariant culture keeps the text the same under any
            // current culture, and ticks below one millisecond are dropped.
            note.Text = String.Concat(
                matchDay.UtcOffsetMinutes.ToString(CultureInfo.InvariantCulture)
                , _noteSeparator
                , matchDay.DateTimeStartUtc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                , _noteSeparator
                , matchDay.DateTimeEndUtc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
            );

            return note;
        }
        private static MatchDay DehydrateToMatchDay(Note note)
        {
            MatchDay matchDay = new MatchDay();

            // The day number comes from PeriodId, which matches the fourth argument of the SetKey
            // call in HydrateToNote.
            matchDay.SetKey(
                note.MatchId,
                note.PeriodId);

            string[] args = note.Text.Split(_noteSeparator);

            // A text with fewer than three fields leaves the offset and times at their defaults. A
            // bad number or date makes int.Parse or DateTime.Parse throw FormatException.
            if (args.Length >= 3)
            {
                matchDay.UtcOffsetMinutes = int.Parse(args[0], CultureInfo.InvariantCulture);
                // The stored text has no zone marker, so these times come back with
                // DateTimeKind.Unspecified.
                matchDay.DateTimeStartUtc = DateTime.Parse(args[1], CultureInfo.InvariantCulture);
                matchDay.DateTimeEndUtc = DateTime.Parse(args[2], CultureInfo.InvariantCulture);
            }

            return matchDay;
        }
    }
}
