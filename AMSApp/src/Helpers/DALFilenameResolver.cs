using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The file cache keeps its file in the app's storage under the very name the cache is given
    /// ("{siteId}/{roleMembershipId}.cache").
    /// </summary>
    public class DALFilenameResolver : IFilenameResolver
    {
        public string GetActualFilename(string filename)
        {
            return filename;
        }
    }
}
