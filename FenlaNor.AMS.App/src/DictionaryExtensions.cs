/*
 * Returns the value stored for id, or default(K) (null or zero) when the key is absent.
 */
using System.Collections.Generic;

namespace FenlaNor.AMS.App
{
    public static class DictionaryExtensions
    {
        public static K TryGetValue<T, K>(Dictionary<T, K> dictionary, T id)
        {
            K value;
            if (dictionary.TryGetValue(id, out value))
                return value;
            return default(K);
        }
    }
}
