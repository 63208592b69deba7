namespace DalneTor.Metadata
{
	/// <summary>
	/// provides methods to conveniently access field contents
	/// </summary>
	public interface IFieldSecurity
	{
		/// <summary>
		/// the data type expected for this field by the application
		/// </summary>
		FieldType ExpectedDataType
		{
			// A FieldType between Boolean and Binary; None and Count only mark the bounds of the
			// enumeration and are not field types. SecureValue transforms a value on its way into
			// storage and ClearValue transforms it on its way back out.
			get;
		}

		/// <summary>
		/// prepares a (potentially sensitive type-validated) value for storage: ie. hash/encrypt
		/// </summary>
		/// <param name="recordData">the data in context</param>
		/// <param name="value">the value to store in this field which will be tranformed</param>
		/// <returns>the value to store in this field</returns>
		object SecureValue(RecordData recordData, object value);

		/// <summary>
		/// transforms a field value from storage: ie. dehash or decrypt
		/// </summary>
		/// <param name="recordData">the data in context</param>
		/// <param name="value">the value to retrieve from this field which will be tranformed</param>
		/// <returns>the value to retrieve from this field</returns>
		object ClearValue(RecordData recordData, object value);
	}
}
