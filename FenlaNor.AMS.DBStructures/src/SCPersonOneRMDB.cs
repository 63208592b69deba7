using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System.Collections.Generic;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// A person's one-repetition maximums.
    /// </summary>
    public static class SCPersonOneRMDB
    {
        public static SCPersonOneRM[] FindAll(IOrm orm, int personId, int topLimitCount)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameEqualsValue(SCPersonOneRMFieldIndex.fldPerson, personId);
            return SCPersonOneRMOrm.FindAll(orm, null, sqlCondition.ToString(), null, topLimitCount);
        }

        /// <summary>
        /// Every requested person id gets an entry, so a person with no records maps to an empty
        /// list rather than being missing.
        /// </summary>
        public static Dictionary<int, List<SCPersonOneRM>> FindAll(IOrm orm, IList<int> personIds)
        {
            var personOneRms = new Dictionary<int, List<SCPersonOneRM>>();
            foreach (int personId in personIds)
            {
                personOneRms[personId] = new List<SCPersonOneRM>();
            }

            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameIn(SCPersonOneRMFieldIndex.fldPerson, personIds);
            foreach (SCPersonOneRM item in SCPersonOneRMOrm.FindAll(orm, null, sqlCondition.ToString(), null, -1))
            {
                personOneRms[item.Person].Add(item);
            }
            return personOneRms;
        }
    }
}
