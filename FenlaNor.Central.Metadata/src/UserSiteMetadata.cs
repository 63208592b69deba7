using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.Central.Metadata {
	/// <summary>
	/// Represents table metadata for 'tblUserSite' table.
	/// </summary>
	public static class UserSiteMetadata {
		// Efficiency hack to share single instances of metadata.
		// We break single-instance rule for partial metadata references - plus they are very small:
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// A single connection-specific metadata object is shared by every use of this table, and
		/// it is built on the shared invariant instance.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		/// <summary>
		/// Table metadata table name: <em>tblUserSite</em>.
		/// </summary>
		public const string TableName = "tblUserSite";

		/// <summary>
		/// Gets the common metadata (the same for all connections) for 'tblUserSite' table.
		/// </summary>
		public static RecordInvariantMetadata Invariant => _invariantInstance;

		/// <summary>
		/// Gets the connection-specific metadata for 'tblUserSite' table metadata.
		/// </summary>
		public static RecordMetadata Instance => _instance;

		#region Fabrication

		private static RecordInvariantMetadata GetInvariantMetadata() {
			return new RecordInvariantMetadata(
				TableName,
				GetInvariantFieldMetadata(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes());
		}

		/// <summary>
		/// The position of each entry in this array is its field index, and it must match the slot
		/// numbers used in UserSite. Each entry's second argument is the field's default value.
		/// </summary>
		private static FieldInvariantMetadata[] GetInvariantFieldMetadata() {
			return new[] {
			new FieldInvariantMetadata(UserSiteFieldIndex.fldUserSiteId.ToString(),	FP.UnknownId),
			new FieldInvariantMetadata(UserSiteFieldIndex.fldUserId.ToString(),	FP.UnknownId),
			new FieldInvariantMetadata(UserSiteFieldIndex.fldSiteReferenceId.ToString(),	FP.UnknownId),
			new FieldInvariantMetadata(UserSiteFieldIndex.fldCreatorId.ToString(),	FP.UnknownId),
			new FieldInvariantMetadata(UserSiteFieldIndex.fldDateCreated.ToString(),	FP.UnknownDate),
			new FieldInvariantMetadata(UserSiteFieldIndex.fldDateLastUpdated.ToString(),	FP.UnknownDate),
			new FieldInvariantMetadata(UserSiteFieldIndex.fldIsActive.ToString(),	false),
			new FieldInvariantMetadata(UserSiteFieldIndex.fldUserName.ToString(),	string.Empty, 64),
			new FieldInvariantMetadata(UserSiteFieldIndex.fldLastUpdatedById.ToString(),	FP.UnknownId),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey() {
			// This passes 1, the number of key fields. The table has one key column.
			return new RecordPrimaryKey(1); // store the number of fields for faster creation
		}

		private static RecordIndex[] GetIndexes() {
			// Returning null means the table declares no indexes to the metadata.
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys() {
			// Returning null means the table declares no foreign keys, so references to users or
			// sites are not described here.
			return null;
		}

		#endregion // Fabrication

		/// <summary>
		/// Field names as strings
		/// </summary>
		public static class FieldNames {
			/// <summary>
			/// Name of <see cref="UserSiteFieldIndex.fldUserSiteId"/> field in the database
			/// </summary>
			public const string fldUserSiteId = "fldUserSiteId";
			/// <summary>
			/// Name of <see cref="UserSiteFieldIndex.fldUserId"/> field in the database
			/// </summary>
			public const string fldUserId = "fldUserId";
			/// <summary>
			/// Name of <see cref="UserSiteFieldIndex.fldSiteReferenceId"/> field in the database
			/// </summary>
			public const string fldSiteReferenceId = "fldSiteReferenceId";
			/// <summary>
			/// Name of <see cref="UserSiteFieldIndex.fldCreatorId"/> field in the database
			/// </summary>
			public const string fldCreatorId = "fldCreatorId";
			/// <summary>
			/// Name of <see cref="UserSiteFieldIndex.fldDateCreated"/> field in the database
			/// </summary>
			public const string fldDateCreated = "fldDateCreated";
			/// <summary>
			/// Name of <see cref="UserSiteFieldIndex.fldDateLastUpdated"/> field in the database
			/// </summary>
			public const string fldDateLastUpdated = "fldDateLastUpdated";
			/// <summary>
			/// Name of <see cref="UserSiteFieldIndex.fldIsActive"/> field in the database
			/// </summary>
			public const string fldIsActive = "fldIsActive";
			/// <summary>
			/// Name of <see cref="UserSiteFieldIndex.fldUserName"/> field in the database
			/// </summary>
			public const string fldUserName = "fldUserName";
			/// <summary>
			/// Name of <see cref="UserSiteFieldIndex.fldLastUpdatedById"/> field in the database
			/// </summary>
			public const string fldLastUpdatedById = "fldLastUpdatedById";
		}
	}
}
