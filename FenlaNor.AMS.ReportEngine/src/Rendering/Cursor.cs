namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>Specifies the system shape of the mouse cursor when hovering over the control.</summary>
	public enum Cursor
	{
		/// <summary>Indicates that no cursor shape is specified for this control - the same as the default.</summary>
		Default = 1,

		/// <summary>Specifies a normal select cursor, usually an arrow pointing up and to the left.</summary>
		Pointer = 2,
	}
}
