/*
 * Pairs a local field, given by its position, with a foreign field, given by its name, plus a
 * read-only list of integer values to ignore.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalneTor.Metadata {
	public sealed class RecordForeignKeyField {

		private readonly int _localFieldIndex;
		private readonly string _foreignFieldName;
		private readonly ReadOnlyCollection<int> _ignoreValues;

		public RecordForeignKeyField(int localFieldIndex, string foreignFieldName) : this(localFieldIndex, foreignFieldName, null) { }

		public RecordForeignKeyField(int localFieldIndex, string foreignFieldName, IList<int> ignoreValues) {
			_localFieldIndex = localFieldIndex;
			_foreignFieldName = foreignFieldName;
			// A null list is replaced by one shared empty collection, so IgnoreValues is never
			// null. A non-null list is wrapped, not copied.
			if (ignoreValues == null)
				_ignoreValues = _noIgnoreValues;
			else
				_ignoreValues = new ReadOnlyCollection<int>(ignoreValues);
		}

		public int LocalFieldIndex {
			get { return _localFieldIndex; }
		}

		public string ForeignFieldName {
			get { return _foreignFieldName; }
		}

		public IList<int> IgnoreValues {
			get { return _ignoreValues; }
		}

		private static readonly ReadOnlyCollection<int> _noIgnoreValues = new ReadOnlyCollection<int>(new int[] { });
	}

}
