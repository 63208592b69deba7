/*
 * Looks up an image path by the exact key in the supplied dictionary and returns an empty string
 * when the key is absent.
 */
using System.Collections.Generic;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public class GenericImageUrlResolver : ImageUrlResolver
    {
        private Dictionary<string, string> _dictionary;

        public GenericImageUrlResolver(Dictionary<string, string> dictionary)
        {
            _dictionary = dictionary;
        }

        public string GetImagePath(string value)
        {
            string result;
            if (!_dictionary.TryGetValue(value, out result))
                result = string.Empty;
            return result;
        }
    }
}
