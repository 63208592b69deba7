/*
 * Takes a snapshot of all role memberships and indexes the ones that can log on: those whose role
 * is in the given set and whose start and end dates include the site-central time at construction.
 * That time is fixed when the cache is built, so later lookups reflect that moment rather than the
 * current time. Lookups by membership id and by person id read the two dictionaries built in the
 * constructor, while raw lookups scan the full array.
 */
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.AMSData
{
    public sealed class RoleMemberCache
    {
        private readonly RoleMember[] _allRoleMemberships;
        private readonly IDictionary<int, RoleMember> _roleMembershipsThatCanLogOn;
        private readonly IDictionary<int, List<RoleMember>> _personIdRoleMembersThatCanLogOn;

        /// <summary>
        /// Throws ArgumentNullException for either collection; a null element inside
        /// allRoleMemberships would fail in the filter.
        /// </summary>
        public RoleMemberCache(RoleMember[] allRoleMemberships, ISet<int> roleIdsThatCanLogOn, int siteCentralTimeZoneOffsetMinutes)
        {
            if (allRoleMemberships == null)
            {
                throw new ArgumentNullException("allRoleMemberships");
            }
            if (roleIdsThatCanLogOn == null)
            {
                throw new ArgumentNullException("roleIdsThatCanLogOn");
            }
            // UTC is shifted by the site offset so that it can be compared with the memberships'
            // central start and end dates.
            DateTime now = CommonAMSHelpers.ConvertUtcToCentral(DateTime.UtcNow, siteCentralTimeZoneOffsetMinutes);
            // Both bounds are inclusive, so a membership starting or ending exactly at "now" is
            // included.
            RoleMember[] roleMembershipsThatCanLogOn = Array.FindAll(allRoleMemberships,
                                                                         rm => roleIdsThatCanLogOn.Contains(rm.RoleId)
                                                                               &&
                                                                               rm.DateStartCentral <= now
                                                                               &&
                                                                               rm.DateEndCentral >= now);

            Dictionary<int, RoleMember> roleMembershipsThatCanLogOnById = new Dictionary<int, RoleMember>(roleMembershipsThatCanLogOn.Length);
            foreach (RoleMember roleMember in roleMembershipsThatCanLogOn)
            {
                // Dictionary.Add throws if two log-on memberships share a RoleMembershipId.
                roleMembershipsThatCanLogOnById.Add(roleMember.RoleMembershipId, roleMember);
            }

            _allRoleMemberships = allRoleMemberships;
            _roleMembershipsThatCanLogOn = roleMembershipsThatCanLogOnById;

            _personIdRoleMembersThatCanLogOn = new Dictionary<int, List<RoleMember>>();
            // Groups the filtered memberships per person in array order; a person with no log-on
            // membership gets no key.
            foreach (RoleMember roleMember in roleMembershipsThatCanLogOn)
            {
                if (!_personIdRoleMembersThatCanLogOn.ContainsKey(roleMember.PersonId))
                    _personIdRoleMembersThatCanLogOn[roleMember.PersonId] = new List<RoleMember>();
                _personIdRoleMembersThatCanLogOn[roleMember.PersonId].Add(roleMember);
            }
        }

        /// <summary>
        /// Just the contents of the RoleMember table
        /// </summary>
        public RoleMember[] FindAll()
        {
            // Returns the stored array itself, which includes memberships outside their dates or
            // in roles that cannot log on.
            return _allRoleMemberships;
        }

        /// <summary>
        /// Was within current start/end date at the time the cache was loaded
        /// </summary>
        public RoleMember FindMembershipThatCanLogOnById(int roleMembershipId)
        {
            RoleMember match;
            // TryGetValue leaves match as null when the id is absent or when the membership was
            // filtered out.
            _roleMembershipsThatCanLogOn.TryGetValue(roleMembershipId, out match);
            return match;
        }

        /// <summary>
        /// Was within current start/end date at the time the cache was loaded
        /// </summary>
        public List<RoleMember> FindRoleMembersThatCanLogOnByPersonId(int personId)
        {
            List<RoleMember> match;
            _personIdRoleMembersThatCanLogOn.TryGetValue(personId, out match);
            // Returns null rather than an empty list when the person has no log-on membership; the
            // returned list is the cache's own instance.
            return match;
        }

        /// <summary>
        /// Just the contents of the RoleMember table
        /// </summary>
        public RoleMember FindMembershipRawById(int roleMembershipId)
        {
            // A linear scan that returns the first membership with that id, or null if there is
            // none.
            return Array.Find(_allRoleMemberships, r => r.RoleMembershipId == roleMembershipId);
        }
    }
}
