namespace FenlaNor.AMS.App
{
    /// <summary>
    /// What the app sends the server's SetDataForUser: the changed rows as the XML database that
    /// IDbLayerAsync.SaveAsync is given.
    /// </summary>
    public class SetDataForUserParams : DataForUserParams
    {
        public string Data { get; set; }
    }
}
