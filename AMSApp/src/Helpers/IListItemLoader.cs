/*
 * Loads list content through an IDataAccess: stored files are returned synchronously and tile
 * layout items asynchronously. Update is given a new tile item together with an existing one.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public interface IListItemLoader
    {
        IList<StoredFile> GetStoredFiles(IDataAccess dal);
        Task<List<ITileListItem>> GetLayoutItems(IDataAccess dal);
        void Update(ITileListItem newItem, ITileListItem existing);
    }
}
