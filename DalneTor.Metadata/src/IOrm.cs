using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalneTor.Metadata
{
	/// <summary>
	/// Database connection and simple to advanced querying of a database and tables details.
	/// </summary>
	public interface IOrm
	{
		#region Queries select actions to a Record or Collection of records

		/// <summary>
		/// reads records from the database
		/// </summary>
		/// <param name="invariantMetadata">the table to read from</param>
		/// <param name="metadataFieldIndexes">optional indexes of columns to read</param>
		/// <param name="sqlCondition">an optional WHERE clause condition, eg. [MYCOL]>1 OR [MYCOL2] like 'x%'</param>
		/// <param name="orderByFieldIndexes">an optional ORDER BY fieldIndexes, negate the index for descending sort, eg. "-1"</param>
		/// <param name="topLimitCount">an optional limit of how many rows to return, or -1 for unlimited</param>
		/// <param name="distinct">whether to return only distinct rows</param>
		/// <returns>a list of objects mapped from the retrieved data</returns>
		RecordData[] ReadAll(RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct);

		/// <summary>
		/// asynchronously reads records from the database
		/// </summary>
		/// <param name="invariantMetadata">the table to read from</param>
		/// <param name="metadataFieldIndexes">optional indexes of columns to read</param>
		/// <param name="sqlCondition">an optional WHERE clause condition, eg. [MYCOL]>1 OR [MYCOL2] like 'x%'</param>
		/// <param name="orderByFieldIndexes">an optional ORDER BY fieldIndexes, negate the index for descending sort, eg. "-1"</param>
		/// <param name="topLimitCount">an optional limit of how many rows to return, or -1 for unlimited</param>
		/// <param name="distinct">whether to return only distinct rows</param>
		/// <returns>a list of objects mapped from the retrieved data</returns>
		Task<RecordData[]> ReadAllAsync(RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct);

		/// <summary>
		/// attempts to retrieve a single record from the datastore using the primary key fields of the data record
		/// </summary>
		/// <param name="data">the data to retrieve from the datastore</param>
		/// <param name="mustBeFound">whether an exception should be thrown if the record could not be found</param>
		/// <param name="itemName">the name from the user perspective of the data</param>
		/// <param name="metadataFieldIndexes">optional indexes of columns to read</param>
		/// <returns>
		/// Unused: the object record originally passed is updated with the values retrieved from the datastore.
		/// </returns>
		bool Select(RecordData data, bool mustBeFound, string itemName, IEnumerable<int> metadataFieldIndexes);

		/// <summary>
		/// asynchronously attempts to retrieve a single record from the datastore using the primary key fields of the data record
		/// </summary>
		/// <param name="data">the data to retrieve from the datastore</param>
		/// <param name="mustBeFound">whether an exception should be thrown if the record could not be found</param>
		/// <param name="itemName">the name from the user perspective of the data</param>
		/// <param name="metadataFieldIndexes">optional indexes of columns to read</param>
		/// <returns>
		/// Unused: the object record originally passed is updated with the values retrieved from the datastore.
		/// </returns>
		Task<bool> SelectAsync(RecordData data, bool mustBeFound, string itemName, IEnumerable<int> metadataFieldIndexes);
		#endregion

		#region Insert a list or single record
		/// <summary>
		/// saves a list of records to the data store, all primary key fields must have been set to new values
		/// </summary>
		/// <param name="data">the list of records to save to the database</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>the number of records saved to the database</returns>
		int InsertAll(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes);

		/// <summary>
		/// asynchronously saves a list of records to the data store, all primary key fields must have been set to new values
		/// </summary>
		/// <param name="data">the list of records to save to the database</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>the number of records saved to the database</returns>
		Task<int> InsertAllAsync(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes);

		/// <summary>
		/// saves a record to the data store, all primary key fields must have been set to new values
		/// </summary>
		/// <param name="data">data contains the object to save the method will query, save the primitive values to a string database command</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>returns if a row was affected.</returns>
		bool Insert(RecordData data, IEnumerable<int> metadataFieldIndexes);

		/// <summary>
		/// asynchronously saves a record to the data store, all primary key fields must have been set to new values
		/// </summary>
		/// <param name="data">data contains the object to save the method will query, save the primitive values to a string database command</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>returns if a row was affected.</returns>
		Task<bool> InsertAsync(RecordData data, IEnumerable<int> metadataFieldIndexes);
		#endregion

		#region Update a list or single record
		/// <summary>
		/// updates a list of records to the datastore using the primary key to find existing rows, saving all non-primary key fields
		/// </summary>
		/// <param name="data">the list of records to be updated</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>the number of records saved</returns>
		int UpdateAll(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes);

		/// <summary>
		/// asynchronously updates a list of records to the datastore using the primary key to find existing rows, saving all non-primary key fields
		/// </summary>
		/// <param name="data">the list of records to be updated</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>the number of records saved</returns>
		Task<int> UpdateAllAsync(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes);

		/// <summary>
		/// updates a record to the datastore using the primary key to find the existing row, saving all non-primary key fields
		/// </summary>
		/// <param name="data">the record to update</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>True if the record was updated</returns>
		bool Update(RecordData data, IEnumerable<int> metadataFieldIndexes);

		/// <summary>
		/// asynchronously updates a record to the datastore using the primary key to find the existing row, saving all non-primary key fields
		/// </summary>
		/// <param name="data">the record to update</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>True if the record was updated</returns>
		Task<bool> UpdateAsync(RecordData data, IEnumerable<int> metadataFieldIndexes);
		#endregion

		#region For a either vendor, attempt to insert or if that fails, update a list or single record
		/// <summary>
		/// first attempts to insert the list of records, or if that fails, updates a list of records to the datastore using the primary key to find existing rows, saving all non-primary key fields
		/// </summary>
		/// <param name="data">the list of records to be updated or inserted</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>the number of records saved</returns>
		int InsertOrUpdateAll(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes);

		/// <summary>
		/// asynchronously first attempts to insert the list of records, or if that fails, updates a list of records to the datastore using the primary key to find existing rows, saving all non-primary key fields
		/// </summary>
		/// <param name="data">the list of records to be updated or inserted</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>the number of records saved</returns>
		Task<int> InsertOrUpdateAllAsync(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes);

		/// <summary>
		/// first attempts to insert the record, or if that fails, updates a list of records to the datastore using the primary key to find existing rows, saving all non-primary key fields
		/// </summary>
		/// <param name="data">the record to update</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>True if the record was inserted or updated</returns>
		bool InsertOrUpdate(RecordData data, IEnumerable<int> metadataFieldIndexes);

		/// <summary>
		/// asynchronously first attempts to insert the record, or if that fails, updates a list of records to the datastore using the primary key to find existing rows, saving all non-primary key fields
		/// </summary>
		/// <param name="data">the record to update</param>
		/// <param name="metadataFieldIndexes">optional field indexes to write only</param>
		/// <returns>True if the record was inserted or updated</returns>
		Task<bool> InsertOrUpdateAsync(RecordData data, IEnumerable<int> metadataFieldIndexes);
		#endregion

		#region Deletes a list or single record
		/// <summary>
		/// deletes a list of records from the datastore using the primary keys
		/// </summary>
		/// <param name="data">the list of records to delete</param>
		/// <returns>the number of deleted records</returns>
		int DeleteAll(IList<RecordData> data);

		/// <summary>
		/// asynchronously deletes a list of records from the datastore using the primary keys
		/// </summary>
		/// <param name="data">the list of records to delete</param>
		/// <returns>the number of deleted records</returns>
		Task<int> DeleteAllAsync(IList<RecordData> data);

		/// <summary>
		/// deletes a record from the datastore using the primary key
		/// </summary>
		/// <param name="data">the record to delete</param>
		/// <param name="mustSucceed">whether it's to throw an exception if the actual delete affected 0 rows</param>
		/// <returns>True if the record was deleted</returns>
		bool Delete(RecordData data, bool mustSucceed);

		/// <summary>
		/// asynchronously deletes a record from the datastore using the primary key
		/// </summary>
		/// <param name="data">the record to delete</param>
		/// <param name="mustSucceed">whether it's to throw an exception if the actual delete affected 0 rows</param>
		/// <returns>True if the record was deleted</returns>
		Task<bool> DeleteAsync(RecordData data, bool mustSucceed);
		#endregion

		/// <summary>
		/// Creates an available sql builder specific to this vendor and database.
		/// </summary>
		SqlBuilder CreateSqlBuilder();
	}
}
