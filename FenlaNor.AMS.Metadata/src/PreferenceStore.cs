/*
 * Indexes preferences by numeric Key once at construction, where Dictionary.Add throws
 * ArgumentException on a repeated Key; lookups then return false for an unknown key rather than
 * throwing.
 */
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.Metadata
{
    internal sealed class PreferenceStore
    {
        private readonly Dictionary<Int32, Preference> _params;

        public PreferenceStore(ICollection<Preference> parameters)
        {
            _params = new Dictionary<Int32, Preference>(parameters.Count);

            foreach (var param in parameters)
            {
                _params.Add(param.Key, param);
            }
        }

        internal Boolean TryGetParameter(Int32 key, out Preference parameter)
        {
            return _params.TryGetValue(key, out parameter);
        }
    }
}
