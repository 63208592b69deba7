using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {
        /// <summary>
        /// Finds a row in the SCTYPE table by type ID
        /// </summary>
        /// <param name="scTypeId"></param>
        /// <returns></returns>
        public SCType FindSCType(int scTypeId)
        {
            return _db.FindItem<SCType>((int)DbTable.SCType, SCType.Create, scTypeId);
        }

        /// <summary>
        /// Gets arary of SCType items by region ID
        /// </summary>
        /// <param name="regionIds"></param>
        /// <returns></returns>
        public SCType[] GetSCTypes(int[] regionIds)
        {
            // Only types whose Region is in the list are returned; an empty array returns none.
            var regionIdsHashSet = new HashSet<int>(regionIds);
            return _db.GetItems<SCType>((int)DbTable.SCType, SCType.Create, item => regionIdsHashSet.Contains(item.Region));
        }

        /// <summary>
        /// Gets arary of SCType items
        /// </summary>
        /// <returns></returns>
        public SCType[] GetSCTypes()
        {
            return _db.GetItems<SCType>((int)DbTable.SCType, SCType.Create);
        }

        /// <summary>
        /// Gets SCType items by SCType ID
        /// </summary>
        /// <param name="scTypeIds"></param>
        /// <returns></returns>
        public SCType[] GetSCTypesByIds(ICollection<int> scTypeIds)
        {
            // A null list returns every type, while an empty list returns none.
            var scTypeIdsHashSet = scTypeIds == null ? null : new HashSet<int>(scTypeIds);
            return _db.GetItems<SCType>((int)DbTable.SCType, SCType.Create, item => (scTypeIdsHashSet == null || scTypeIdsHashSet.Contains(item.TypeId)));
        }
    }
}
