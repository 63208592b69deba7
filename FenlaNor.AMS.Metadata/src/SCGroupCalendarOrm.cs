namespace FenlaNor.AMS.Metadata {
    using System;
    using System.Collections.Generic;
    using DalneTor;
    using DalneTor.Metadata;

    /// <summary>
    /// Reads of tblSCGroupCalendar, in the form of the other generated record classes.
    /// </summary>
    public static class SCGroupCalendarOrm {
        /// <summary>
        /// Reads the calendar with the given key into item. When no row matches, the item's
        /// previous key is put back and false is returned.
        /// </summary>
        public static bool Find(this SCGroupCalendar item, IOrm orm, int groupCalendarId, bool mustBeFound = false) {
            int savedGroupCalendarId = item.SCGroupCalendarId;
            item.SCGroupCalendarId = groupCalendarId;
            if (orm.Select(item.RecordData, mustBeFound, @"SCGroupCalendar", null)) {
                return true;
            }
            item.SCGroupCalendarId = savedGroupCalendarId;
            return false;
        }

        /// <summary>
        /// Finds all records with the given fields (null means all fields) matching the SQL condition.
        /// </summary>
        public static SCGroupCalendar[] FindAll(IOrm orm,
                IEnumerable<SCGroupCalendarFieldIndex> fieldIndexes = null,
                string sqlCondition = null,
                IEnumerable<SCGroupCalendarFieldIndex> orderByFieldIndexes = null,
                int topLimitCount = -1) {
            return Utilities.ConvertAll<RecordData, SCGroupCalendar>(
                        orm.ReadAll(SCGroupCalendarMetadata.Invariant,
                            Utilities.NullableConvertAll<SCGroupCalendarFieldIndex, int>(fieldIndexes, CastFieldIndexToInt),
                            sqlCondition,
                            Utilities.NullableConvertAll<SCGroupCalendarFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt),
                            topLimitCount, false),
                        (RecordData data) => { return new SCGroupCalendar(data); });
        }

        private static int CastFieldIndexToInt(SCGroupCalendarFieldIndex index) {
            // The enum value is the field's position in the table metadata.
            return (Int32)index;
        }
    }
}
