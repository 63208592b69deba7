/*
 * Wraps a single RecordData laid out by GroupMetadata.Invariant and exposes its slots as typed
 * properties, so a Group holds no state of its own beyond that record. Every property reads and
 * writes one fixed slot number, and those numbers do not follow declaration order. The three
 * Central date setters reduce the value to a day boundary before storing it, while the UTC dates
 * are stored exactly as given. Clone wraps the result of _data.Clone() through Create, so the copy
 * is validated again like any record passed in from outside.
 */
using DalneTor.Metadata;
using System;
using System.Text;

namespace FenlaNor.AMS.Metadata {
	public sealed class Group {
		/// <summary>
		/// The only backing store. The RecordData property hands out this same instance, so changes
		/// made through it show up in the typed properties and the other way round.
		/// </summary>
		private readonly RecordData _data;
		public Group() {
			// Starts from an empty record built from the same invariant metadata that the other
			// constructor validates against.
			_data = new RecordData(GroupMetadata.Invariant);
		}
		public Group(RecordData data) {
			// The given record is checked against GroupMetadata.Invariant before it is adopted,
			// and it is then held by reference, so the caller and this Group share it afterwards.
			Utilities.ValidateRecordData(data, GroupMetadata.Invariant);
			_data = data;
		}
		public static Group Create(RecordData data) {
			return new Group(data);
		}
		public RecordData RecordData {
			get { return _data; }
		}
		public Group Clone() {
			return Group.Create(_data.Clone());
		}

        /// <summary>
        /// Slot numbers are fixed per property: 0–3 come first, then the dates at 4–6, LevelId at 7
        /// and Location at 8. Image sits at 19 and ImageDark at 25, so check the metadata before
        /// renumbering anything.
        /// </summary>
        public Int32 GroupId {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }
        public String Name {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }
        public Int32 RegionId {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }
        public Int32 GroupType {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }
        public Int32 LevelId {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }
        public String Location {
            get { return _data.GetString(8); }
            set { _data.SetString(8, value); }
        }
        public DateTime DateStartCentral {
            get { return _data.GetDateTime(4); }
            // Keeps only the calendar day and stores midnight, so a value at 14:30 on some day is
            // stored as 00:00:00 of that same day. The new DateTime has Kind Unspecified whatever
            // the Kind of the input was.
            set { _data.SetDateTime(4, new DateTime(value.Year, value.Month, value.Day, 0, 0, 0)); }
        }
        public DateTime DateEndCentral {
            get { return _data.GetDateTime(5); }
            // Stores 23:59:59 of the given day with no sub-second part, so a moment between
            // 23:59:59 and the next midnight compares as later than the stored end.
            set { _data.SetDateTime(5, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
        }
        public DateTime DateCutOffCentral {
            get { return _data.GetDateTime(6); }
            // Normalized in the same way as DateEndCentral, to the last whole second of the given
            // day.
            set { _data.SetDateTime(6, new DateTime(value.Year, value.Month, value.Day, 23, 59, 59)); }
        }
        public Boolean IsPrivate {
            get { return _data.GetBoolean(9); }
            set { _data.SetBoolean(9, value); }
        }
        public Boolean IsVisibleToAthletes {
            get { return _data.GetBoolean(10); }
            set { _data.SetBoolean(10, value); }
        }
        public Boolean IsVisibleOnlyToMembers {
            get { return _data.GetBoolean(11); }
            set { _data.SetBoolean(11, value); }
        }
        public Boolean IsActive {
            get { return _data.GetBoolean(12); }
            set { _data.SetBoolean(12, value); }
        }
        public Int32 Image {
            get { return _data.GetInt32(19); }
            set { _data.SetInt32(19, value); }
        }
        public Int32 ImageDark {
            get { return _data.GetInt32(25); }
            set { _data.SetInt32(25, value); }
        }

        public Int32 CreatorId {
            get { return _data.GetInt32(13); }
            set { _data.SetInt32(13, value); }
        }
        public Int32 ModifiedById {
            get { return _data.GetInt32(14); }
            set { _data.SetInt32(14, value); }
        }
        /// <summary>
        /// Unlike the Central dates, the UTC create and modify stamps are written unchanged,
        /// including their time and Kind.
        /// </summary>
        public DateTime DateCreatedUTC {
            get { return _data.GetDateTime(15); }
            set { _data.SetDateTime(15, value); }
        }
        public DateTime DateModifiedUTC {
            get { return _data.GetDateTime(16); }
            set { _data.SetDateTime(16, value); }
        }
        public Int32 ParentGroupId {
            get { return _data.GetInt32(17); }
            set { _data.SetInt32(17, value); }
        }
        public Boolean CannotBeDeleted {
            get { return _data.GetBoolean(18); }
            set { _data.SetBoolean(18, value); }
        }
        public String ExternalId1 {
            get { return _data.GetString(20); }
            set { _data.SetString(20, value); }
        }
        public String ExternalId2 {
            get { return _data.GetString(21); }
            set { _data.SetString(21, value); }
        }
        public String Description {
            get { return _data.GetString(22); }
            set { _data.SetString(22, value); }
        }
        public Int32 BackgroundColor {
            get { return _data.GetInt32(23); }
            set { _data.SetInt32(23, value); }
        }
        public Int32 ForegroundColor {
            get { return _data.GetInt32(24); }
            set { _data.SetInt32(24, value); }
        }
        public String ShortName {
            get { return _data.GetString(26); }
            set { _data.SetString(26, value); }
        }
	}
}
