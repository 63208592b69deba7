namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Work-site consultation kinds that the medical-event injury-code link leaves out. Their values
	/// lie outside the ConsultationMedicalType numbers (100 to 800 and 28), so they never match a
	/// clinical consultation type.
	/// </summary>
	public enum MedicalConsultationType
	{
		WorkSiteRecord,
		WorkSiteRecordNearMiss,
		WorkSiteRestModified,
		WorkSiteRestModifiedReview
	}
}
