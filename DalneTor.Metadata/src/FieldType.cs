namespace DalneTor.Metadata
{
	/// <summary>
	/// The supported types of fields in tables. Note: there is no support for NULL values in the meta data framework.
	/// </summary>
	public enum FieldType
	{
		/// <summary>
		/// Indicates the lower bound of the field type enumeration
		/// <b>Do not use!</b>
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		None = -1,
		/// <summary>
		/// System.Boolean
		/// </summary>
		Boolean,
		/// <summary>
		/// System.Byte
		/// </summary>
		Byte,
		/// <summary>
		/// System.Int16
		/// </summary>
		Int16,
		/// <summary>
		/// System.Int32
		/// </summary>
		Int32,
		/// <summary>
		/// System.Single
		/// </summary>
		Single,
		/// <summary>
		/// System.Double
		/// </summary>
		Double,
		/// <summary>
		/// System.String
		/// </summary>
		String,
		/// <summary>
		/// System.DateTime
		/// </summary>
		DateTime,
		/// <summary>
		/// System.Byte[]
		/// </summary>
		Binary,
		/// <summary>
		/// Indicates the upper bound of the field type enumeration
		/// <b>Do not use!</b>
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		Count
	}
}
