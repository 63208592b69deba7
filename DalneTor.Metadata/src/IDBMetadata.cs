namespace DalneTor.Metadata
{
	/// <summary>
	/// holds meta data information of all exiting tables
	/// </summary>
	public interface IDBMetadata
	{
		/// <summary>
		/// the number of tables
		/// </summary>
		int TableCount
		{
			// Valid indexes for GetTable(int) run from zero to TableCount minus one, so a
			// TableCount of 3 allows indexes 0, 1 and 2.
			get;
		}

		/// <summary>
		/// gets a table by its zero-based index
		/// </summary>
		/// <param name="tableIndex">the zero-based index of the table</param>
		RecordMetadata GetTable(int tableIndex);

		/// <summary>
		/// gets a table by its name
		/// </summary>
		/// <param name="tableName">the name of the table</param>
		/// <returns>the table meta data, or null if the table cannot be found</returns>
		RecordMetadata GetTable(string tableName);
	}
}
