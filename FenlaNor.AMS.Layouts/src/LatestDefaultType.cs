namespace FenlaNor.AMS.Layouts
{
	/// <summary>
	/// Controls how the default value will be determined if FieldHasDefaultValue = true.
	/// </summary>
	public enum LatestDefaultType
	{
        /// <summary>
        /// Unknown/not defined.  A default value will not be determined for
        /// the field
        /// </summary>
        Unknown = 28,

		/// <summary>
		/// No default value 
		/// </summary>
		None = 100,

		/// <summary>
		/// Default to value entered by current user.  If the user has not filled out a selection,
		/// this value will be considered None.
		/// </summary>
		Creator = 200,

		/// <summary>
		/// Defaults to the athlete in the header of the analytics report (the FK is determined by 
		/// the survey).  If the header does not contain an athlete, this value will be None.
		/// </summary>
		Athlete = 300,

		/// <summary>
		/// Defaults to the medical event in the header of the analytics report.  If the header
		/// does not contain a medical event, this value will be None.
		/// </summary>
		MedicalEvent = 400,

		/// <summary>
		/// Defaults to the value of the same foreign key on the Self record.  If the self record
		/// is not set, this value will be None.
		/// </summary>
		Self = 500,

		/// <summary>
		/// Defaults to a fixed value from the analytics configuration (DefaultSource, DefaultForeignKey)
		/// </summary>
		FixedToDefault = 600,

		/// <summary>
		/// Defaults to a fixed value from the analytics configuration (DefaultSource, DefaultForeignKey)
		/// </summary>
		FixedToSource = 700,

		/// <summary>
		/// Defaults to the current date/time value.  This allows for initializing a date/time field
		/// with the now value.
		/// </summary>
		Now = 700,

		/// <summary>
		/// Default to values entered by a creator *for the current athlete* on a previous survey.
		/// </summary>
        CreatorPerAthlete = 800
	}
}
