/*
 * Describes an index over a record's fields by position: key fields that must be present, optional
 * included fields, an optional name and a fill factor. The shorter overloads pass a null name and
 * a fill factor of -1. GetDefaultName builds a name from a table name and key field names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace DalneTor.Metadata {

	public sealed class RecordIndex {

		private readonly ReadOnlyCollection<int> _keyFieldIndexes;
		private readonly ReadOnlyCollection<int> _includeFieldIndexes;
		private readonly string _name;
		private readonly int _fillFactor;

		public RecordIndex(IList<int> keyFieldIndexes) : this(keyFieldIndexes, null, null, -1) { }
		public RecordIndex(IList<int> keyFieldIndexes, IList<int> includeFieldIndexes) : this(keyFieldIndexes, includeFieldIndexes, null, -1) { }
		public RecordIndex(IList<int> keyFieldIndexes, IList<int> includeFieldIndexes, string name, int fillFactor) {
			if (keyFieldIndexes == null)
				throw new ArgumentNullException("keyFieldIndexes");
			if (keyFieldIndexes.Count == 0)
				throw new ArgumentException("No key field indexes specified", "keyFieldIndexes");
			_keyFieldIndexes = new ReadOnlyCollection<int>(keyFieldIndexes);
			// Null or empty include lists collapse to one shared empty collection, so
			// IncludeFieldIndexes is never null.
			if ((includeFieldIndexes == null) || (includeFieldIndexes.Count == 0))
				_includeFieldIndexes = _noIncludeFieldIndexes;
			else
				_includeFieldIndexes = new ReadOnlyCollection<int>(includeFieldIndexes);
			_name = name;
			_fillFactor = fillFactor;
		}

		public IList<int> KeyFieldIndexes {
			get { return _keyFieldIndexes; }
		}

		public IList<int> IncludeFieldIndexes {
			get { return _includeFieldIndexes; }
		}

		public string Name {
			get { return _name; }
		}

		public int FillFactor {
			get { return _fillFactor; }
		}

		/// <summary>
		/// Joins the parts with underscores after an IX_ prefix. For table Orders with keys
		/// CustomerId and Date it returns IX_Orders_CustomerId_Date.
		/// </summary>
		public static string GetDefaultName(string tableName, IList<string> keyFieldNames) {
			var sb = new StringBuilder();
			sb.Append("IX_").Append(tableName);
			foreach (string keyFieldName in keyFieldNames)
				sb.Append('_').Append(keyFieldName);
			return sb.ToString();
		}

		private static readonly ReadOnlyCollection<int> _noIncludeFieldIndexes = new ReadOnlyCollection<int>(new int[] { });
	}

}
