/*
 * Typed wrapper over one RecordData shaped by SCGroupCalendar2PersonMetadata.Invariant. Each
 * property reads and writes a fixed slot: slots 0 and 1 hold the two ints, and slots 2 to 4 hold
 * the three flags.
 */
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public sealed class SCGroupCalendar2Person
	{
		private readonly RecordData _data;

		public SCGroupCalendar2Person()
		{
		    _data = new RecordData(SCGroupCalendar2PersonMetadata.Invariant);
		}

		/// <summary>
		/// Checks the given record against this metadata before keeping it; Create goes through
		/// this path too.
		/// </summary>
		public SCGroupCalendar2Person(RecordData data)
		{
		    Utilities.ValidateRecordData(data, SCGroupCalendar2PersonMetadata.Invariant);
			_data = data;
		}

		public static SCGroupCalendar2Person Create(RecordData data)
		{
		    return new SCGroupCalendar2Person(data);
		}
		
	    /// <summary>
	    /// Returns the stored object itself, so edits made through it show up in the properties.
	    /// </summary>
	    public RecordData RecordData
		{
			get { return _data; }
		}

		/// <summary>
		/// Wraps _data.Clone() through Create, so the result passes the validating constructor.
		/// </summary>
		public SCGroupCalendar2Person Clone()
		{
			return Create(_data.Clone());
		}

		public int SCGroupCalendarId
		{
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		public int PersonId
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}

		public bool CanViewAll
		{
			get { return _data.GetBoolean(2); }
			set { _data.SetBoolean(2, value); }
		}

		public bool CanEditOwn
		{
			get { return _data.GetBoolean(3); }
			set { _data.SetBoolean(3, value); }
		}

		public bool CanEditAll
		{
			get { return _data.GetBoolean(4); }
			set { _data.SetBoolean(4, value); }
		}
	}    
}
