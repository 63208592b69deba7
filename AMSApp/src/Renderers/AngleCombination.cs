/*
 * Holds a named combination of one main string plus lists of additional and excluded strings, all
 * initialized empty so none start as null.
 */
using System.Collections.Generic;

namespace AMSApp.Renderers
{
    public class AngleCombination
    {
        public string Main { get; set; }
        public List<string> Additional { get; set; }
        public List<string> Exclude { get; set; }
        public string Name { get; set; }
        public AngleCombination()
        {
            Name = string.Empty;
            Main = string.Empty;
            Exclude = new List<string>();
            Additional = new List<string>();
        }
    }
}
