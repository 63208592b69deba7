namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>Indicates the positioning strategy of a control which is a container.</summary>
	public enum Position
	{
		/// <summary>The container contains absolutely positioned controls.</summary>
		Absolute = 1,

		/// <summary>The container contains relateively positioned controls.</summary>
		Relative,
	}
}
