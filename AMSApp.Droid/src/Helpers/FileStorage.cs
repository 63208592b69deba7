/*
 * Reads a bundled asset file whole as text, either asynchronously or blocking, through the
 * application context's asset manager.
 */
using AMSApp.Helpers;

using Android.App;
using Android.Content;
using Java.IO;

namespace AMSApp.Droid.Helpers
{
    public class FileStorage : AMSApp.Helpers.IFileStorage
    {
        /// <summary>
        /// Taken from the application context, so reading assets needs no activity.
        /// </summary>
        Context _context = Application.Context;

        public async System.Threading.Tasks.Task<string> ReadAsString(string filename)
        {

            var assets = _context.Assets;
            // Both streams are disposed when reading ends, even when it throws.
            using (var input = assets.Open(filename))
            using (var reader = new System.IO.StreamReader(input))
                return await reader.ReadToEndAsync();
        }

        public string ReadAsStringSync(string filename)
        {
            var assets = _context.Assets;
            using (var input = assets.Open(filename))
            using (var reader = new System.IO.StreamReader(input))
                return reader.ReadToEnd();
        }
    }
}
