using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalneTor.Data
{
	/// <summary>
	/// Declares information about a database constraint or index.
	/// </summary>
	
	public sealed class DBConstraintOrIndexInfo
	{
		readonly string _name;                           // name of constraint or index
		readonly string _tableName;                      // name of owner table
		readonly ReadOnlyCollection<string> _keyColumnNames;  // name of key column(s)
		readonly ReadOnlyCollection<string> _includeColumnNames; // name of include column(s)


		/// <summary>
		/// Initializes a new instance of the <see cref="DBConstraintOrIndexInfo"/> class.
		/// </summary>
		/// <param name="name">
		/// Name of constraint or index.
		/// </param>
		/// <param name="tableName">
		/// Name of owner table.
		/// </param>
		/// <param name="keyColumnNames">
		/// Name of key column(s).
		/// </param>
		/// <param name="includeColumnNames">
		/// Name of include column(s).
		/// </param>
		
		public
		DBConstraintOrIndexInfo (string name, string tableName,
			IList<string> keyColumnNames, IList<string> includeColumnNames)
		{
			_name = name;
			_tableName = tableName;
			// ReadOnlyCollection wraps the given list without copying, so later changes to the
			// caller's list show through these properties; a null list throws
			// ArgumentNullException here.
			_keyColumnNames = new ReadOnlyCollection<string> (keyColumnNames);
			_includeColumnNames = new ReadOnlyCollection<string> (includeColumnNames);
		}


		/// <summary>
		/// Gets the name of the constraint or index.
		/// </summary>
		
		public string
		Name
		{
			get {
				return _name;
			}
		}


		/// <summary>
		/// Gets the name of the owner database table.
		/// </summary>
		
		public string
		TableName
		{
			get {
				return _tableName;
			}
		}


		/// <summary>
		/// Gets a read-only collection of column names that are part of the
		/// constraint or index key.
		/// </summary>
		
		public IList<string>
		KeyColumnNames
		{
			get {
				return _keyColumnNames;
			}
		}


		/// <summary>
		/// Gets a read-only collection of column names that are not part of the
		/// constraint or index key.
		/// </summary>
		
		public IList<string>
		IncludeColumnNames
		{
			get {
				return _includeColumnNames;
			}
		}
	}
}
