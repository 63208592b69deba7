using DalneTor.Core;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Tiles of the app's own that stand among the layouts but are no stored layout: the person
    /// search tile carries the shared unknown id, which no stored layout has.
    /// </summary>
    public enum BuiltInLayout
    {
        PersonSearch = FP.UnknownId
    }
}
