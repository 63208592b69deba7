/*
 * Describes a unique constraint as a non-empty list of field positions with an optional name. A
 * null or empty list throws at construction, and a valid list is wrapped, not copied.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace DalneTor.Metadata {

	public sealed class RecordUnique {

		private readonly ReadOnlyCollection<int> _fieldIndexes;
		private readonly string _name;

		public RecordUnique(IList<int> fieldIndexes) : this(fieldIndexes, null) { }
		public RecordUnique(IList<int> fieldIndexes, string name) {
			if (fieldIndexes == null)
				throw new ArgumentNullException("fieldIndexes");
			if (fieldIndexes.Count == 0)
				throw new ArgumentException("No field indexes specified", "fieldIndexes");
			_fieldIndexes = new ReadOnlyCollection<int>(fieldIndexes);
			_name = name;
		}

		public IList<int> FieldIndexes {
			get { return _fieldIndexes; }
		}

		public string Name {
			get { return _name; }
		}

		/// <summary>
		/// Same pattern as index names but with a UQ_ prefix: table Orders with key Code gives
		/// UQ_Orders_Code.
		/// </summary>
		public static string GetDefaultName(string tableName, IList<string> keyFieldNames) {
			var sb = new StringBuilder();
			sb.Append("UQ_").Append(tableName);
			foreach (string keyFieldName in keyFieldNames)
				sb.Append('_').Append(keyFieldName);
			return sb.ToString();
		}
	}

}
