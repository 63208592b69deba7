namespace DalneTor.Metadata
{
	/// <summary>
	/// gets called to create a new record
	/// </summary>
	/// <typeparam name="T">the type of object the data is mapped to in the mapping class</typeparam>
	/// <param name="data">the loaded data to map to an object</param>
	public delegate T CreateRecordDelegate<T>(RecordData data);
}
