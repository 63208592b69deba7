namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Indentifies a predefined report control.  This value is language independent, and must not be reordered.</summary>
	public enum ReportControlType
	{
		/// <summary>The type is not any of the pre-defined control types.</summary>
		None_ = -1,

		/// <summary>Displays static text.</summary>
		Label,

		/// <summary>Displays an image.</summary>
		Image,

		/// <summary>Displays a chart.</summary>
		Chart,

		/// <summary>Displays tabulated results.</summary>
		Grid,

		/// <summary>Plays a video using the Dartfish video player.</summary>
		VideoPlayer,

		/// <summary>Invokes a DartFish video player in Coding mode.</summary>
		DartFishLinkButton,

		/// <summary>Generates a unique code for re-registration when a camp opens registration the following year.</summary>
		CampRegistrationCode,

		/// <summary>Displays a hyperlink, for example to an external web site.</summary>
		WebLink,

		/// <summary>Plays a video playlist using the Dartfish video player.</summary>
		Playlist,

		/// <summary>Renders a SVG tag.</summary>
		SVG,

		/// <summary>Displays a hyperlink to a resource.</summary>
		ResourceHyperLink,

		/// <summary>Displays a gauge.</summary>
		Gauge,

		/// <summary>Displays a data grids within a data source.</summary>
		DataGrid,

		/// <summary>Displays a panel.</summary>
		Panel,


		/// <summary>The number of pre-defined control types.  This is a language independent value which must not be reordered.</summary>
		Count_
	}
}
