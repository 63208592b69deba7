namespace FenlaNor.AMS.Metadata
{
	using DalneTor.Metadata;
	/// <summary>
	/// POCO object for working with the "tblPerson2DepthChart" database table.
	/// </summary>
	public sealed class Person2DepthChart
	{
		/// <summary>
		/// All properties read and write this record directly; Clone is the only way to get an
		/// independent copy.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Initializes a new, empty instance of Person2DepthChart.
		/// Normally RecordData objects should be obtained from an ORM object.
		/// Consider using ORM access or the Create(RecordData).
		/// </summary>
		public Person2DepthChart()
		{
			// The record is built from the table's invariant metadata, so field positions 0 to 2
			// match the metadata's field order.
			_data = new RecordData(Person2DepthChartMetadata.Invariant);
		}

		/// <summary>
		/// Initializes a new instance of Person2DepthChart with the specified data.
		/// Normally RecordData objects should only be obtained from a Person2DepthChart object.
		/// Consider using ORM access or the Create(RecordData).
		/// </summary>
		public Person2DepthChart(RecordData data)
		{
			// Rejects a RecordData that was built for another table before any property can use
			// the wrong positions.
			Utilities.ValidateRecordData(data, Person2DepthChartMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Initializes a new instance of Person2DepthChart with the specified data.
		/// Normally RecordData objects should only be obtained from a Person2DepthChart object.
		/// Consider using ORM access for the general case.
		/// </summary>
		public static Person2DepthChart Create(RecordData data)
		{
			return new Person2DepthChart(data);
		}

		/// <summary>
		/// Gets the internal RecordData representation of this wrapper object.
		/// </summary>
		public RecordData RecordData
		{
			get
			{
				return this._data;
			}
		}

		/// <summary>
		/// Creates a duplicate copy of this object.
		/// </summary>
		public Person2DepthChart Clone()
		{
			return Create(this._data.Clone());
		}



		/// <summary>
		/// Gets or sets the Person2DepthChart.PersonId FieldValue.
		/// </summary>
		public int PersonId
		{
			get
			{
				// Position 0 is fldPerson in the metadata field list.
				return _data.GetInt32(0);
			}
			set
			{
				_data.SetInt32(0, value);
			}
		}
		/// <summary>
		/// Gets or sets the Person2DepthChart.DepthChartId FieldValue.
		/// </summary>
		public int DepthChartId
		{
			get
			{
				// Position 1 is fldDepthChart.
				return _data.GetInt32(1);
			}
			set
			{
				_data.SetInt32(1, value);
			}
		}
		/// <summary>
		/// Gets or sets the Person2DepthChart.CanEdit FieldValue.
		/// </summary>
		public bool CanEdit
		{
			get
			{
				// Position 2 is fldCanEdit.
				return _data.GetBoolean(2);
			}
			set
			{
				_data.SetBoolean(2, value);
			}
		}



	}
}
