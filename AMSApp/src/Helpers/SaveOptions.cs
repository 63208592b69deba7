/*
 * Groups two settable boolean flags, each false until assigned.
 */
namespace AMSApp.Helpers
{
    public class SaveOptions
    {
        public bool Sync { get; set; }
        public bool SaveAll { get; set; }
    }
}
