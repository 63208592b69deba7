/*
 * Update is 1 and Delete follows implicitly as 2; zero names neither.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum HistoryActionType
	{
		Update = 1,
		Delete
	}
}
