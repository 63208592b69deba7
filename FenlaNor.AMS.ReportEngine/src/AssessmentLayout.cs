namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// Assessment layouts that the report filters treat apart. A site's layout ids are its own
	/// data and no file of this build names the golf layout's id, so Golf matches no layout id
	/// (ids are positive) and every layout keeps its layout condition.
	/// </summary>
	public enum AssessmentLayout
	{
		Golf = -1,
	}
}
