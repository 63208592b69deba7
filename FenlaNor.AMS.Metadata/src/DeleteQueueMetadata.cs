/*
 * Builds the description of tblDeleteQueue once, on first use: the invariant metadata combines the
 * table name, five field definitions, a primary key and null foreign key and index lists, and the
 * shared metadata wraps that same invariant object.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary> Metadata for DeleteQueue. </summary>
	public static class DeleteQueueMetadata
	{
		/// <summary> Gets the invariant metadata. </summary>
		public static RecordInvariantMetadata Invariant => _invariantInstance;

		/// <summary> Gets the shared metadata, useful for RecordLocation information. </summary>
		public static RecordMetadata Instance => _instance;

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata( TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes() );
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			// Array position is the field index that DeleteQueue's properties read and write, 0
			// through 4, so reordering entries shifts every property.
			return new FieldInvariantMetadata[]
				{
					new FieldInvariantMetadata("fldDeleteQueueId", FP.UnknownId),
					new FieldInvariantMetadata("fldTable", "", 0),
					new FieldInvariantMetadata("fldPKFieldList", "", 0),
					new FieldInvariantMetadata("fldRoleMembershipId", 0),
					new FieldInvariantMetadata( "fldDateCreatedUTC", FP.UnknownDate )
				};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey( 1 );
		}

		private static RecordIndex[] GetIndexes()
		{
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			return null;
		}

		/// <summary> The table name. </summary>
		public const String TableName = "tblDeleteQueue";

		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Static initializers run in textual order, so this must stay below _invariantInstance or
		/// it would receive null.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata( _invariantInstance );
	}
}
