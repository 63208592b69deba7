/*
 * Wraps a single RecordData built for SCSessionMetadata.Invariant and exposes its slots as typed
 * properties. Each property reads or writes one fixed position, 0 through 27, through the typed
 * getter or setter of the same kind on the record, so a property's type and number are tied to how
 * the record is laid out. An instance is bound to its record for its whole life. It either creates
 * a blank record from the metadata or adopts one that has passed Utilities.ValidateRecordData, and
 * Clone copies the record and wraps the copy.
 */
using System;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Provides the ORM metadata managed class for SCSession
    /// </summary>
    public sealed class SCSession
    {
        #region Members

        /// <summary>
        /// The only state; readonly, so it is assigned once in a constructor and every property
        /// works on this one record.
        /// </summary>
        private readonly RecordData _data;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the SCSession class.
        /// </summary>
        public SCSession()
        {
            // Starts a blank record laid out by the session metadata; what each slot holds before
            // a setter runs is decided by RecordData.
            _data = new RecordData(SCSessionMetadata.Invariant);
        }

        /// <summary>
        /// Creates a new instance of the SCSession class.
        /// </summary>
        public SCSession(RecordData data)
        {
            // The record is checked against the session metadata before it is stored; what happens
            // on a mismatch depends on Utilities.ValidateRecordData.
            Utilities.ValidateRecordData(data, SCSessionMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Creates a new instance of the SCSession class.
        /// </summary>
        public static SCSession Create(RecordData data)
        {
            // Same as the record constructor but usable as a method group, for example with
            // Utilities.ConvertAll, the way the SCProgram ORM code uses SCProgram.Create.
            return new SCSession(data);
        }

        #endregion

        #region RecordData

        public RecordData RecordData
        {
            // Returns the stored record itself rather than a copy made here; the ORM methods pass
            // this record to the orm.
            get { return _data; }
        }

        /// <summary>
        /// Creates and returns a new identical instance of SCSession
        /// </summary>
        public SCSession Clone()
        {
            // Wraps the result of _data.Clone() through Create, so the copy goes through the same
            // validation as any adopted record.
            return Create(_data.Clone());
        }

        #endregion

        #region SessionId

        #region SessionId

        public int SessionId
        {
            // Position 0. Positions follow declaration order up to 27 in this class, and each
            // number is the only link between a property and its slot, so changing one makes the
            // property read a different slot.
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        #endregion
        #endregion

        #region Name

        #region Name

        public string Name
        {
            // String slot 1; Name, Description, CustomHeading and ColumnSortOrder at 1, 7, 20 and
            // 23 are the only string slots in this class.
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        #endregion
        #endregion

        #region WeekId

        #region WeekId

        public int WeekId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        #endregion
        #endregion

        #region CreatedById

        #region CreatedById

        public int CreatedById
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        #endregion
        #endregion

        #region UpdatedById

        #region UpdatedById

        public int UpdatedById
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        #endregion
        #endregion

        #region DateCreated

        #region DateCreated

        public DateTime DateCreated
        {
            // DateCreated, DateUpdated and TimeOfDay at 5, 6 and 12 are the only DateTime slots
            // here.
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        #endregion
        #endregion

        #region DateUpdated

        #region DateUpdated

        public DateTime DateUpdated
        {
            get { return _data.GetDateTime(6); }
            set { _data.SetDateTime(6, value); }
        }

        #endregion
        #endregion

        #region Description

        #region Description

        public string Description
        {
            get { return _data.GetString(7); }
            set { _data.SetString(7, value); }
        }

        #endregion
        #endregion

        #region TimeMinutes

        #region TimeMinutes

        public int TimeMinutes
        {
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }

        #endregion
        #endregion

        #region Distance

        #region Distance

        public int Distance
        {
            get { return _data.GetInt32(9); }
            set { _data.SetInt32(9, value); }
        }

        #endregion
        #endregion

        #region DayIntoWeek

        #region DayIntoWeek

        public int DayIntoWeek
        {
            // DayIntoWeek is an int at slot 10, separate from the seven bool slots DayIntoWeek1 to
            // DayIntoWeek7 at 13 to 19; in this class, setting one never changes the others.
            get { return _data.GetInt32(10); }
            set { _data.SetInt32(10, value); }
        }

        #endregion
        #endregion

        #region Cloneable

        #region Cloneable

        public bool Cloneable
        {
            // Bool slot 11, the only bool outside the run from 13 to 19.
            get { return _data.GetBoolean(11); }
            set { _data.SetBoolean(11, value); }
        }

        #endregion
        #endregion

        #region TimeOfDay

        #region TimeOfDay

        public DateTime TimeOfDay
        {
            get { return _data.GetDateTime(12); }
            set { _data.SetDateTime(12, value); }
        }

        #endregion
        #endregion

        #region DayIntoWeek1

        #region DayIntoWeek1

        public bool DayIntoWeek1
        {
            get { return _data.GetBoolean(13); }
            set { _data.SetBoolean(13, value); }
        }

        #endregion
        #endregion

        #region DayIntoWeek2

        #region DayIntoWeek2

        public bool DayIntoWeek2
        {
            get { return _data.GetBoolean(14); }
            set { _data.SetBoolean(14, value); }
        }

        #endregion
        #endregion

        #region DayIntoWeek3

        #region DayIntoWeek3

        public bool DayIntoWeek3
        {
            get { return _data.GetBoolean(15); }
            set { _data.SetBoolean(15, value); }
        }

        #endregion
        #endregion

        #region DayIntoWeek4

        #region DayIntoWeek4

        public bool DayIntoWeek4
        {
            get { return _data.GetBoolean(16); }
            set { _data.SetBoolean(16, value); }
        }

        #endregion
        #endregion

        #region DayIntoWeek5

        #region DayIntoWeek5

        public bool DayIntoWeek5
        {
            get { return _data.GetBoolean(17); }
            set { _data.SetBoolean(17, value); }
        }

        #endregion
        #endregion

        #region DayIntoWeek6

        #region DayIntoWeek6

        public bool DayIntoWeek6
        {
            get { return _data.GetBoolean(18); }
            set { _data.SetBoolean(18, value); }
        }

        #endregion
        #endregion

        #region DayIntoWeek7

        #region DayIntoWeek7

        public bool DayIntoWeek7
        {
            get { return _data.GetBoolean(19); }
            set { _data.SetBoolean(19, value); }
        }

        #endregion
        #endregion

        #region CustomHeading

        #region CustomHeading

        public string CustomHeading
        {
            get { return _data.GetString(20); }
            set { _data.SetString(20, value); }
        }

        #endregion
        #endregion

        #region LevelId

        #region LevelId

        public int LevelId
        {
            get { return _data.GetInt32(21); }
            set { _data.SetInt32(21, value); }
        }

        #endregion
        #endregion

        #region PredictedRPE

        #region PredictedRPE

        public int PredictedRPE
        {
            // Read as Int32 like every other numeric session field; this class has no double
            // slots.
            get { return _data.GetInt32(22); }
            set { _data.SetInt32(22, value); }
        }

        #endregion
        #endregion

        #region ColumnSortOrder

        #region ColumnSortOrder

        public string ColumnSortOrder
        {
            get { return _data.GetString(23); }
            set { _data.SetString(23, value); }
        }

        #endregion
        #endregion

        #region ProgramType

        #region ProgramType

        public int ProgramType
        {
            get { return _data.GetInt32(24); }
            set { _data.SetInt32(24, value); }
        }

        #endregion
        #endregion

        #region BatchId

        #region BatchId

        public int BatchId
        {
            get { return _data.GetInt32(25); }
            set { _data.SetInt32(25, value); }
        }

        #endregion
        #endregion

        #region StreamIndex

        #region StreamIndex

        public int StreamIndex
        {
            get { return _data.GetInt32(26); }
            set { _data.SetInt32(26, value); }
        }

        #endregion
        #endregion

        #region AnyDayCount

        #region AnyDayCount

        public int AnyDayCount
        {
            // Slot 27, the highest position used in this class.
            get { return _data.GetInt32(27); }
            set { _data.SetInt32(27, value); }
        }

        #endregion
        #endregion
    }
}
