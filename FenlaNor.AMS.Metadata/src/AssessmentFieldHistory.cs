/*
 * Wraps one RecordData built from AssessmentFieldHistoryMetadata.Invariant in typed properties.
 * Each property reads or writes a fixed field position, and DateTimeValue and BooleanValue are
 * stored as text in StringValue.
 */
namespace FenlaNor.AMS.Metadata {
	using System;
	using DalneTor.Metadata;
	

	public sealed class AssessmentFieldHistory {

		/// <summary>
		/// Set only in the constructors and exposed through RecordData, so ORM calls and this
		/// wrapper work on the same data instance.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>Constructs a default record.</summary>
		public AssessmentFieldHistory() {
			// set the backing field itself to ensure no tainted bit is set
			this._data = new RecordData(AssessmentFieldHistoryMetadata.Invariant);
		}

		/// <summary>Accepts an existing RecordData.</summary>
		public AssessmentFieldHistory(RecordData data) {
			Utilities.ValidateRecordData(data, AssessmentFieldHistoryMetadata.Invariant);
			this._data = data;
		}

		/// <summary>Returns a new ref to wrap the RecordData.</summary>
		public static AssessmentFieldHistory Create(RecordData data) {
			return new AssessmentFieldHistory(data);
		}

		public RecordData RecordData { get { return this._data; } }

		/// <summary>Returns a clone of the record.</summary>
		public AssessmentFieldHistory Clone() {
			return Create(this._data.Clone());
		}

		/// <summary>
		/// Positions 0 to 5 follow the order of the fields in
		/// AssessmentFieldHistoryMetadata.GetFields, so reordering that list shifts every property
		/// here.
		/// </summary>
		public Int32 AssessmentFieldHistoryId { get { return this._data.GetInt32(0); } set { this._data.SetInt32(0, value); } }

		public Int32 AssessmentId { get { return this._data.GetInt32(1); } set { this._data.SetInt32(1, value); } }

		public Int32 AssessmentFieldId { get { return this._data.GetInt32(2); } set { this._data.SetInt32(2, value); } }

		public String StringValue { get { return this._data.GetString(3); } set { this._data.SetString(3, value); } }

		public Int32 IntegerValue { get { return this._data.GetInt32(4); } set { this._data.SetInt32(4, value); } }

		public Double FloatValue { get { return this._data.GetDouble(5); } set { this._data.SetDouble(5, value); } }

		/// <summary>
		/// Shares position 3 with StringValue and BooleanValue. Setting this property replaces the
		/// stored string, and reading it runs UnwrapDateTimeAsString on whatever text StringValue
		/// holds.
		/// </summary>
		public DateTime DateTimeValue { get { return Utilities.UnwrapDateTimeAsString(this.StringValue); } set { this.StringValue = Utilities.WrapDateTimeAsString(value); } }

		public Boolean BooleanValue { get { return Utilities.UnwrapBooleanAsString(this.StringValue); } set { this.StringValue = Utilities.WrapBooleanAsString(value); } }

	}


}
