namespace DalneTor.Metadata
{
	internal enum RecordDataStorageType
	{
		Int32,  // boolean, int, datetime
		Double, // double
		String, // string, byte[]
		DateTime,
		/// <summary>
		/// Count is the number of storage types (4), not a storage type.
		/// </summary>
		Count
	}
}
