/*
 * Supplies the group-by choices for person lists and computes, for one person, the keys under
 * which that person is listed. GroupByFunction reads roles and groups from a PersonInfoCache. When
 * grouping by group, it reuses PersonFilterOptions.FilterPersonListItem so that a person appears
 * only under groups where the active filter still accepts them.
 */
using System.Collections.Generic;
using System.Linq;

using DalneTor.Core;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public static class PersonHelper
    {
		/// <summary>
		/// Labels are fixed English text, and values run from 0 to 4 in list order.
		/// </summary>
		public static IList<IListItem> GetGroupByOptions()
		{
            List<IListItem> items = new List<IListItem>
            {
                new ListControlValue
                {
                    Text = "None",
                    Value = 0
                },
                new ListControlValue()
                {
                    Text =  "First Name",
                    Value = 1
                },
                new ListControlValue()
                {
                    Text =  "Last Name",
                    Value = 2
                },
                new ListControlValue()
                {
                    Text = "Role",
                    Value = 3,
                },
                new ListControlValue()
                {
                    Text = "Group",
                    Value = 4
                }
			};
			return items;
		}

        /// <summary>
        /// Returns "First Last", or an empty string for a null person.
        /// </summary>
        public static string GetName(Person person)
        {
            string name = string.Empty;
            if (person != null)
            {
                name = person.FirstName + " " + person.LastName;
            }
            return name;
        }       
        
		/// <summary>
		/// One heading a person is listed under: display text plus a numeric key.
		/// </summary>
		public struct GroupByKey
		{
			public string Text { get; set; }
			public int Value { get; set; }
		}

        /// <summary>
        /// A person can get several keys (one per role or group) or none. A null item, or a
        /// grouping without a case such as None, gives an empty list.
        /// </summary>
        public static IList<GroupByKey> GroupByFunction(PersonListItem data, GroupBy groupBy, Dictionary<int, Role> roleDictionary, PersonInfoCache personHelper, PersonFilterOptions options, HashSet<int> filterRoleIds, UserContext userContext)
        {
			List<GroupByKey> results = new List<GroupByKey>();
            if (data != null)
            {
                switch (groupBy)
                {
                    case GroupBy.FirstName:
                        {
                            string c = string.Empty;
                            if (data.FirstName.Length > 0)
                                c = data.FirstName[0].ToString().ToUpper();

                            if (!string.IsNullOrEmpty(c))
                            {
                                // The key is the upper-case letter's code minus 65, so 'A' gives 0
                                // and 'C' gives 2, while a leading '1' gives -16.
                                results.Add(new GroupByKey { Text = c, Value = char.ToUpper(c[0]) - 65 });
                            }
                        }
                        break;
                    case GroupBy.LastName:
                        {
                            string c = string.Empty;
                            if (data.LastName.Length > 0)
                                c = data.LastName[0].ToString().ToUpper();

                            if (!string.IsNullOrEmpty(c))
                            {
                                results.Add(new GroupByKey { Text = c, Value = char.ToUpper(c[0]) - 65 });
                            }
                        }
                        break;
                    case GroupBy.Role:
                        {
                            // Roles missing from roleDictionary are skipped.
                            foreach (int roleId in personHelper.GetRoleIds(data.Person.PersonId))
                            {
                                Role role;
                                if(roleDictionary.TryGetValue(roleId, out role))
                                {
                                    results.Add(new GroupByKey { Text = role.Name, Value = role.RoleId });
                                }
                            }
                        }
                        break;
                    case GroupBy.Group:
                        {
                            // Each group is tested by running the full person filter with only
                            // that group selected, so the person is listed only under groups where
                            // they pass on their own. If none pass, a single "No Group" key with
                            // FP.UnknownId is used.
                            List<Group> groups = personHelper.GetGroups(data.Person.PersonId).Values.Where(x => PersonFilterOptions.FilterPersonListItem(userContext, options, data.Person.PersonId, data.Person.FirstName + " " + data.Person.LastName,
                                                new int[] { x.GroupId }, filterRoleIds, personHelper)).ToList();
                            if (groups.Count == 0)
                                results = new List<GroupByKey> { new GroupByKey { Text = "No Group", Value = FP.UnknownId } };
                            else
                                results = groups.Select(x => new GroupByKey { Text = x.Name, Value = x.GroupId }).ToList();
                        }
                        break;
                }
            }
            return results;
        }

    }
}
