namespace FenlaNor.AMS.Layouts
{
	// Unique reference to a layout (path + filename, etc.), allows mapping instead of string comparisons.
	public enum LayoutId
	{
		/// <summary>
		/// The numbers identify layouts in place of path comparisons. Keep existing values
		/// unchanged, since they may be stored or compared elsewhere.
		/// </summary>
		Assessment_AnalyticsLogon = 1000, // Logon screen tied to the web services
		Assessment_AnalyticsAssessment = 1001, // Consultation assessment
		Assessment_AnalyticsReport = 1002, // Consultation report
		Assessment_AnalyticsFile = 1003, // File-based consultation (eg, Injury)
		Assessment_AnalyticsConsultation = 1004, // Consultation
		Assessment_AnalyticsUser = 1005, // User management screen
		Assessment_AnalyticsVideo = 1006, // Video screen
		Assessment_AnalyticsNews = 1007, // News/Update/Upgrade screen
	}
}
