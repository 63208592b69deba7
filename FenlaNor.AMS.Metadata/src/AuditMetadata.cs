using System;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Metadata for tblAudit, which stores the <see cref="Audit"/> class.
	/// </summary>
	public static class AuditMetadata
	{
		/// <summary>
		/// The database name of the record set.
		/// </summary>
		public const string TableName = "tblAudit";

		/// <summary>
		/// Gets the singleton instance of the invariant metadata.
		/// </summary>
		/// <value>An instance of the <see cref="RecordInvariantMetadata"/> class.</value>
		public static RecordInvariantMetadata Invariant
		{
			get
			{
				return _invariantInstance;
			}
		}

		/// <summary>
		/// Gets the singleton instance of the record set metadata.
		/// </summary>
		/// <value>An instance of the <see cref="RecordMetadata"/> class.</value>
		public static RecordMetadata Instance
		{
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// Built once through the static initializer, and that single instance is shared by every
		/// Audit record.
		/// </summary>
		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata
			(
				  TableName
				, GetFields()
				, GetPrimaryKey()
				, GetForeignKeys()
				, GetIndexes()
			);
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			// The array order fixes the field positions used by the Audit properties. For example,
			// fldText is index 8 and matches Audit.Text.
			return new[]
			{
				new FieldInvariantMetadata ("fldAudit", FP.UnknownId)
				, new FieldInvariantMetadata ("fldPerson", FP.UnknownId)
				, new FieldInvariantMetadata ("fldDateTime", FP.UnknownDate)
				, new FieldInvariantMetadata ("fldIPAddress", String.Empty, 50)
				, new FieldInvariantMetadata ("fldAction", FP.UnknownId)
				, new FieldInvariantMetadata ("fldAuditItem", FP.UnknownId)
				, new FieldInvariantMetadata ("fldKeyValue1", FP.UnknownId)
				, new FieldInvariantMetadata ("fldKeyValue2", FP.UnknownId)
				, new FieldInvariantMetadata ("fldText", String.Empty, 0)
				, new FieldInvariantMetadata ("fldRegion", -1)
				, new FieldInvariantMetadata ("fldRole", FP.UnknownId)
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
			// Index entries refer to field positions. For example, the last one covers
			// fldAuditItem, fldDateTime and fldKeyValue1, at positions 5, 2 and 6.
			return new[]
			{
				new RecordIndex(
					  new[] { 2 }
					, new[] { 4, 5 }
				)
				, new RecordIndex(
					  new[] { 1 }
				)
				, new RecordIndex(
					  new[] { 5, 2, 6 }
				)
			};
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			return new[]
			{
				new RecordForeignKey(
					  new RecordForeignKeyField(
						  1
						, "fldPerson"
						, new[] { 0, FP.UnknownId }
					)
					, "tblPerson"
				)
				, new RecordForeignKey(
					  new RecordForeignKeyField(
						  9
						, "fldRegion"
						, new[] { FP.UnknownId }
					)
					, "tblRegion"
				)
				, new RecordForeignKey(
					  new RecordForeignKeyField(
						  10
						, "fldRole"
						, new[] { FP.UnknownId }
					)
					, "tblRole"
				)
			};
		}
		/// <summary>
		/// Declaration order matters here. Static fields initialize top to bottom, and _instance
		/// below reads _invariantInstance, so swapping these lines would hand a null to
		/// RecordMetadata.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}
}
