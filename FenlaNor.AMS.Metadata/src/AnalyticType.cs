namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Values 1 to 10 name tracked screens or actions; Unknown is 28, separate from that range.
	/// </summary>
	public enum AnalyticType
	{
		/// <summary> Person </summary>
		Person = 1,
		/// <summary> ProfileTab </summary>
		ProfileTab = 2,
		/// <summary> ResourceTab </summary>
		ResourceTab = 3,
		/// <summary> MedicalDashboardTab </summary>
		MedicalDashboardTab = 4,
		/// <summary> ConsultationTab </summary>
		ConsultationTab = 5,
		/// <summary> ViewTechnicalVideo </summary>
		ViewTechnicalVideo = 6,
		/// <summary> ViewTacticalVideoMatchId </summary>
		ViewTacticalVideoMatchId = 7,
		/// <summary> ViewTacticalVideoTrxId </summary>
		ViewTacticalVideoTrxId = 8,
		/// <summary> SetupPageMode </summary>
		SetupPageMode = 9,
		/// <summary> SetupPageTab </summary>
		SetupPageTab = 10,
		Unknown = 28
	}
}
