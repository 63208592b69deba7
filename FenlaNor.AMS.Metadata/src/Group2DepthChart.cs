/*
 * Typed wrapper over a two-field RecordData for the group-to-depth-chart link, which reads and
 * writes each id by its position in Group2DepthChartMetadata's field list.
 */
namespace FenlaNor.AMS.Metadata
{
	using DalneTor.Metadata;

	public sealed class Group2DepthChart
	{
		private readonly RecordData _data;

		public Group2DepthChart()
		{
			_data = new RecordData(Group2DepthChartMetadata.Invariant);
		}

		/// <summary>
		/// Validates supplied data against the metadata before adopting it, which lets Create wrap
		/// records read from the orm.
		/// </summary>
		public Group2DepthChart(RecordData data)
		{
			Utilities.ValidateRecordData(data, Group2DepthChartMetadata.Invariant);
			_data = data;
		}

		public static Group2DepthChart Create(RecordData data)
		{
			return new Group2DepthChart(data);
		}

		public RecordData RecordData
		{
			get { return _data; }
		}

		public Group2DepthChart Clone()
		{
			return Create(_data.Clone());
		}


		/// <summary>
		/// Slot 0 matches fldGroup and slot 1 matches fldDepthChart in GetFields, so the two orders
		/// must stay in step.
		/// </summary>
		public int GroupId
		{
			get => _data.GetInt32(0);
			set => _data.SetInt32(0, value);
		}

		public int DepthChartId
		{
			get => _data.GetInt32(1);
			set => _data.SetInt32(1, value);
		}
	}
}
