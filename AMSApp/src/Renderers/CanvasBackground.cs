namespace AMSApp.Renderers
{
    /// <summary>
    /// Background image ids of a report canvas that name no stored file. CustomImage stands
    /// outside the stored-file ids and apart from 28 (no background image): the image already
    /// rendered inside the report becomes the page's backdrop.
    /// </summary>
    public enum CanvasBackground
    {
        CustomImage = -1
    }
}
