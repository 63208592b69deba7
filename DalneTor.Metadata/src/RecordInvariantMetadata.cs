/*
 * Holds a record's shape: its name, field list, primary key, and optional foreign keys, indexes
 * and unique constraints, all exposed read-only. The constructor checks the required parts and
 * swaps missing optional lists for shared empty ones. It then gives each field a position within
 * the storage bucket that its data type maps to. The per-bucket totals are handed, together with
 * this object, to RecordData.CreateDefaultRecord, so DefaultRecord is built last, after every
 * other field is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalneTor.Metadata {

	public sealed class RecordInvariantMetadata {

		private readonly string _name;
		private readonly ReadOnlyCollection<FieldInvariantMetadata> _fields;
		private readonly RecordPrimaryKey _primaryKey;
		private readonly ReadOnlyCollection<RecordForeignKey> _foreignKeys;
		private readonly ReadOnlyCollection<RecordIndex> _indexes;
		private readonly ReadOnlyCollection<RecordUnique> _uniques;

		/// <summary>
		/// For each field, its zero-based position among the fields that share its storage bucket.
		/// </summary>
		internal readonly int[] FieldIndexWithinStorageType;
		internal readonly RecordData DefaultRecord;

		private static readonly ReadOnlyCollection<RecordForeignKey> _noForeignKeys = new ReadOnlyCollection<RecordForeignKey>(new RecordForeignKey[] { });
		private static readonly ReadOnlyCollection<RecordIndex> _noIndexes = new ReadOnlyCollection<RecordIndex>(new RecordIndex[] { });
		private static readonly ReadOnlyCollection<RecordUnique> _noUniques = new ReadOnlyCollection<RecordUnique>(new RecordUnique[] { });

		/// <summary>
		/// The table is indexed by the integer value of a field's DataType, and each entry names
		/// one of four buckets, 0 to 3, matching the size of the counter array in the constructor.
		/// A DataType value past the ninth entry throws IndexOutOfRangeException.
		/// </summary>
		private static int[] CreateFieldTypeToStorageType() {
			return new int[] {
				0,
				0,
				0,
				0,
				1,
				1,
				2,
				3,
				2
			};
		}

		private static readonly int[] _fieldTypeToStorageType = CreateFieldTypeToStorageType();

		public RecordInvariantMetadata(string name, IList<FieldInvariantMetadata> fields, RecordPrimaryKey primaryKey) : this(name, fields, primaryKey, null, null, null) { }
		public RecordInvariantMetadata(string name, IList<FieldInvariantMetadata> fields, RecordPrimaryKey primaryKey, IList<RecordForeignKey> foreignKeys) : this(name, fields, primaryKey, foreignKeys, null, null) { }
		public RecordInvariantMetadata(string name, IList<FieldInvariantMetadata> fields, RecordPrimaryKey primaryKey, IList<RecordForeignKey> foreignKeys, IList<RecordIndex> indexes) : this(name, fields, primaryKey, foreignKeys, indexes, null) { }
		public RecordInvariantMetadata(string name, IList<FieldInvariantMetadata> fields, RecordPrimaryKey primaryKey, IList<RecordForeignKey> foreignKeys, IList<RecordIndex> indexes, IList<RecordUnique> uniques) {
			// An empty name is rejected as well as a null one, both with ArgumentNullException.
			if (String.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");
			if (fields == null)
				throw new ArgumentNullException("fields");
			if (fields.Count == 0)
				throw new ArgumentException("No fields specified", "fields");
			if (primaryKey == null)
				throw new ArgumentNullException("primaryKey");

			_name = name;
			_fields = new ReadOnlyCollection<FieldInvariantMetadata>(fields);
			_primaryKey = primaryKey;
			if ((foreignKeys == null) || (foreignKeys.Count == 0))
				_foreignKeys = _noForeignKeys;
			else
				_foreignKeys = new ReadOnlyCollection<RecordForeignKey>(foreignKeys);
			if ((indexes == null) || (indexes.Count == 0))
				_indexes = _noIndexes;
			else
				_indexes = new ReadOnlyCollection<RecordIndex>(indexes);
			if ((uniques == null) || (uniques.Count == 0))
				_uniques = _noUniques;
			else
				_uniques = new ReadOnlyCollection<RecordUnique>(uniques);

			// Each bucket keeps a running count, and a field takes the current count as its index
			// before the count is raised. For fields whose types map to buckets 0, 1 and 0, the
			// indexes come out 0, 0 and 1, and the counts end as 2, 1, 0 and 0.
			int fieldsCount = _fields.Count;
			int[] storageTypeAllocJ = new int[4];
			FieldIndexWithinStorageType = new int[fieldsCount];
			for (int i = 0; i < fieldsCount; ++i) {
				int storageType = _fieldTypeToStorageType[(int)_fields[i].DataType];
				FieldIndexWithinStorageType[i] = storageTypeAllocJ[storageType];
				++storageTypeAllocJ[storageType];
			}

			DefaultRecord = RecordData.CreateDefaultRecord(this, storageTypeAllocJ);
		}

		public string Name {
			get { return _name; }
		}

		public IList<FieldInvariantMetadata> Fields {
			get { return _fields; }
		}

		public RecordPrimaryKey PrimaryKey {
			get { return _primaryKey; }
		}

		public IList<RecordForeignKey> ForeignKeys {
			get { return _foreignKeys; }
		}

		public IList<RecordIndex> Indexes {
			get { return _indexes; }
		}

		public IList<RecordUnique> Uniques {
			get { return _uniques; }
		}
	}

}
