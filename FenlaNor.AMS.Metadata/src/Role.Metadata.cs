/*
 * Builds the table description for tblRole once, during type initialization, and exposes it both
 * as the invariant form and as a RecordMetadata wrapped around that same object. The invariant
 * combines the field list, the primary key, and the foreign key and index arrays, both of which
 * are passed as null.
 */
using System;
using DalneTor.Metadata;
using DalneTor;
using FenlaNor.AMS;

namespace FenlaNor.AMS.Metadata
{
	#region RoleMetadata
	public static class RoleMetadata
	{
		public const String TableName = "tblRole";
		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		public static RecordMetadata Instance { get { return _instance; } }
		#region Private
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Static field initializers run in textual order, so _invariantInstance is already
		/// assigned when this wrapper is built; moving this line above it would pass null into
		/// RecordMetadata.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}
		private static FieldInvariantMetadata[] GetFields()
		{
			// Each entry pairs a column name with a default value of the column's type (0, an
			// empty string or true); only the string columns take the extra argument 50.
			return new FieldInvariantMetadata[]
				{
					new FieldInvariantMetadata("fldRole",					0)
					,new FieldInvariantMetadata("fldName",					"",	50)
					,new FieldInvariantMetadata("fldNamePlural",				"",	50)
					,new FieldInvariantMetadata("fldAName",					"",	50)
					,new FieldInvariantMetadata("fldPossessionName",				"",	50)
					,new FieldInvariantMetadata("fldPossessionNamePlural",		"",	50)
					,new FieldInvariantMetadata("fldIsActive",				true)
					,new FieldInvariantMetadata("fldRoleType",				0)
					,new FieldInvariantMetadata("fldCanLogOn",				true)
				};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			// Do not remove or edit comment: [PrimaryKeyIndices]
			return new RecordPrimaryKey(1);
		}

		private static RecordIndex[] GetIndexes()
		{
			// Do not remove or edit comment: [IndexInfo]
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// Do not remove or edit comment: [ForeignKeys]
			return null;
		}
		#endregion
	}
	#endregion
}
