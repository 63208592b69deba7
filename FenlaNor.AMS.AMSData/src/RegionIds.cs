namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// Region ids with a fixed meaning. AllRegions is -1, apart from every real region id.
    /// </summary>
    public enum RegionIds
    {
        AllRegions = -1,
    }
}
