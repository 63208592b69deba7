/*
 * Records how many fields make up a primary key, plus an optional name; zero is accepted and
 * negative counts throw. GetDefaultName puts PK_ before the table name, so Orders gives PK_Orders.
 */
using System;

namespace DalneTor.Metadata {

	public sealed class RecordPrimaryKey {

		private readonly int _fieldCount;
		private readonly string _name;

		public RecordPrimaryKey(int fieldCount) : this(fieldCount, null) { }
		public RecordPrimaryKey(int fieldCount, string name) {
			if (fieldCount < 0)
				throw new ArgumentOutOfRangeException("fieldCount", "Invalid field count = " + fieldCount.ToString());
			_fieldCount = fieldCount;
			_name = name;
		}

		public int FieldCount {
			get { return _fieldCount; }
		}

		public string Name {
			get { return _name; }
		}

		public static string GetDefaultName(string tableName) {
			return "PK_" + tableName;
		}
	}

}
