/*
 * Builds the static RecordInvariantMetadata for tblGroupDescendant from two id fields, a primary
 * key, two foreign keys and no indexes. It also wraps that metadata in a RecordMetadata. The
 * position of each field in GetFields is the slot number that GroupDescendant reads, so 0 is
 * fldGroupId and 1 is fldDescendantId.
 */
using DalneTor.Metadata;
using System;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata {
	public static class GroupDescendantMetadata {
		public const string TableName = "tblGroupDescendant";
	
		public static RecordInvariantMetadata Invariant {
			get { return _invariantInstance; }
		}
		public static RecordMetadata Instance {
			get { return _instance; }
		}
	   
		#region Static --------------------------------------------------------------
		/// <summary>
		/// Static initializers run in textual order, so this field must stay above _instance.
		/// Otherwise _instance would be built from a null invariant.
		/// </summary>
		static readonly RecordInvariantMetadata
			_invariantInstance = GetInvariantMetadata();
		static readonly RecordMetadata
			_instance = new RecordMetadata(_invariantInstance);
		
		private static RecordInvariantMetadata GetInvariantMetadata() {
			return new RecordInvariantMetadata(
				TableName,
				GetFields(),
				GetPrimaryKey(),
				GetForeignKeys(), 
				GetIndexes()); 
		}
		private static FieldInvariantMetadata[] GetFields() {
			return new FieldInvariantMetadata[] {
				new FieldInvariantMetadata("fldGroupId", FP.UnknownId),
				new FieldInvariantMetadata("fldDescendantId", FP.UnknownId),
			};
		}
		private static RecordPrimaryKey GetPrimaryKey() {
			return new RecordPrimaryKey(2);
		}
		private static RecordIndex[] GetIndexes() {
			// Returns null rather than an empty array, and that null is passed straight into the
			// RecordInvariantMetadata constructor.
			return null;
		}
		private static RecordForeignKey[] GetForeignKeys() {
			// Each of the two id slots, 0 and 1, gets its own foreign key, and both keys point to
			// tblGroup through "fldGroup".
			return new RecordForeignKey[] {
				new RecordForeignKey(
				    new RecordForeignKeyField(0, "fldGroup"), 
                        "tblGroup"),
				new RecordForeignKey(
				    new RecordForeignKeyField(1, "fldGroup"), 
                        "tblGroup")
			};
		}
		#endregion
	}
}
