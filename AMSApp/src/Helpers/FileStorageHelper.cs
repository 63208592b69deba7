/*
 * Loads the app configuration by reading config.json from the given file storage and deserializing
 * it into a Configuration, and strips a leading UTF-8 byte order mark from raw bytes.
 */
using FenlaNor.AMS.Metadata;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public static class FileStorageHelper
    {
        public static async Task<IConfiguration> Build(IFileStorage fileStorage) 
        {
            var text = await fileStorage.ReadAsString("config.json");
            return JsonConvert.DeserializeObject<Configuration>(text);
        }

        /// <summary>
        /// Clean byte order mark.
        /// </summary>
        /// <returns>The bytes without a leading byte order mark.</returns>
        /// <param name="bytes">Bytes.</param>
        public static byte[] CleanByteOrderMark(this byte[] bytes)
        {
            var bom = (new byte[] { 0xef, 0xbb, 0xbf });
            // Only an exact three-byte mark at the start is removed, so EF BB BF 41 becomes 41;
            // shorter arrays, or ones without the mark, come back as the same instance.
            if (bytes.Take(3).SequenceEqual(bom))
            {
                return bytes.Skip(3).ToArray();
            }
            return bytes;
        }

    }
}
