/*
 * Builds the schema description for tblSCGroupCalendar2Person once, during static initialization.
 * It has five fields with default values, a primary key, two foreign keys and no indexes. The
 * result is exposed both as an invariant description and as a RecordMetadata built from it.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class SCGroupCalendar2PersonMetadata
	{
		public const string TableName = "tblSCGroupCalendar2Person";

		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		public static RecordMetadata Instance { get { return _instance; } }

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
		    return new RecordInvariantMetadata(
				TableName,
                fields: GetFields(),
                primaryKey: GetPrimaryKey(),
                foreignKeys: GetForeignKeys(),
                indexes: GetIndexes()
                );
		}

		private static FieldInvariantMetadata[] GetFields()
		{
	    // The foreign keys below refer to fields 0 and 1 by position, and SCGroupCalendar2Person
	    // reads its slots by position too. Any reordering here must be matched in both places.
	    return new FieldInvariantMetadata[] {
			new FieldInvariantMetadata("fldGroupCalendar", FP.UnknownId),
			new FieldInvariantMetadata("fldPerson", FP.UnknownId),
			new FieldInvariantMetadata("fldCanViewAll", false),
			new FieldInvariantMetadata("fldCanEditOwn", false),
			new FieldInvariantMetadata("fldCanEditAll", false),
			}
			;
		}

        private static RecordPrimaryKey GetPrimaryKey()
		{
            return new RecordPrimaryKey(2);
		}

		private static RecordIndex[] GetIndexes()
		{
			// Returns null, not an empty array, so RecordInvariantMetadata receives no index list.
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			return new RecordForeignKey[] {
				new RecordForeignKey(
					new RecordForeignKeyField(0, "fldGroupCalendar"),
					"tblSCGroupCalendar"
					),
				new RecordForeignKey(
					new RecordForeignKeyField(1, "fldPerson", new int[] { FP.UnknownId }),
					"tblPerson"
					),
				}
				;
		}
		
		/// <summary>
		/// Static initializers run in textual order, so _invariantInstance must stay above
		/// _instance, which reads it; if the two were swapped, _instance would be built from null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	} 

}
