/*
 * A site reference with an id, name, description and active flag; a new one starts with empty
 * texts rather than null.
 */
using DalneTor.Core;

namespace AMSApp.DataAccess
{
    public class SiteReference
    {
        public bool IsActive { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public int SiteReferenceId { get; set; }

        public SiteReference()
        {
            Description = string.Empty;
            Name = string.Empty;
            // The shared unknown id stands until a real id is set.
            SiteReferenceId = FP.UnknownId;
        }
    }
}
