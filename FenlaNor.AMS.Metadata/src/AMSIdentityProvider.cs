/*
 * Identity providers numbered in steps of 100, with Unknown kept at 28.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum AMSIdentityProvider
	{
		Unknown = 28,
		Facebook = 100,
		Microsoft = 200,
		Linkedin = 300,
		Amazon = 400,
		Twitter = 500,
		AzureAD = 600,
		Google = 700,

	}
}
