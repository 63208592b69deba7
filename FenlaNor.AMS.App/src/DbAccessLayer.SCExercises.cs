/*
 * Thin wrappers that read and write sport, SC level, tag, exercise, exercise-tag, exercise-person,
 * exercise-type and program records through _db, each keyed by a fixed table number and built with
 * the type's Create factory. The one piece with logic is exercise visibility. GetExercises loads
 * every exercise plus role, region, group and person lookups once per call, then filters each
 * exercise with GetExercisePredicate. That predicate calls AppendSecurityJoin for each person it
 * must check, reusing the same preloaded collections instead of querying per exercise.
 */
using DalneTor;
using DalneTor.GameAnalysis.EventRef;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {
        //Sport
        public Sport[] GetSports()
        {
            // Returns every record of table 42, each wrapped by Sport.Create.
            Sport[] items = _db.GetItems(42, Sport.Create);

            return items;
        }
        // SC
        // SCLevel

        public SCLevel FindSCLevel(int scLevelId)
        {
            // Looks the level up by its primary key in table 26, the same table GetSCLevels reads
            // in full.
            SCLevel result = _db.FindItem<SCLevel>(26, SCLevel.Create, scLevelId);

            return result;
        }

        public SCLevel[] GetSCLevels()
        {
            SCLevel[] items = _db.GetItems(26, SCLevel.Create);

            return items;
        }

        // SCTag

        public SCTag FindSCTag(int scTagId)
        {
            // Reads, lookups, adds and updates of tags all go through table 31, so the four tag
            // methods must keep that number in step.
            SCTag result = _db.FindItem<SCTag>(31, SCTag.Create, scTagId);

            return result;
        }

        public SCTag[] GetSCTags()
        {
            SCTag[] items = _db.GetItems(31, SCTag.Create);

            return items;
        }

        public void AddSCTag(SCTag value)
        {
            // Writes the tag's underlying RecordData rather than the wrapper, so any change to the
            // tag must already be in RecordData.
            _db.AddItem(31, value.RecordData);
        }

        public void UpdateSCTag(SCTag value)
        {
            _db.UpdateItem(31, value.RecordData);
        }

        // SCExercise

        public IList<SCExercise> GetExercisesForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            // Keeps the exercises that IsForInsertUpdate accepts, judged on each one's id,
            // modification date and modifier against the user and the last sync date.
            List<SCExercise> ret = new List<SCExercise>();

            foreach(SCExercise x in GetSCExercises())
            {
                if (IsForInsertUpdate(userId, x.ExerciseId, lastSyncDate, x.DateModifiedUtc, x.ModifiedBy))
                {
                    ret.Add(x);
                }
            }
            return ret;
        }

        public IList<SCExercise> GetExercises(UserContextRoleMember roleMember, SiteParametersContext store, GetExercisesParams parameters)
        {
            // All exercises are loaded and then filtered in memory, so cost grows with the whole
            // table, not with the result.
            IList<SCExercise> scExercises = GetSCExercises();

            AMSDataAccessDal dal = new AMSDataAccessDal(this);
            // The asset access cache is needed by the role cache to work out which roles the
            // caller can reach.
            AssetAccessCache assetAccessCache = AssetAccessManager.GetCache(dal.Orm);


            // Role ids reachable from the caller's role; they become the role filter for the
            // common persons query below.
            int[] allRoleIds = RoleManager.GetCache(dal.Orm).AllAccessibleRoleIdsSelect(assetAccessCache, 
                roleMember.RoleId, true);
            

            // One row per group and descendant pair; AppendSecurityJoin expands the caller's
            // groups through these rows.
            IList<GroupDescendant> groupDescendants = GroupDescendantOrm.FindAll(dal.Orm);
            // The caller's own group memberships, found through their single role membership id.
            AMS.Metadata.GroupMember[] groupMemberswithUserid = dal.GetGroupMembersByRoleMembershipIds(new int[] { roleMember.RoleMembershipId });

            // Role members whose region is among the regions reachable from the caller's region;
            // AppendSecurityJoin uses them for region-wide visibility.
            int[] descendantRegionids = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(roleMember.RegionId, false, true);

            List<RoleMember> roleMembersForRegions = RoleMemberOrm.FindAll(dal.Orm).Where(x => descendantRegionids.Contains(x.RegionId)).ToList();

            // Indexes all group members by GroupId, so AppendSecurityJoin can fetch a group's
            // members without rescanning the list for each exercise.
            Dictionary<int, List<GroupMember>> allgroupmembers = GroupMemberOrm.FindAll(dal.Orm).GroupBy(x => x.GroupId).ToDictionary(x => x.Key, x => x.ToList());

            UserContextRoleMember userContextRoleMember = roleMember;
            SiteParametersContext siteParametersContext1 = store;
            // The accessible role ids are the only criterion taken from the caller; the other
            // fields are set to null, empty, false or -1.
            GetCommonPersonsParams commonPersonsParams = new GetCommonPersonsParams();

            commonPersonsParams.PersonIds = null;
            commonPersonsParams.RoleIds = new HashSet<int>(allRoleIds);
            commonPersonsParams.RegionIds = new HashSet<int>();
            commonPersonsParams.SearchText = string.Empty;
            commonPersonsParams.Genders = new int[1] { -1 };
            commonPersonsParams.CurrentGroupRequired = false;
            commonPersonsParams.CurrentRoleRequired = false;
            commonPersonsParams.HideAthletesInNoGroups = false;
            commonPersonsParams.IncludeSelf = false;
            commonPersonsParams.IncludeSoundEx = false;
            commonPersonsParams.GroupIds = null;

            AMS.Metadata.Person[] commonPersons = GetCommonPersons(userContextRoleMember, siteParametersContext1, commonPersonsParams);

            // Person ids visible to the caller; the predicate only accepts creators and assigned
            // persons from this set.
            HashSet<int> personIds = new HashSet<int>(commonPersons.Select(x => x.PersonId).ToList());

            // ToDictionary throws if two role members share a RoleMembershipId.
            Dictionary<int, RoleMember> allroleMembers = RoleMemberOrm.FindAll(dal.Orm).ToDictionary(x=>x.RoleMembershipId);

            IList<SCExerciseToPerson> exerciseToPeople = SCExerciseToPersonOrm.FindAll(dal.Orm);
            // Every lookup built above is passed in, so the per-exercise predicate does no further
            // loading.
            scExercises = scExercises.Where(x => GetExercisePredicate(roleMember, x, parameters, exerciseToPeople, personIds, roleMembersForRegions, groupMemberswithUserid, groupDescendants, allgroupmembers,allroleMembers, store)).ToList();

            return scExercises;
        }

       
        /// <summary>
        /// Decides whether the person in personRecordData at personFieldIndex is visible to
        /// roleMember. Memberships count only if their DateEndCentral is on or after the date read
        /// from dateCheckRecordData. For example, with the region-wide flag set and RegionId -1,
        /// commonRegionRequired stays false and the method returns true with no checks. With both
        /// flags off, only the caller's own person passes.
        /// </summary>
        public static bool AppendSecurityJoin(UserContextRoleMember roleMember, SiteParametersContext store, DalneTor.Metadata.RecordData dateCheckRecordData, int dateCheckFieldIndex, DalneTor.Metadata.RecordData personRecordData, int personFieldIndex, IList<RoleMember> roleMembersForRegions, IList<GroupMember> groupMembersForRoleMember, IList<GroupDescendant> groupDescendants, Dictionary<int, List<GroupMember>> groupIdToGroupMembersDictionary, Dictionary<int, RoleMember> allRoleMembers)
        {
            bool commonRegionRequired = false;
            bool commonGroupRequired = false;
            bool seeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership;
            if (seeAllWithinRegionWithoutMembership)
            {
                commonGroupRequired = true;
                // RegionId -1 leaves the region check off, which makes the method return true
                // below.
                if (roleMember.RegionId != -1) { commonRegionRequired = true; }
            }
            else
            {
                commonRegionRequired = true;
                commonGroupRequired = store.AssetId_Assessments_CanViewGroupMembersAssessments;
            }

            if (commonRegionRequired)
            {
                // The caller always sees records about themselves.
                bool includeResult = personRecordData.GetInt32(personFieldIndex) == roleMember.PersonId;

                if (seeAllWithinRegionWithoutMembership)
                {
                    // Only role members whose membership had not ended by the record's date count
                    // as sharing the region.
                    HashSet<int> regionMemberPersonIds = new HashSet<int>(roleMembersForRegions.Where(x => x.DateEndCentral >= dateCheckRecordData.GetDateTime(dateCheckFieldIndex)).Select(x => x.PersonId).ToList());
                    includeResult |= regionMemberPersonIds.Contains(personRecordData.GetInt32(personFieldIndex));
                }

                if (commonGroupRequired)
                {
                    HashSet<int> groupMemberGroupIds = new HashSet<int>(groupMembersForRoleMember.Where(x => x.DateEndCentral >= dateCheckRecordData.GetDateTime(dateCheckFieldIndex)).Select(x => x.GroupId).ToList());

                    // groups + descendants
                    HashSet<int> allGroupMemberGroupIds = new HashSet<int>(groupDescendants.Where(x => groupMemberGroupIds.Contains(x.GroupId)).Select(x => x.DescendantId).ToList());

                    // group-members in the groups and descendants
                    List<int> groupMemberRoleMembershipIds = allGroupMemberGroupIds.SelectMany(x => groupIdToGroupMembersDictionary.ContainsKey(x) ? groupIdToGroupMembersDictionary[x] : new List<GroupMember>()).Where(x => x.DateEndCentral >= dateCheckRecordData.GetDateTime(dateCheckFieldIndex)).Select(x => x.RoleMembershipId).ToList();

                    // Membership ids with no matching role member are dropped, and the role member
                    // itself must still be active at the record's date.
                    HashSet<int> groupMembershipPersonIds = new HashSet<int>(groupMemberRoleMembershipIds.Select(x => allRoleMembers.ContainsKey(x) ? allRoleMembers[x] : null).Where(x => x != null && x.DateEndCentral >= dateCheckRecordData.GetDateTime(dateCheckFieldIndex)).Select(x => x.PersonId).ToList());
                    includeResult |= groupMembershipPersonIds.Contains(personRecordData.GetInt32(personFieldIndex));
                }
                return includeResult;
            }

            return true; // Include in results

        }

        /// <summary>
        /// ANDs each active filter into result. Filters that are off use -1, an empty string or
        /// false. The &amp;= operator does not short-circuit, so later filters still run after
        /// result is false.
        /// </summary>
        public bool GetExercisePredicate(UserContextRoleMember roleMember, SCExercise exercise, GetExercisesParams parameters, IList<SCExerciseToPerson> exerciseToPeople, HashSet<int> personIds, IList<RoleMember> roleMembersForRegions, IList<GroupMember> groupMembersForRoleMember, IList<GroupDescendant> groupDescendants, Dictionary<int, List<GroupMember>> allGroupMembers, Dictionary<int, RoleMember> allRoleMembers, SiteParametersContext store)
        {   
            bool result = true;


            if (parameters.CreatedBy != -1)
            {
                result &= exercise.Creator == parameters.CreatedBy;
            }

            if (!string.IsNullOrEmpty(parameters.SearchText))
            {
                // An exact match on the whole title, not a substring search.
                result &= exercise.Title == parameters.SearchText;
            }
            // Casting to int lets -1 mean that no video type filter applies.
            if ((int)parameters.VideoType != -1)
            {
                result &= exercise.VideoType == parameters.VideoType;
            }
            // The filter is skipped when the list is empty or its first entry is -1. A null
            // PersonIds throws here.
            if (parameters.PersonIds.Count > 0 && parameters.PersonIds[0] !=-1)
            {
                // The exercise passes only if one of its person links names a requested person.
                result &= exerciseToPeople.Where(x => parameters.PersonIds.Contains(x.PersonId)).Select(x => x.ExerciseId).ToList().Contains(exercise.ExerciseId);	
            }			
            // The exercise must be created by the caller, or be tied through the checks below to a
            // person the caller can see.
            if (parameters.OnlyMeCreatorOrMyPersons && roleMember != null)
            {
                bool tmpresult = false;
                tmpresult |= exercise.Creator == roleMember.PersonId;
                if (parameters.IncludeItemsForCreatorsICanSee)
                {
                    // Reads the date from field 60 and the creator's person from field 28 of the
                    // exercise record.
                    tmpresult |= personIds.Contains(exercise.Creator) && AppendSecurityJoin(roleMember, store,
                        exercise.RecordData, 60,
                        exercise.RecordData, 28,
                        roleMembersForRegions, groupMembersForRoleMember, groupDescendants, allGroupMembers,allRoleMembers);
                }
                // Runs the security check on each link row whose person is visible, across all
                // exercises, then asks whether this exercise's id is among the rows that pass. The
                // link row's field 1 gives the person and the exercise's field 60 gives the date.
                tmpresult |= exerciseToPeople.Where(x => personIds.Contains(x.PersonId) && AppendSecurityJoin(roleMember, store,
                        exercise.RecordData, 60,
                        x.RecordData, 1,
                        roleMembersForRegions, groupMembersForRoleMember, groupDescendants, allGroupMembers, allRoleMembers)).Select(x => x.ExerciseId).ToList().Contains(exercise.ExerciseId);

			    result &= tmpresult;
            }
            return result;
        }        



        public IList<SCExercise> GetSCExercises()
        {
            IList<SCExercise> exercises = _db.GetItems(38, SCExercise.Create);

            
            return exercises;
        }

        public SCExercise[] GetSCExercises(ICollection<int> scExerciseIds)
        {
            // Fetches only the given ids from table 38, with ExerciseId as the key selector for
            // the rows returned.
            SCExercise[] result = GetItemsByPrimaryKeyIds(scExerciseIds, 38, SCExercise.Create, x => x.ExerciseId);

            return result;
        }

        public IList<SCExercise> GetSCExercises(AMS.Metadata.VideoType videoType)
        {
            // Filters the whole of table 38 on the video type given.
            return _db.GetItems(38, SCExercise.Create, item => item.VideoType == videoType);
        }

        public IList<SCExerciseTag> GetSCExerciseTagsByTagIds(IList<int> tagIds)
        {
            // The set collapses duplicate ids and gives constant-time lookups in the per-row
            // filter. A null tagIds throws here.
            HashSet<int> tagIdsHashSet = new HashSet<int>(tagIds);
            return _db.GetItems(39, SCExerciseTag.Create, item => tagIdsHashSet.Contains(item.ExerciseTagId));
        }


        // SCExerciseToExerciseTag

        public SCExerciseToExerciseTag FindSCExerciseToExerciseTag(int exerciseId, int tagId)
        {

           // A composite key, passed as exerciseId then tagId.
           SCExerciseToExerciseTag result = _db.FindItem<SCExerciseToExerciseTag>(41, SCExerciseToExerciseTag.Create, exerciseId, tagId);

            return result;
        }

        public IList<SCExerciseToExerciseTag> GetSCExerciseToExerciseTags(IList<int> exerciseIds)
        {
            HashSet<int> exerciseIdsHashSet = new HashSet<int>(exerciseIds);
            // Returns the link rows for all the given exercises at once, not one query per id.
            return _db.GetItems(41, SCExerciseToExerciseTag.Create, item => exerciseIdsHashSet.Contains(item.ExerciseId));
        }

        public IList<SCExerciseToExerciseTag> GetSCExerciseToExerciseTags(int exerciseId)
        {
            return _db.GetItems(41, SCExerciseToExerciseTag.Create, item => item.ExerciseId == exerciseId);
        }

        // SCExerciseToPerson

        public IList<SCExerciseToPerson> GetSCExerciseToPersons(int exerciseId)
        {
            // Lists the person links of one exercise, matched on ExerciseId.
            return _db.GetItems(58, SCExerciseToPerson.Create, item => item.ExerciseId == exerciseId);
        }

        // SCExerciseType

        public IList<SCExerciseType> GetSCExerciseTypesByTypeIds(IList<int> typeIds)
        {
            HashSet<int> typeIdsHashSet = new HashSet<int>(typeIds);
            // Same pattern as the tag lookup: the ids go into a set, and rows of table 40 are kept
            // by ExerciseTypeId.
            return _db.GetItems(40, SCExerciseType.Create, item => typeIdsHashSet.Contains(item.ExerciseTypeId));
        }

        public void AddSCExerciseType(SCExerciseType value)
        {
            _db.AddItem(40, value.RecordData);
        }

        public void UpdateSCExerciseType(SCExerciseType value)
        {
            _db.UpdateItem(40, value.RecordData);
        }
        // SCProgram

        public SCProgram FindSCProgram(int scProgramId)
        {
            SCProgram result = _db.FindItem<SCProgram>(33, SCProgram.Create, scProgramId);

            return result;
        }

       

        public SCProgram[] GetSCPrograms()
        {
            SCProgram[] items = _db.GetItems(33, SCProgram.Create);
            // The array is sorted in place with ComparerSCProgramByTypeName, so callers get that
            // order rather than storage order.
            Array.Sort(items, new ComparerSCProgramByTypeName());

            return items;
        }
    }
}
