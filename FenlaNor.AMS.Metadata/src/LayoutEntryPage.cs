/*
 * New is 1 and the next two members follow implicitly as 2 and 3; zero names none.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum LayoutEntryPage
	{
		New = 1,
		NewWithLinkToOld,
		Old
	}
}
