#pragma warning disable 665     // Assignment in conditional expression is always constant; possibly you meant to use == instead of = ... Ignore !
#pragma warning disable 219     // The variable '...' is assigned but its value is never used
#pragma warning disable 162     // Unreachable code detected
#pragma warning disable 1570 1584 1591

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Represents record in the table AssessmentFieldPersonHistory.
	/// </summary>
	public sealed class AssessmentFieldPersonHistory
	{
		/// <summary>
		/// All values live in this record data, keyed by field position.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Constructs a new instance of the class.
		/// </summary>
		public AssessmentFieldPersonHistory()
		{
			// The field positions 0 to 3 below follow the metadata field order: history id,
			// assessment, id, person.
			_data = new RecordData(AssessmentFieldPersonHistoryMetadata.Invariant);
		}

		/// <summary>
		/// Constructs a new instance of the class with existing record data.
		/// </summary>
		public AssessmentFieldPersonHistory(RecordData data)
		{
			// Supplied data must match this table's metadata before it is used. The data is
			// shared, not copied.
			Utilities.ValidateRecordData(data, AssessmentFieldPersonHistoryMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Used to create a new instance of the class with existing record data.
		/// </summary>
		public static AssessmentFieldPersonHistory Create(RecordData data)
		{
			return new AssessmentFieldPersonHistory(data);
		}

		/// <summary>
		/// The underlying data.
		/// </summary>
		public RecordData RecordData { get { return _data; } }

		/// <summary>
		/// Deep clones the item.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public AssessmentFieldPersonHistory Clone()
		{
			// The clone is built on cloned data, so the two instances are independent.
			return Create(_data.Clone());
		}

		/// <summary>
		/// AssessmentHistoryId.
		/// </summary>
		public int AssessmentHistoryId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }

		/// <summary>
		/// AssessmentId.
		/// </summary>
		public int AssessmentId { get { return _data.GetInt32(1); } set { _data.SetInt32(1, value); } }

		/// <summary>
		/// Id.
		/// </summary>
		public int Id { get { return _data.GetInt32(2); } set { _data.SetInt32(2, value); } }

		/// <summary>
		/// Person.
		/// </summary>
		public int PersonId { get { return _data.GetInt32(3); } set { _data.SetInt32(3, value); } }
	}
}
