/*
 * Describes the tblReportLayoutRole2RoleAccess table as metadata: three integer id fields, a
 * primary key, three foreign keys and no indexes. The helper methods build the field, key and
 * index parts and combine them once into a static RecordInvariantMetadata. That result is then
 * wrapped in a RecordMetadata.
 */
using System;
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
	public static class ReportLayoutRole2RoleAccessMetadata
	{
		///<summary>Name of database table containing records of this table type.</summary>
		public const string TableName = "tblReportLayoutRole2RoleAccess";
		///<summary>Return invariant information.</summary>
		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		///<summary>Return thread-safe immutable instance.</summary>
		public static RecordMetadata Instance { get { return _instance; } }
		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}
		private static FieldInvariantMetadata[] GetFields()
		{
			// Array order fixes field positions 0 to 2, which the ReportLayoutRole2RoleAccess
			// properties and the foreign keys below address by index.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldReportLayout", FP.UnknownId) ,
				new FieldInvariantMetadata("fldRoleFrom", FP.UnknownId) ,
				new FieldInvariantMetadata("fldRoleTo", FP.UnknownId) ,
			};
		}
		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(3);
		}
		private static RecordIndex[] GetIndexes()
		{
			// No indexes are declared, so null is passed on.
			return null;
		}
		private static RecordForeignKey[] GetForeignKeys()
		{
			// Positions 1 and 2 both reference tblRole, linking two roles under one report layout.
			return new RecordForeignKey[]
			{ 
				new RecordForeignKey(new RecordForeignKeyField(0,"fldReportLayout"), "tblReportLayout"),
				new RecordForeignKey(new RecordForeignKeyField(1,"fldRole"), "tblRole"),
				new RecordForeignKey(new RecordForeignKeyField(2,"fldRole"), "tblRole")
			};
		}
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Static initializers run in declaration order, so _invariantInstance must stay above this
		/// line or null would be wrapped.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}
}
