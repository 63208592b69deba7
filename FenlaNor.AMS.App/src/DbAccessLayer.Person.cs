using DalneTor.Metadata;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Database access layer
    /// </summary>
    public sealed partial class DbAccessLayer
    {
        /// <summary>
        /// Gets persons from the person table
        /// </summary>
        /// <param name="roleIds"></param>
        /// <param name="orderByFieldIndexes"></param>
        /// <returns></returns>
        public Person[] GetPersons(ICollection<int> roleIds, IEnumerable<PersonFieldIndex> orderByFieldIndexes)
        {
            // Only persons holding at least one membership in the given roles are kept; an empty
            // role list, or one holding just -1, matches every membership, so every person with
            // any membership is returned.
            HashSet<int> tempPersonIds = new HashSet<int>(GetRoleMembersByRoleIds(roleIds).Select(x => x.PersonId).ToList());
            // Ordering is applied after filtering, using the record data and the given field
            // indexes in the order they are listed.
            return OrderByHelper.OrderBy(_db.GetItems<Person>((int)DbTable.Person, Person.Create, (Person item) => tempPersonIds.Contains(item.PersonId)), item => item.RecordData, orderByFieldIndexes, fieldIndex => (int)fieldIndex).ToArray();
        }

        /// <summary>
        /// Gets persons filtered by person ids
        /// </summary>
        /// <param name="personIds"></param>
        /// <returns></returns>
        public Person[] GetPersonByPersonIds(ICollection<int> personIds)
        {
            // A null list means no filter and returns all persons, while an empty list returns
            // none; callers must not treat the two alike.
            if (personIds == null)
            {
                return GetPersons();
            }
            if (personIds.Count == 0)
            {
                return new Person[0];
            }
            // The ids are copied into a set so each record check is a constant-time lookup, and
            // duplicate ids have no effect.
            HashSet<int> tempPersonIds = new HashSet<int>(personIds);
            return _db.GetItems<Person>((int)DbTable.Person, Person.Create, item => tempPersonIds.Contains(item.PersonId));
        }

        /// <summary>
        /// Finds a PERSON record
        /// </summary>
        /// <param name="personId"></param>
        /// <returns></returns>
        public Person FindPerson(int personId)
        {
            return _db.FindItem<Person>((int)DbTable.Person, Person.Create, personId);
        }
    }
}
