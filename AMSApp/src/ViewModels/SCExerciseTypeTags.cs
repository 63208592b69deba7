/*
 * Holds a type label and a tag sequence, joining the tags' Text values into one comma-separated
 * string each time TagsText is read.
 */
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Text;

namespace AMSApp.ViewModels
{
    public class SCExerciseTypeTags
    {
        private IEnumerable<SCExerciseTag> _tags;

        public string Type { get; set; }

        public string TagsText
        {
            get
            {
                return GetTagsText(_tags);
            }
        }

        public SCExerciseTypeTags(string type, IEnumerable<SCExerciseTag> tags)
        {
            // Appends ": " so the label can sit directly before TagsText, e.g. "Cardio" becomes
            // "Cardio: ".
            Type = type + ": ";
            _tags = tags;
        }

        static string GetTagsText(IEnumerable<SCExerciseTag> tags)
        {
            // Empty for the first tag, then ", ", so tags A and B give "A, B" and no tags give an
            // empty string.
            string separator = string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (SCExerciseTag t in tags)
            {
                sb.Append(separator);
                sb.Append(t.Text);
                separator = ", ";
            }
            return sb.ToString();
        }
    }
}
