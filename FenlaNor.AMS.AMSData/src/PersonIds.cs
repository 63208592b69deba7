namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// Person ids with a fixed meaning. Everyone is -1, apart from every real person id; settings
    /// saved for Everyone belong to the role rather than to one user.
    /// </summary>
    public enum PersonIds
    {
        Everyone = -1,
    }
}
