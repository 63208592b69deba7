/*
 * Holds a role ID and a region ID together as one value-type key.
 */
namespace FenlaNor.AMS.AMSData
{
    public struct RoleRegionKey
    {
        public RoleRegionKey( int roleId, int regionId ) : this()
        {
            RoleId = roleId;
            RegionId = regionId;
        }

        public int RoleId { get; set; }
        public int RegionId { get; set; }
    }
}
