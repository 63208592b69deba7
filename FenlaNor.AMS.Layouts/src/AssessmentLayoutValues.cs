/*
 * Exposes a caller-supplied list of AssessmentField slots through ILayoutValues, addressed by
 * index. A null slot marks an absent field: setters fill an empty slot with a new AssessmentField
 * before writing, while getters read the slot as it is, so the field must be present. The list
 * reference is kept rather than copied, so every change shows in the caller's list.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
	public sealed class AssessmentLayoutValues : ILayoutValues
	{
		private readonly IList<AssessmentField> _fields;

		public AssessmentLayoutValues( IList<AssessmentField> fields )
		{
			_fields = fields ?? throw new ArgumentNullException( "fields" );
		}

		/// <summary>
		/// Only false does anything, and it empties the slot; true leaves the slot alone, because a
		/// slot becomes present on the next typed setter.
		/// </summary>
		public void SetFieldIsPresent( int fieldIndex, bool value )
		{
			if ( !value )
				_fields[ fieldIndex ] = null;
		}

		public bool GetFieldIsPresent( int fieldIndex )
		{
			return _fields[ fieldIndex ] != null;
		}

		public void SetBooleanValue( int fieldIndex, bool value )
		{
			GetNonNullField( fieldIndex ).BooleanValue = value;
		}

		public bool GetBooleanValue( int fieldIndex )
		{
			return _fields[ fieldIndex ].BooleanValue;
		}

		public void SetInt32Value( int fieldIndex, int value )
		{
			GetNonNullField( fieldIndex ).IntegerValue = value;
		}

		public int GetInt32Value( int fieldIndex )
		{
			return _fields[ fieldIndex ].IntegerValue;
		}

		public void SetDoubleValue( int fieldIndex, double value )
		{
			GetNonNullField( fieldIndex ).FloatValue = value;
		}

		public double GetDoubleValue( int fieldIndex )
		{
			return _fields[ fieldIndex ].FloatValue;
		}

		public void SetStringValue( int fieldIndex, string value )
		{
			GetNonNullField( fieldIndex ).StringValue = value;
		}

		public string GetStringValue( int fieldIndex )
		{
			return _fields[ fieldIndex ].StringValue;
		}

		public void SetDateTimeValue( int fieldIndex, DateTime value )
		{
			GetNonNullField( fieldIndex ).DateTimeValue = value;
		}

		public DateTime GetDateTimeValue( int fieldIndex )
		{
			return _fields[ fieldIndex ].DateTimeValue;
		}

		/// <summary>
		/// For example, with slot 3 null, SetInt32Value(3, 7) stores a new field there and sets its
		/// IntegerValue to 7, after which GetFieldIsPresent(3) returns true.
		/// </summary>
		private AssessmentField GetNonNullField( int fieldIndex )
		{
			if ( _fields[ fieldIndex ] == null )
				_fields[ fieldIndex ] = new AssessmentField();

			return _fields[ fieldIndex ];
		}
	}
}
