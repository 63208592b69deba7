/*
 * Wraps a RecordData built on AutoNumberMetadata.Invariant and exposes its two fields as typed
 * properties: NumberType is cast to and from AutoNumberType, and NextValue is a plain int.
 */
namespace FenlaNor.AMS.Metadata
{
	public sealed class AutoNumber
	{
		private readonly DalneTor.Metadata.RecordData _data;

		public AutoNumber()
		{
			_data = new DalneTor.Metadata.RecordData(AutoNumberMetadata.Invariant);
		}

		public AutoNumber(DalneTor.Metadata.RecordData data)
		{
			Utilities.ValidateRecordData(data, AutoNumberMetadata.Invariant);
			_data = data;
		}

		public static AutoNumber Create(DalneTor.Metadata.RecordData data)
		{
			return new AutoNumber(data);
		}

		public DalneTor.Metadata.RecordData RecordData
		{
			get { return _data; }
		}

		public AutoNumber Clone()
		{
			return Create(_data.Clone());
		}

		/// <summary>
		/// Stored as an int at position 0; the enum cast does not check that the stored value is a
		/// defined AutoNumberType member.
		/// </summary>
		public AutoNumberType NumberType
		{
			get { return (AutoNumberType) _data.GetInt32(0); }
			set { _data.SetInt32(0, (int) value); }
		}

		public int NextValue
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}
	}
}
