using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {
        /// <summary>
        /// Finds a sport given the sport ID
        /// </summary>
        /// <param name="sportId"></param>
        /// <returns></returns>
        public Sport FindSport(int sportId)
        {
            // The sport is looked up by its key in the sport table.
            return _db.FindItem<Sport>((int)DbTable.Sport, Sport.Create, sportId);
        }
    }
}
