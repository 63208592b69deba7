/*
 * Describes a foreign key of a record as a set of field pairings, the name of the table they point
 * to, a condition string for each side, a MustBeFound flag and an optional name, all read-only
 * once built. The single-field constructors wrap their field in a one-element array. Every
 * overload funnels into the six-argument constructor, which stores the values as given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalneTor.Metadata {

	public sealed class RecordForeignKey {

		private readonly ReadOnlyCollection<RecordForeignKeyField> _fields;
		private readonly string _foreignTableName;
		private readonly string _localCondition;
		private readonly string _foreignCondition;
		private readonly bool _mustBeFound;
		private readonly string _name;

		/// <summary>
		/// The shortest overloads default both conditions to String.Empty, MustBeFound to true and
		/// Name to null.
		/// </summary>
		public RecordForeignKey(RecordForeignKeyField field, string foreignTableName) : this(new RecordForeignKeyField[] { field }, foreignTableName, String.Empty, String.Empty, true, null) { }
		public RecordForeignKey(RecordForeignKeyField field, string foreignTableName, string localCondition, string foreignCondition, bool mustBeFound) : this(new RecordForeignKeyField[] { field }, foreignTableName, localCondition, foreignCondition, mustBeFound, null) { }
		public RecordForeignKey(RecordForeignKeyField field, string foreignTableName, string localCondition, string foreignCondition, bool mustBeFound, string name) : this(new RecordForeignKeyField[] { field }, foreignTableName, localCondition, foreignCondition, mustBeFound, name) { }

		public RecordForeignKey(IList<RecordForeignKeyField> fields, string foreignTableName) : this(fields, foreignTableName, String.Empty, String.Empty, true, null) { }
		public RecordForeignKey(IList<RecordForeignKeyField> fields, string foreignTableName, string localCondition, string foreignCondition, bool mustBeFound) : this(fields, foreignTableName, localCondition, foreignCondition, mustBeFound, null) { }
		public RecordForeignKey(IList<RecordForeignKeyField> fields, string foreignTableName, string localCondition, string foreignCondition, bool mustBeFound, string name) {
			// ReadOnlyCollection wraps the caller's list rather than copying it, so later changes
			// to that list show through Fields. A null list makes this line throw
			// ArgumentNullException. No check is made for an empty list or a null table name.
			_fields = new ReadOnlyCollection<RecordForeignKeyField>(fields);
			_foreignTableName = foreignTableName;
			_localCondition = localCondition;
			_foreignCondition = foreignCondition;
			_mustBeFound = mustBeFound;
			_name = name;
		}

		public IList<RecordForeignKeyField> Fields {
			get { return _fields; }
		}

		public string ForeignTableName {
			get { return _foreignTableName; }
		}

		public string LocalCondition {
			get { return _localCondition; }
		}

		public string ForeignCondition {
			get { return _foreignCondition; }
		}

		public bool MustBeFound {
			get { return _mustBeFound; }
		}

		public string Name {
			get { return _name; }
		}
	}

}
