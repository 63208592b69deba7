/*
 * Validates record metadata and returns the first problem found as a path-style message, or null
 * when everything passes. CheckRecordInvariantMetadata calls CheckTable, which walks the name,
 * fields, primary key, indexes, foreign keys and uniques in that order and stops at the first
 * failure. Each nested check returns a suffix that its caller prefixes with the member it was
 * inspecting. For example, the final text can read "Orders.Fields[2 = Price].Length = 5 is invalid
 * for .DataType = Double". CheckFieldsAndIndexes separately checks that an enum of field positions
 * agrees with a field list.
 */
using System;
using System.Collections.Generic;

namespace DalneTor.Metadata
{
	public static class MetadataHealthCheck
	{
		/// <summary>
		/// Returns null when the metadata passes. Otherwise it returns the table name, or
		/// "metadata" when the table or its name is missing, followed by CheckTable's suffix. For
		/// example, a null argument gives "metadata is null".
		/// </summary>
		public static string CheckRecordInvariantMetadata(RecordInvariantMetadata metadata)
		{
			string error = CheckTable(metadata);
			if (!String.IsNullOrEmpty(error))
			{
				return GetTableNamePrefix(metadata) + error;
			}
			return null;
		}

		/// <summary>
		/// The enum value must equal the field count, and the enum name for each position 0 to
		/// count-1 must equal that field's name exactly (ordinal, case-sensitive). For example,
		/// with members Id = 0, Name = 1, Count = 2 passed as Count, the fields must be [Id, Name];
		/// the list [Id, Title] fails at index 1.
		/// </summary>
		public static string CheckFieldsAndIndexes(IList<FieldInvariantMetadata> fields, Enum fieldIndexCount)
		{
			Type indexEnumType = fieldIndexCount.GetType();
			// Convert.ToInt32 reads the enum's underlying number, so the member passed is the one
			// whose value equals the number of fields.
			int count = Convert.ToInt32(fieldIndexCount);
			if (fields.Count != count)
			{
				return String.Format("Invalid field count = {0} (expected value from {1} enum = {2})", fields.Count, indexEnumType.Name, count);
			}
			for (int index = 0; index < fields.Count; index = checked(index + 1))
			{
				// Enum.GetName returns null when no member has this numeric value, such as at a
				// gap in the enum's numbering.
				string name = Enum.GetName(indexEnumType, index);
				if (null == name)
				{
					return String.Format("Missing index from {0} enum = {1}", indexEnumType.Name, index);
				}
				if (!String.Equals(name, fields[index].Name, StringComparison.Ordinal))
				{
					return String.Format("Field name mismatch at index {0} ({1} enum = {2}, fields = {3})", index, indexEnumType.Name, name, fields[index].Name);
				}
			}
			return null;
		}

		/// <summary>
		/// Used for the outer message prefix and also inside messages that cite the table's field
		/// count.
		/// </summary>
		private static string GetTableNamePrefix(RecordInvariantMetadata table)
		{
			if (table == null || String.IsNullOrEmpty(table.Name))
			{
				// Fall back to using generic prefix.
				return "metadata";
			}
			return table.Name;
		}

		/// <summary>
		/// The order matters. Later checks index into Fields and read field types, so Fields must
		/// be non-null and every field valid before the primary key, indexes, foreign keys and
		/// uniques are examined.
		/// </summary>
		private static string CheckTable(RecordInvariantMetadata table)
		{
			// Check table metadata object.
			if (table == null)
			{
				return " is null";
			}
			if (String.IsNullOrEmpty(table.Name))
			{
				return ".Name is empty";
			}
			if (table.Fields == null)
			{
				return ".Fields is null";
			}
			// A table with zero fields is rejected, so the later checks can rely on at least one
			// field.
			if (table.Fields.Count <= 0)
			{
				return ".Fields.Count = " + table.Fields.Count + " is invalid (non-positive)";
			}
			for (int fieldIndex = 0; fieldIndex < table.Fields.Count; fieldIndex = checked(fieldIndex + 1))
			{
				string error = CheckField(table, fieldIndex);
				if (!String.IsNullOrEmpty(error))
				{
					// The description is the position, extended with " = Name" when the field
					// exists and has a name. A null field therefore reads ".Fields[3] is null".
					string fieldDescription = Convert.ToString(fieldIndex);
					FieldInvariantMetadata field = table.Fields[fieldIndex];
					if (field != null && !String.IsNullOrEmpty(field.Name))
					{
						fieldDescription = fieldDescription + " = " + field.Name;
					}
					return ".Fields[" + fieldDescription + "]" + error;
				}
			}
			{
				// A null primary key is an error. The Indexes, ForeignKeys and Uniques lists must
				// be non-null but may be empty, because their loops then simply run zero times.
				string error = CheckPrimaryKey(table, table.PrimaryKey);
				if (!String.IsNullOrEmpty(error))
				{
					return ".PrimaryKey" + error;
				}
				if (table.Indexes == null)
				{
					return ".Indexes is null";
				}
				for (int indexIndex = 0; indexIndex < table.Indexes.Count; indexIndex = checked(indexIndex + 1))
				{
					error = CheckIndex(table, indexIndex);
					if (!String.IsNullOrEmpty(error))
					{
						string indexDescription = Convert.ToString(indexIndex);
						RecordIndex index = table.Indexes[indexIndex];
						if (index != null && !String.IsNullOrEmpty(index.Name))
						{
							indexDescription = indexDescription + " = " + index.Name;
						}
						return ".Indexes[" + indexDescription + "]" + error;
					}
				}
			}
			if (table.ForeignKeys == null)
			{
				return ".ForeignKeys is null";
			}
			for (int foreignKeyIndex = 0; foreignKeyIndex < table.ForeignKeys.Count; foreignKeyIndex = checked(foreignKeyIndex + 1))
			{
				string error = CheckForeignKey(table, foreignKeyIndex);
				if (!String.IsNullOrEmpty(error))
				{
					string foreignKeyDescription = Convert.ToString(foreignKeyIndex);
					RecordForeignKey foreignKey = table.ForeignKeys[foreignKeyIndex];
					if (foreignKey != null && !String.IsNullOrEmpty(foreignKey.Name))
					{
						foreignKeyDescription = foreignKeyDescription + " = " + foreignKey.Name;
					}
					return ".ForeignKeys[" + foreignKeyDescription + "]" + error;
				}
			}
			if (table.Uniques == null)
			{
				return ".Uniques is null";
			}
			for (int uniqueIndex = 0; uniqueIndex < table.Uniques.Count; uniqueIndex = checked(uniqueIndex + 1))
			{
				string error = CheckUnique(table, uniqueIndex);
				if (!String.IsNullOrEmpty(error))
				{
					string uniqueDescription = Convert.ToString(uniqueIndex);
					RecordUnique unique = table.Uniques[uniqueIndex];
					if (unique != null && !String.IsNullOrEmpty(unique.Name))
					{
						uniqueDescription = uniqueDescription + " = " + unique.Name;
					}
					return ".Uniques[" + uniqueDescription + "]" + error;
				}
			}
			return null;
		}

		/// <summary>
		/// The key fields are the first FieldCount entries of table.Fields. So FieldCount must be
		/// between 1 and the field count, and each of those leading fields must be Byte, Int16,
		/// Int32 or String. For example, FieldCount 2 over [Id:Int32, Created:DateTime] returns "
		/// references field Created with unsupported type = DateTime".
		/// </summary>
		private static string CheckPrimaryKey(RecordInvariantMetadata table, RecordPrimaryKey primaryKey)
		{
			if (primaryKey == null)
			{
				return " is null";
			}
			int fieldCount = primaryKey.FieldCount;
			if (fieldCount <= 0)
			{
				return ".FieldCount = " + fieldCount + " is invalid (non-positive)";
			}
			if (fieldCount > table.Fields.Count)
			{
				return ".FieldCount = " + fieldCount + " is invalid (" + GetTableNamePrefix(table) + ".Fields.Count = " + table.Fields.Count + ")";
			}
			for (int index = 0; index < fieldCount; index = checked(index + 1))
			{
				FieldInvariantMetadata field = table.Fields[index];
				switch (field.DataType)
				{
					case FieldType.Byte:
					case FieldType.Int16:
					case FieldType.Int32:
					case FieldType.String:
						break;
					default:
						return " references field " + field.Name + " with unsupported type = " + field.DataType;
				}
			}
			return null;
		}

		/// <summary>
		/// Fields are checked in order, so every earlier field has already passed its null check.
		/// That is why reading table.Fields[index].Name in the duplicate loop cannot hit a null
		/// field.
		/// </summary>
		private static string CheckField(RecordInvariantMetadata table, int fieldIndex)
		{
			FieldInvariantMetadata field = table.Fields[fieldIndex];
			if (field == null)
			{
				return " is null";
			}
			string fieldName = field.Name;
			if (String.IsNullOrEmpty(fieldName))
			{
				return ".Name is empty";
			}
			// Rejects any value below Boolean or at or above Count. Count serves as the exclusive
			// upper bound of valid types.
			if (field.DataType < FieldType.Boolean || (int)field.DataType >= (int)FieldType.Count)
			{
				return ".DataType = " + field.DataType + " is invalid (out of range)";
			}
			if (field.Length < 0)
			{
				return ".Length = " + field.Length + " is invalid (negative)";
			}
			// Only String and Binary may carry a non-zero length. Zero is accepted for every type,
			// so a String field with length 0 passes.
			if (field.Length != 0)
			{
				switch (field.DataType)
				{
					case FieldType.String:
					case FieldType.Binary:
						break;
					default:
						return ".Length = " + field.Length + " is invalid for .DataType = " + field.DataType;
				}
			}
			if (null == field.DefaultValue)
			{
				return ".DefaultValue is null";
			}
			// The default's runtime type must equal the mapped CLR type exactly, with no widening.
			// An Int32 field whose default is a boxed Int16 fails, even though the value would
			// fit.
			Type defaultValueType = field.DefaultValue.GetType();
			Type metadataType = RecordData.FieldTypeToType(field.DataType);
			if (defaultValueType != metadataType)
			{
				return ".DefaultValue type = " + defaultValueType.Name + " does not match .DataType type = " + metadataType.Name;
			}
			// Names are compared case-insensitively, so "Id" and "ID" count as duplicates.
			for (int index = 0; index < fieldIndex; index = checked(index + 1))
			{
				if (String.Equals(fieldName, table.Fields[index].Name, StringComparison.OrdinalIgnoreCase))
				{
					return ".Name = " + fieldName + " is duplicated";
				}
			}
			return null;
		}

		/// <summary>
		/// Key fields must form a non-empty list of distinct field positions within the field
		/// count. Include fields are optional, but they too must be in range, distinct and absent
		/// from the key list. FillFactor must lie between -1 and 100.
		/// </summary>
		private static string CheckIndex(RecordInvariantMetadata table, int indexIndex)
		{
			RecordIndex idx = table.Indexes[indexIndex];
			if (idx == null)
			{
				return " is null";
			}
			// Check .KeyFieldIndexes.
			if (idx.KeyFieldIndexes.Count <= 0)
			{
				return ".KeyFieldIndexes.Count = " + idx.KeyFieldIndexes.Count + " is invalid (non-positive)";
			}
			for (int fieldIndex = 0; fieldIndex < idx.KeyFieldIndexes.Count; fieldIndex = checked(fieldIndex + 1))
			{
				if (idx.KeyFieldIndexes[fieldIndex] < 0)
				{
					return ".KeyFieldIndexes[" + fieldIndex + "] = " + idx.KeyFieldIndexes[fieldIndex] + " is invalid (negative)";
				}
				if (idx.KeyFieldIndexes[fieldIndex] >= table.Fields.Count)
				{
					return ".KeyFieldIndexes[" + fieldIndex + "] = " + idx.KeyFieldIndexes[fieldIndex] + " is invalid (" + GetTableNamePrefix(table) + ".Fields.Count = " + table.Fields.Count + ")";
				}
				// IndexOf finds the first occurrence, so a position earlier than the current one
				// means the value appeared before. For KeyFieldIndexes [3, 5, 3], at position 2
				// IndexOf(3) is 0, which is less than 2, so the third entry is reported as
				// duplicated.
				if (idx.KeyFieldIndexes.IndexOf(idx.KeyFieldIndexes[fieldIndex]) < fieldIndex)
				{
					return ".KeyFieldIndexes[" + fieldIndex + "] = " + idx.KeyFieldIndexes[fieldIndex] + " is duplicated";
				}
			}
			// Check .IncludeFieldIndexes.
			if (idx.IncludeFieldIndexes != null)
			{
				for (int fieldIndex = 0; fieldIndex < idx.IncludeFieldIndexes.Count; fieldIndex = checked(fieldIndex + 1))
				{
					if (idx.IncludeFieldIndexes[fieldIndex] < 0)
					{
						return ".IncludeFieldIndexes[" + fieldIndex + "] = " + idx.IncludeFieldIndexes[fieldIndex] + " is invalid (negative)";
					}
					if (idx.IncludeFieldIndexes[fieldIndex] >= table.Fields.Count)
					{
						return ".IncludeFieldIndexes[" + fieldIndex + "] = " + idx.IncludeFieldIndexes[fieldIndex] + " is invalid (" + GetTableNamePrefix(table) + ".Fields.Count = " + table.Fields.Count + ")";
					}
					if (idx.KeyFieldIndexes.IndexOf(idx.IncludeFieldIndexes[fieldIndex]) >= 0)
					{
						return ".IncludeFieldIndexes[" + fieldIndex + "] = " + idx.IncludeFieldIndexes[fieldIndex] + " is present in .KeyFieldIndexes[]";
					}
					if (idx.IncludeFieldIndexes.IndexOf(idx.IncludeFieldIndexes[fieldIndex]) < fieldIndex)
					{
						return ".IncludeFieldIndexes[" + fieldIndex + "] = " + idx.IncludeFieldIndexes[fieldIndex] + " is duplicated";
					}
				}
			}
			// The range -1 to 100 inclusive is accepted, so 101 and -2 are both reported.
			if ((idx.FillFactor < -1) || (idx.FillFactor > 100))
			{
				return ".FillFactor = " + idx.FillFactor + " is invalid (out of range)";
			}
			string indexName = idx.Name;
			// Unnamed indexes skip this check, so several unnamed indexes are allowed. Named ones
			// are compared case-insensitively with earlier indexes, which have already passed
			// their null check.
			if (!String.IsNullOrEmpty(indexName))
			{
				// Check for name duplicates among other indexes.
				for (int index = 0; index < indexIndex; index = checked(index + 1))
				{
					if (String.Equals(indexName, table.Indexes[index].Name, StringComparison.OrdinalIgnoreCase))
					{
						return ".Name = " + indexName + " is duplicated";
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Follows the same rules as index key fields: a non-empty list of distinct positions
		/// within the field count, and an optional name that must be unique, case-insensitively,
		/// among earlier uniques.
		/// </summary>
		private static string CheckUnique(RecordInvariantMetadata table, int uniqueIndex)
		{
			RecordUnique unique = table.Uniques[uniqueIndex];
			if (unique == null)
			{
				return " is null";
			}

			// Check .FieldIndexes.
			if (unique.FieldIndexes.Count <= 0)
			{
				return ".FieldIndexes.Count = " + unique.FieldIndexes.Count + " is invalid (non-positive)";
			}

			for (int fieldIndex = 0; fieldIndex < unique.FieldIndexes.Count; fieldIndex = checked(fieldIndex + 1))
			{
				if (unique.FieldIndexes[fieldIndex] < 0)
				{
					return ".FieldIndexes[" + fieldIndex + "] = " + unique.FieldIndexes[fieldIndex] + " is invalid (negative)";
				}
				if (unique.FieldIndexes[fieldIndex] >= table.Fields.Count)
				{
					return ".FieldIndexes[" + fieldIndex + "] = " + unique.FieldIndexes[fieldIndex] + " is invalid (" + GetTableNamePrefix(table) + ".Fields.Count = " + table.Fields.Count + ")";
				}
				if (unique.FieldIndexes.IndexOf(unique.FieldIndexes[fieldIndex]) < fieldIndex)
				{
					return ".FieldIndexes[" + fieldIndex + "] = " + unique.FieldIndexes[fieldIndex] + " is duplicated";
				}
			}

			string uniqueName = unique.Name;
			if (!String.IsNullOrEmpty(uniqueName))
			{
				// Check for name duplicates among other uniques.
				for (int index = 0; index < uniqueIndex; index = checked(index + 1))
				{
					if (String.Equals(uniqueName, table.Uniques[index].Name, StringComparison.OrdinalIgnoreCase))
					{
						return ".Name = " + uniqueName + " is duplicated";
					}
				}
			}

			return null;
		}

		/// <summary>
		/// The fields are checked before the foreign table name, so a bad field is reported even
		/// when the table name is also missing.
		/// </summary>
		private static string CheckForeignKey(RecordInvariantMetadata table, int foreignKeyIndex)
		{
			RecordForeignKey foreignKey = table.ForeignKeys[foreignKeyIndex];
			if (foreignKey == null)
			{
				return " is null";
			}

			// Check .Fields.
			if (foreignKey.Fields.Count <= 0)
			{
				return ".Fields.Count = " + foreignKey.Fields.Count + " is invalid (non-positive)";
			}

			for (int fieldIndex = 0; fieldIndex < foreignKey.Fields.Count; fieldIndex = checked(fieldIndex + 1))
			{
				string error = CheckForeignKeyField(table, foreignKey, fieldIndex);
				if (!String.IsNullOrEmpty(error))
				{
					return ".Fields[" + fieldIndex + "]" + error;
				}
			}

			// Check .ForeignTableName.
			if (String.IsNullOrEmpty(foreignKey.ForeignTableName))
			{
				return ".ForeignTableName is empty";
			}

			return null;
		}

		/// <summary>
		/// A foreign key field must point at an existing local field and name a foreign field. It
		/// must also not reuse a local field already used by an earlier entry of the same key.
		/// </summary>
		private static string CheckForeignKeyField(RecordInvariantMetadata table, RecordForeignKey foreignKey, int foreignKeyFieldIndex)
		{
			RecordForeignKeyField foreignKeyField = foreignKey.Fields[foreignKeyFieldIndex];
			if (foreignKeyField == null)
			{
				return " is null";
			}

			// Check .LocalFieldIndex.
			int localFieldIndex = foreignKeyField.LocalFieldIndex;
			if (localFieldIndex < 0)
			{
				return ".LocalFieldIndex = " + localFieldIndex + " is invalid (negative)";
			}
			if (localFieldIndex >= table.Fields.Count)
			{
				return ".LocalFieldIndex = " + localFieldIndex + " is invalid (" + GetTableNamePrefix(table) + ".Fields.Count = " + table.Fields.Count + ")";
			}

			// Check .ForeignFieldName.
			if (String.IsNullOrEmpty(foreignKeyField.ForeignFieldName))
			{
				return ".ForeignFieldName is empty";
			}

			// Check .IgnoreValues.
			IList<int> ignoreValues = foreignKeyField.IgnoreValues;
			// IgnoreValues holds ints, so a non-empty list is allowed only when the local field
			// maps to Int32; a Byte or Int16 local field with ignore values fails. A null or empty
			// list skips this check.
			if (ignoreValues != null && ignoreValues.Count > 0)
			{
				// Use Int32 type for IgnoreValues elements.
				Type fieldType = RecordData.FieldTypeToType(table.Fields[localFieldIndex].DataType);
				Type ignoreValueType = typeof(Int32);
				if (ignoreValueType != fieldType)
				{
					return ".IgnoreValues element type = " + ignoreValueType.Name + " does not match underlying field type = " + fieldType.Name;
				}
			}

			// Check for duplicates among other fields.
			for (int index = 0; index < foreignKeyFieldIndex; index = checked(index + 1))
			{
				// Earlier entries have already passed their own null check, so reading their
				// LocalFieldIndex here cannot hit a null entry.
				if (localFieldIndex == foreignKey.Fields[index].LocalFieldIndex)
				{
					return ".LocalFieldIndex = " + localFieldIndex + " is duplicated";
				}
			}

			return null;
		}
	}
}
