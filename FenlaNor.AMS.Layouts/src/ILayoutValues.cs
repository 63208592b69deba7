using System;

namespace FenlaNor.AMS.Layouts
{
	/// <summary>
	/// Interface for setting and retrieving values for layout fields
	/// </summary>
	public interface ILayoutValues
	{
		/// <summary>
		/// Sets whether a field is present.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <param name="value">The value to set</param>
		void SetFieldIsPresent(int fieldIndex, bool value);

		/// <summary>
		/// Retrieves whether a field is present.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <returns>The current value for the field</returns>
		bool GetFieldIsPresent(int fieldIndex);

		/// <summary>
		/// Sets a boolean value for a field.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <param name="value">The value to set</param>
		void SetBooleanValue(int fieldIndex, bool value);

		/// <summary>
		/// Retrieves a boolean value for a field.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <returns>The current value for the field</returns>
		bool GetBooleanValue(int fieldIndex);

		/// <summary>
		/// Sets an int value for a field.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <param name="value">The value to set</param>
		void SetInt32Value(int fieldIndex, int value);

		/// <summary>
		/// Retrieves an int value for a field.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <returns>The current value for the field</returns>
		int GetInt32Value(int fieldIndex);

		/// <summary>
		/// Sets a double precision float value for a field.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <param name="value">The value to set</param>
		void SetDoubleValue(int fieldIndex, double value);

		/// <summary>
		/// Retrieves a double precision float value for a field.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <returns>The current value for the field</returns>
		double GetDoubleValue(int fieldIndex);

		/// <summary>
		/// Sets a string value for a field.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <param name="value">The value to set</param>
		void SetStringValue(int fieldIndex, string value);

		/// <summary>
		/// Retrieves a string value for a field.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <returns>The current value for the field</returns>
		string GetStringValue(int fieldIndex);

		/// <summary>
		/// Sets a date time value for a field.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <param name="value">The value to set</param>
		void SetDateTimeValue(int fieldIndex, DateTime value);

		/// <summary>
		/// Retrieves a date time value for a field.
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <returns>The current value for the field</returns>
		DateTime GetDateTimeValue(int fieldIndex);

	}
}
