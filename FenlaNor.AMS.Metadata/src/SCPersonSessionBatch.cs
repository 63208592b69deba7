/*
 * Wraps one RecordData laid out by SCPersonSessionBatchMetadata.Invariant and exposes its twelve
 * stored values as typed properties at positions 0 to 11. The recurrence settings are kept as ints
 * and cast to RecurrencePattern, RecurrenceDays and RecurrenceEndType on the way in and out. The
 * seven day properties read and change the bits of the RecurrenceDays mask through IsSet and
 * UpdateFlag. Each change rewrites the whole mask stored at position 8.
 */
using System;

using DalneTor.Metadata;


namespace FenlaNor.AMS.Metadata
{
    public sealed class SCPersonSessionBatch
    {
        private readonly RecordData _data;

        public SCPersonSessionBatch()
        {
            _data = new RecordData(SCPersonSessionBatchMetadata.Invariant);
        }

        /// <summary>
        /// Existing data is passed to Utilities.ValidateRecordData with the batch metadata before
        /// it is kept; Create and Clone both build through this constructor.
        /// </summary>
        public SCPersonSessionBatch(RecordData data)
        {
            Utilities.ValidateRecordData(data, SCPersonSessionBatchMetadata.Invariant);
            _data = data;
        }

        public static SCPersonSessionBatch Create(RecordData data)
        {
            return new SCPersonSessionBatch(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public SCPersonSessionBatch Clone()
        {
            return Create(_data.Clone());
        }

        public int BatchId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public string Name
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        public int CreatedById
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int UpdatedById
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public DateTime DateCreated
        {
            get { return _data.GetDateTime(4); }
            set { _data.SetDateTime(4, value); }
        }

        public DateTime DateUpdated
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        /// <summary>
        /// Stored as an int at position 6; any int reads back as a RecurrencePattern, named or not.
        /// </summary>
        public RecurrencePattern RecurrencePattern
        {
            get { return (RecurrencePattern)_data.GetInt32(6); }
            set { _data.SetInt32(6, (int)value); }
        }

        public int RecurrenceRecurEvery
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }

        /// <summary>
        /// Bit mask behind the RecurMonday to RecurSunday properties; each of them reads or
        /// rewrites this value.
        /// </summary>
        public RecurrenceDays RecurrenceDays
        {
            get { return (RecurrenceDays)_data.GetInt32(8); }
            set { _data.SetInt32(8, (int)value); }
        }

        public RecurrenceEndType RecurrenceEndType
        {
            get { return (RecurrenceEndType)_data.GetInt32(9); }
            set { _data.SetInt32(9, (int)value); }
        }

        public DateTime RecurrenceEndDate
        {
            get { return _data.GetDateTime(10); }
            set { _data.SetDateTime(10, value); }
        }

        public int RecurrenceCount
        {
            get { return _data.GetInt32(11); }
            set { _data.SetInt32(11, value); }
        }

        // Convenience update methods

        public bool RecurMonday
        {
            // The getter and setter both read RecurrenceDays first, and the setter writes back the
            // full mask. Example: setting RecurWednesday to false clears only the bits of
            // RecurrenceDays.Wednesday and leaves the rest of the mask as it was.
            get
            {
                return IsSet(this.RecurrenceDays, RecurrenceDays.Monday);
            }
            set
            {
                this.RecurrenceDays = UpdateFlag(this.RecurrenceDays, RecurrenceDays.Monday, value);
            }
        }

        public bool RecurTuesday
        {
            // The other six day properties repeat the Monday pattern, each with its own flag.
            get
            {
                return IsSet(this.RecurrenceDays, RecurrenceDays.Tuesday);
            }
            set
            {
                this.RecurrenceDays = UpdateFlag(this.RecurrenceDays, RecurrenceDays.Tuesday, value);
            }
        }

        public bool RecurWednesday
        {
            get
            {
                return IsSet(this.RecurrenceDays, RecurrenceDays.Wednesday);
            }
            set
            {
                this.RecurrenceDays = UpdateFlag(this.RecurrenceDays, RecurrenceDays.Wednesday, value);
            }
        }

        public bool RecurThursday
        {
            get
            {
                return IsSet(this.RecurrenceDays, RecurrenceDays.Thursday);
            }
            set
            {
                this.RecurrenceDays = UpdateFlag(this.RecurrenceDays, RecurrenceDays.Thursday, value);
            }
        }

        public bool RecurFriday
        {
            get
            {
                return IsSet(this.RecurrenceDays, RecurrenceDays.Friday);
            }
            set
            {
                this.RecurrenceDays = UpdateFlag(this.RecurrenceDays, RecurrenceDays.Friday, value);
            }
        }

        public bool RecurSaturday
        {
            get
            {
                return IsSet(this.RecurrenceDays, RecurrenceDays.Saturday);
            }
            set
            {
                this.RecurrenceDays = UpdateFlag(this.RecurrenceDays, RecurrenceDays.Saturday, value);
            }
        }

        public bool RecurSunday
        {
            get
            {
                return IsSet(this.RecurrenceDays, RecurrenceDays.Sunday);
            }
            set
            {
                this.RecurrenceDays = UpdateFlag(this.RecurrenceDays, RecurrenceDays.Sunday, value);
            }
        }

        /// <summary>
        /// True when any bit of flag is present in flags, so a flag of zero always gives false.
        /// </summary>
        private static bool IsSet(RecurrenceDays flags, RecurrenceDays flag)
        {
            return (flags & flag) != 0;
        }

        /// <summary>
        /// Chooses between Set and Unset, so each day setter can pass its bool straight through.
        /// </summary>
        private static RecurrenceDays UpdateFlag(RecurrenceDays flags, RecurrenceDays flag, bool value)
        {
            return value ? Set(flags, flag) : Unset(flags, flag);
        }

        /// <summary>
        /// OR adds the flag's bits; setting a day that is already set leaves the mask unchanged.
        /// </summary>
        private static RecurrenceDays Set(RecurrenceDays flags, RecurrenceDays flag)
        {
            return flags | flag;
        }
        /// <summary>
        /// AND with the complement removes only the flag's bits; clearing a day that is not set
        /// leaves the mask unchanged.
        /// </summary>
        private static RecurrenceDays Unset(RecurrenceDays flags, RecurrenceDays flag)
        {
            return flags & ~(flag);
        }
    }
}
