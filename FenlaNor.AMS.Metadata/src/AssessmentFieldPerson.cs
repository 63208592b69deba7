#pragma warning disable 665     // Assignment in conditional expression is always constant; possibly you meant to use == instead of = ... Ignore !
#pragma warning disable 219     // The variable '...' is assigned but its value is never used
#pragma warning disable 162     // Unreachable code detected
#pragma warning disable 1570 1584 1591

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Represents record in the table AssessmentFieldPerson.
	/// </summary>
	public sealed class AssessmentFieldPerson
	{
		/// <summary>
		/// All property values live in this record data; the class holds no separate state.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Constructs a new instance of the class.
		/// </summary>
		public AssessmentFieldPerson()
		{
			// A new record is built from the link table's invariant metadata, so the field
			// positions below match that metadata's field order.
			_data = new RecordData(AssessmentFieldPersonMetadata.Invariant);
		}

		/// <summary>
		/// Constructs a new instance of the class with existing record data.
		/// </summary>
		public AssessmentFieldPerson(RecordData data)
		{
			// Foreign record data is checked against this table's invariant metadata before it is
			// adopted; the instance then shares that data and does not copy it.
			Utilities.ValidateRecordData(data, AssessmentFieldPersonMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Used to create a new instance of the class with existing record data.
		/// </summary>
		public static AssessmentFieldPerson Create(RecordData data)
		{
			return new AssessmentFieldPerson(data);
		}

		/// <summary>
		/// The underlying data.
		/// </summary>
		public RecordData RecordData { get { return _data; } }

		/// <summary>
		/// Deep clones the item.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public AssessmentFieldPerson Clone()
		{
			// The clone gets cloned record data, so changes to it do not reach this instance.
			return Create(_data.Clone());
		}

		/// <summary>
		/// AssessmentId.
		/// </summary>
		public int AssessmentId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }

		/// <summary>
		/// Id.
		/// </summary>
		public int Id { get { return _data.GetInt32(1); } set { _data.SetInt32(1, value); } }

		/// <summary>
		/// Person.
		/// </summary>
		public int PersonId { get { return _data.GetInt32(2); } set { _data.SetInt32(2, value); } }
	}
}
