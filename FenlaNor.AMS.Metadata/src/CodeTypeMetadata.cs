/*
 * Builds the field layout for the tblCodeType table once, in static field initializers, and
 * exposes it both as invariant metadata and as a RecordMetadata built from it.
 * GetInvariantMetadata combines the table name, field list, primary key, foreign keys and indexes;
 * the last two are null here.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class CodeTypeMetadata
	{
		/// <summary>
		/// Must stay declared above _instance: static initializers run in text order, and _instance
		/// is built from this value.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		public const string TableName = "tblCodeType";

		/// <summary>
		/// Gets the invariant metadata for this record.  The benefit of using this instead of <see cref="CodeTypeMetadata.Instance"/>
		/// is that there is no need for field names since it uses numeric indexes.
		/// </summary>
		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}

		public static RecordMetadata Instance
		{
			get { return _instance; }
		}

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(
				TableName,
				GetFields(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes()
			);
		}

		/// <summary>
		/// Array position is each field's numeric index, as the trailing comments note; inserting
		/// or reordering entries shifts the index of every later field.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields()
		{
			return new[]
			{
				new FieldInvariantMetadata("fldCodeType", FP.UnknownId), // 0
				new FieldInvariantMetadata("fldDescription", "--New Code Type--", 50), // 1
				new FieldInvariantMetadata("fldSortOrder", 0), // 2
				new FieldInvariantMetadata("fldIsSystemOnly", false), // 3
				new FieldInvariantMetadata("fldUseForCodeTypeDropDown", true), // 4
				new FieldInvariantMetadata("fldValueType", (int)FPValueType.Integer), // 5
				new FieldInvariantMetadata("fldIsActive", true), // 6
				new FieldInvariantMetadata("fldHasColors", false), // 7
			};
		}
		
		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(
				1
			);
		}

		private static RecordIndex[] GetIndexes()
		{
			return null;
		}
		
		private static RecordForeignKey[] GetForeignKeys()
		{
			return null;
		}
	}
}
