/*
 * App kinds numbered in hundreds; Unknown sits out of order at 28.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum AppType
	{
		Web = 100,
		Javascript = 200,
		App = 300,
		Unknown = 28,

	}
}
