using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	public class Gauge : Control
	{
		public Gauge()
		{
			// Type is set here, and nothing in this class changes it afterwards.
			Type = FPControlType.Gauge;
		}

		public ReportGaugeExternal Definition { get; set; }
	}
}
