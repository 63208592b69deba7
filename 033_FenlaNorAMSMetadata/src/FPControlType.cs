namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Values are explicit and not contiguous, so each number is what gets stored; renumbering or
	/// reusing one changes what saved data means. Unknown is 28, not 0.
	/// </summary>
	public enum FPControlType
	{
		Unknown = 28,
		TextBox = 1,
		DropDownList = 2,
		RadioButtonList = 3,
		CheckBox = 4,
		Label = 6,
		Formula = 7,
		DataLabel = 9,
		Image = 10,
		Chart = 11,
		ResourceButton = 12,
		ResourceHyperLink = 13,
		WebLink = 14,
		DatePicker = 18,
		TimePicker = 19,
		Attachment = 20,
		DalneTorVideoButton = 21,
		InjuryCodePicker = 22,
		VideoPlayer = 23,
		FilePicker = 24,
		MatchPicker = 25,
		Preview = 31,
		RemoteLookupControl = 27,
		ExternalPageLink = 29,
		CampRegistrationCode = 30,
		RichText = 32,
		Playlist = 33,
		SaveLinkButton = 34,
		BodyAreaPicker = 35,
		UserWebLink = 36,
		SVG = 37,
		PersonPicker = 38,
		MaskedTextBox = 39,
		SaveAndContinueLinkButton = 40,
		GameAnalysisExpression = 41,
		Gauge = 42,
		Slider = 43,
		SVG_Label = 44,
		VideoPicker = 45,
		Panel = 46,
		DataGrid = 47
	}
}
