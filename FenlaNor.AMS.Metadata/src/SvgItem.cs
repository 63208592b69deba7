/*
 * Wraps one RecordData shaped by SvgItemMetadata.Invariant and exposes its four fields as typed
 * properties that read and write by position.
 */
using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public sealed class SvgItem
	{
		private readonly RecordData _data;

		public SvgItem()
		{
			_data = new RecordData(SvgItemMetadata.Invariant);
		}

		public SvgItem(RecordData data)
		{
			// A record supplied from outside is checked against the SvgItem metadata before this
			// object keeps it.
			Utilities.ValidateRecordData(data, SvgItemMetadata.Invariant);
			_data = data;
		}

		public static SvgItem Create(RecordData data)
		{
			return (new SvgItem(data));
		}

		public RecordData RecordData
		{
			get { return (_data); }
		}

		public SvgItem Clone()
		{
			// Clone goes through Create, so the cloned record passes the same check as any other
			// supplied record.
			return (Create(_data.Clone()));
		}

		public Int32 SvgItemId
		{
			// Positions 0 to 3 follow the field order built in SvgItemMetadata.GetFields;
			// reordering that list would change which field each property reads.
			get { return (_data.GetInt32(0)); }
			set { _data.SetInt32(0, value); }
		}

		public String Title
		{
			get { return (_data.GetString(1)); }
			set { _data.SetString(1, value); }
		}

		public Int32 CodeTypeId
		{
			get { return (_data.GetInt32(2)); }
			set { _data.SetInt32(2, value); }
		}

		public String Value
		{
			get { return (_data.GetString(3)); }
			set { _data.SetString(3, value); }
		}
	}
}
