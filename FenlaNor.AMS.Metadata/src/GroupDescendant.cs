/*
 * Typed view over a two-slot RecordData that pairs a group id (slot 0) with a descendant id (slot
 * 1). It is laid out by GroupDescendantMetadata, and its constructors and Clone follow the same
 * validate-then-wrap pattern as Group.
 */
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata {
	public sealed class GroupDescendant {
		private readonly RecordData _data;
		public GroupDescendant() {
			_data = new RecordData(GroupDescendantMetadata.Invariant);
		}
		/// <summary>
		/// Validation runs before assignment, so a record built from other metadata is never stored
		/// here.
		/// </summary>
		public GroupDescendant(RecordData data) {
			Utilities.ValidateRecordData(data, GroupDescendantMetadata.Invariant);
			_data = data;
		}
		public static GroupDescendant Create(RecordData data) {
			return new GroupDescendant(data);
		}
		public GroupDescendant Clone() {
			return GroupDescendant.Create(_data.Clone());
		}
		public RecordData RecordData {
			get { return _data; }
		}

		public Int32 GroupId {
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}
		public Int32 DescendantId {
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}
	}
}
