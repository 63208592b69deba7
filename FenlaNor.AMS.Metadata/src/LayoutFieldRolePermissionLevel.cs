/*
 * Permission levels spaced by 100, from Full at 100 to Invisible at 400; Unknown is 28.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum LayoutFieldRolePermissionLevel
	{
		Unknown = 28,
		Full = 100,
		ViewOnly = 200,
		None = 300,
		Invisible = 400
	}
}
