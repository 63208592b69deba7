namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Specifies how to determine whether the specified parent must exist for a child item.</summary>
	public enum MustExistForParentMode
	{
		/// <summary>
		/// if the child table has a field which contains a parent ID, then the parent must exist;
		/// otherwise the parent need not exist.
		/// </summary>
		Default,

		/// <summary>The parent of the child must be in a report canvas region.</summary>
		True,

		/// <summary>The parent of the child need not be in a report canvas region.</summary>
		False,
	}
}
