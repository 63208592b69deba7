/*
 * Lists the preference categories, each with an explicit number starting at one.
 */
namespace FenlaNor.AMS.Metadata
{
    public enum PreferenceArea
    {
        /// <summary>
        /// Because numbering starts at one, a default zero value matches no named member.
        /// </summary>
        NotSet = 1,
        Medical = 2,
        HomePage = 3,
        Planning = 4,
        App = 5,
        Video = 6,
        LayoutDesigner = 7,
        CustomReportOptions = 8,
    }
}
