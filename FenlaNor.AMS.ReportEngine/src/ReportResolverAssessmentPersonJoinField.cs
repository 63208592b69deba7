namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Identifies how layouts are defined for joins between Assessment and Person.</summary>
	public enum ReportResolverAssessmentPersonJoinField
	{
		/// <summary>No join between results and persons required.</summary>
		None = -1,

		/// <summary>The join between assessment and person shall be on the person field.</summary>
		Person = 0,

		/// <summary>The join between assessment and person shall be on the creator field.</summary>
		Creator,

		/// <summary>The join between assessment and person shall be on the modifier field.</summary>
		Modifier,
	}
}
