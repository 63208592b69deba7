/*
 * Reads and writes a person's typed preferences keyed by enum ids: booleans, ints and strings.
 * String preferences can also be read as int lists, parsed as JSON arrays or as comma-separated
 * values.
 */
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;

namespace FenlaNor.AMS.App
{
    public interface IPersonPreferenceHelper
    {
        void SetBoolean(PreferenceBooleanIds preference, bool value);
        void SetInt32(PreferenceInt32Ids preference, int value);
        int GetInt32(PreferenceInt32Ids preference);
        bool GetBoolean(PreferenceBooleanIds preference);
        IList<int> GetInt32JsonArray(PreferenceStringIds preference);
        IList<int> GetInt32CSVArray(PreferenceStringIds preference);

        /// <summary>
        /// Only the comma-separated form has a setter, so JSON int arrays can be read but not
        /// written here.
        /// </summary>
        void SetInt32CSVArray(PreferenceStringIds prefernce, IList<int> values);

        string GetString(PreferenceStringIds preference);
    }
}
