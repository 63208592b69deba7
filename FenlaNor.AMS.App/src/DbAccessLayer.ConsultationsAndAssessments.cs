/*
 * Reads consultations, medical events, assessments and pending uploads through the shared _db
 * store, mostly by passing a fixed numeric argument and a filter delegate to its generic GetItems,
 * FindItem, AddItem, UpdateItem and DeleteItem calls. The large GetConsultations overload narrows
 * the full consultation list step by step: by event, person and type, then by security level,
 * visible persons, draft status and a per-record region and group check. It then appends the
 * caller's own drafts and sorts the result. The ...ForInsertUpdate methods choose records to sync,
 * using IsForInsert's id range or a recent change by the same user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DalneTor.Core;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.SC;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System.Linq;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {
        /// <summary>
        /// Each filter applies only when its argument asks for it: an empty
        /// specificMedicalEventIds, a personIds of exactly { -1 } and a null
        /// consultationMedicalTypes all skip their step. A personIds list that is empty is not the
        /// sentinel, so it filters everything out. fieldIndexes is not read here; orderBy alone
        /// drives the final sort.
        /// </summary>
        public Consultation[] GetConsultations(UserContextRoleMember userContextRoleMember, SiteParametersContext store, IList<int> personIds, int[] specificMedicalEventIds, bool initialOnly, ICollection<ConsultationMedicalType> consultationMedicalTypes, ConsultationFieldIndex[] orderBy, ConsultationFieldIndex[] fieldIndexes, bool showDrafts, int[] groupIds)
        {
            var toReturn = new List<Consultation>();
            // Starts from every consultation; all narrowing below happens in memory on this array.
            var consultations = GetConsultations();

            var adal = new AMSDataAccessDal(this);
            var orm = adal.Orm;

            var cache = AssetAccessManager.GetCache(orm);
            // Role ids the caller's role may see; these bound the persons GetCommonPersons returns
            // below.
            var accessibleRoleIds = RoleManager.GetCache(orm).AccessibleAthleteOrStaffOrAdminRoleIdsSelect(cache, userContextRoleMember.RoleId);

            if (specificMedicalEventIds.Length > 0)
            {
                consultations = consultations.Where(x => specificMedicalEventIds.Contains(x.MedicalEventId)).ToArray();
            }

            // The Count check runs first, so personIds[0] is read only when the list has exactly
            // one element.
            if ((personIds.Count != 1 || personIds[0] != -1))
            {
                consultations = consultations.Where(x => personIds.Contains(x.PersonId)).ToArray();
            }

            if (consultationMedicalTypes != null)
            {
                consultations = consultations.Where(x => consultationMedicalTypes.Contains((ConsultationMedicalType)x.MedicalType)).ToArray();
            }

            {
                // Records whose SecurityLevel is outside the levels the store permits are dropped
                // before any other access check. If no level is permitted, only the caller's own
                // drafts added below can be returned.
                var permittedSecurityLevels = InjuryCode.PermittedSecurityLevels(store);
                var securityConsultations2 = consultations
                    .Where(x => permittedSecurityLevels.Contains(x.SecurityLevel))
                    .ToArray();

                if (initialOnly)
                {
                    // initialOnly keeps only records whose ConsultationType equals 1.
                    securityConsultations2 = securityConsultations2.Where(x => x.ConsultationType == 1).ToArray();
                }

                // Persons visible to the caller under the accessible roles, optionally limited to
                // groupIds; a null groupIds is passed on as null rather than as an empty set. Only
                // consultations about these persons survive the next step.
                var persons = GetCommonPersons(
                    userContextRoleMember,
                    store,
                    new GetCommonPersonsParams()
                        {
                            RoleIds = new HashSet<int>(accessibleRoleIds),
                            RegionIds = new HashSet<int>(new int[0]),
                            HideAthletesInNoGroups = false,
                            CurrentGroupRequired = false,
                            CurrentRoleRequired = false,
                            GroupIds = groupIds == null ? null : new HashSet<int>(groupIds),
                            IncludeSoundEx = false,
                            SearchText = string.Empty,
                            Genders = new int[] { -1 },
                            IncludeSelf = false,
                            PersonIds = null,
                        },
                    null);
                var personsSqlPredicate = persons.Select(x => x.PersonId).ToArray();
                securityConsultations2 = securityConsultations2
                    .Where(x => personsSqlPredicate.Contains(x.PersonId))
                    .ToArray();

                // With showDrafts, others' drafts stay only when the store allows viewing them;
                // the caller's own drafts always stay. Without showDrafts every draft is removed
                // here, though the caller's own drafts are still added back after the security
                // filter.
                if (showDrafts)
                {
                    if (!store.AssetId_MedicalConsultations_CanViewDraftsOfOthers)
                    {
                        securityConsultations2 = securityConsultations2
                            .Where(x => (!x.IsDraft || x.CreatedBy == userContextRoleMember.PersonId))
                            .ToArray();
                    }
                }
                else
                {
                    securityConsultations2 = securityConsultations2
                        .Where(x => (!x.IsDraft))
                        .ToArray();
                }

                // The tables below are read once and passed to every AppendSecurityJoin call, so
                // the per-record predicate works on in-memory lists rather than fetching again for
                // each consultation.
                var groupDescendants = GroupDescendantOrm.FindAll(orm, null, null);
                var groupMembersForRoleMember = adal.GetGroupMembersByRoleMembershipIds(new int[] { userContextRoleMember.RoleMembershipId });

                var descendantRegionIds = RegionManager.GetCache(orm).AccessibleRegionIds(userContextRoleMember.RegionId, false, true);
                // Role members whose region lies among the regions reachable from the caller's
                // region.
                var roleMembersForRegions = RoleMemberOrm.FindAll(orm, null, null).Where(x => descendantRegionIds.Contains(x.RegionId)).ToList();
                // Group members grouped by GroupId, so members of one group are found by key
                // lookup.
                var allGroupMembers =
                    (from x in GroupMemberOrm.FindAll(orm, null, null)
                     group x by x.GroupId).ToDictionary(x => x.Key, x => x.ToList());

                // Keyed by RoleMembershipId; ToDictionary throws if two rows share that id.
                var allRoleMembers = RoleMemberOrm.FindAll(orm, null, null).ToDictionary(x => x.RoleMembershipId);

                // A consultation is kept only if AppendSecurityJoin accepts its RecordData against
                // the caller's role member, region members and group data; the numeric arguments
                // are passed through unchanged.
                securityConsultations2 = securityConsultations2
                    .Where(x => AppendSecurityJoin(
                        userContextRoleMember, store, x.RecordData, 5, x.RecordData, 2, roleMembersForRegions, groupMembersForRoleMember, groupDescendants, allGroupMembers, allRoleMembers))
                    .ToArray();

                toReturn.AddRange(securityConsultations2);

                // Drafts created by the current user are added from the unfiltered list, so they
                // bypass the security level, person, group and region checks; one that already
                // passed the filters above is not added again.
                var drafts = consultations
                    .Where(x => x.CreatedBy == userContextRoleMember.PersonId && x.IsDraft)
                    .Where(x => !securityConsultations2.Any(y => y.ConsultationId == x.ConsultationId))
                    .ToArray();

                toReturn.AddRange(drafts);
            }

            // Sorts the combined list on the orderBy fields of each record's RecordData, so the
            // appended drafts are mixed into the order rather than left at the end.
            return OrderByHelper.OrderBy(toReturn, x => x.RecordData, orderBy, x => (int)x).ToArray();
        }

        public Consultation[] GetConsultations(ICollection<int> consultationIds)
        {
            // Looks up consultations by primary key, using ConsultationId as the key of each
            // created item.
            return GetItemsByPrimaryKeyIds<Consultation>(
                consultationIds,
                51,
                Consultation.Create,
                x => x.ConsultationId
            );
        }

        public Consultation[] GetConsultationsByMedicalEventId(SiteParametersContext store, int medicalEventId)
        {
            var permittedSecurityLevels = InjuryCode.PermittedSecurityLevels(store);
            // With no permitted security level no record could pass the filter, so an empty array
            // is returned without reading the store.
            if (permittedSecurityLevels.Length == 0)
            {
                return new Consultation[0];
            }

            return _db.GetItems<Consultation>(
                51,
                Consultation.Create,
                x => x.MedicalEventId == medicalEventId && permittedSecurityLevels.Contains(x.SecurityLevel)
            );
        }

        public bool DeleteConsultation(int consultationId)
        {
            return _db.DeleteItem(51, consultationId);
        }

        /// <summary>
        /// Scans every consultation and keeps those IsForInsertUpdate selects, using DateUpdated
        /// and UpdatedBy as the change stamp.
        /// </summary>
        public Consultation[] GetConsultationsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            var output = new List<Consultation>();
            var records = GetConsultations();
            foreach (var record in records)
            {
                if (IsForInsertUpdate(userId, record.ConsultationId, lastSyncDate, record.DateUpdated, record.UpdatedBy))
                {
                    output.Add(record);
                }
            }
            return output.ToArray();
        }

        /// <summary>
        /// True when the id lies in IsForInsert's range, or when a sync date is known and this user
        /// changed the record at or after it. For example, with lastSyncDate at 10:00, a record
        /// this user updated at 10:00 is chosen, while one another user updated is not unless its
        /// id is in range.
        /// </summary>
        static bool IsForInsertUpdate(int userId, int id, DateTime lastSyncDate, DateTime dateModifiedUTC, int lastModifiedById)
        {
            var isForInsertUpdate = IsForInsert(id);

            if (
                (lastSyncDate != FP.UnknownDate)
                && (dateModifiedUTC >= lastSyncDate)
                && (lastModifiedById == userId)
                )
            {
                isForInsertUpdate = true;
            }
            return isForInsertUpdate;
        }

        public MedicalEvent[] GetMedicalEvents()
        {
            return _db.GetItems<MedicalEvent>(
                52,
                MedicalEvent.Create
            );
        }

        public MedicalEvent[] GetMedicalEventsByPersonId(int personId)
        {

            // Reads all medical events and keeps those whose PersonId matches; no security level
            // check is applied here.
            return _db.GetItems<MedicalEvent>(
                52,
                MedicalEvent.Create,
                x => x.PersonId == personId);
        }

        public MedicalEvent[] GetMedicalEvents(ICollection<int> medicalEventIds)
        {
            return GetItemsByPrimaryKeyIds<MedicalEvent>(
                medicalEventIds,
                52,
                MedicalEvent.Create,
                x => x.MedicalEventId
            );
        }

        public MedicalEvent FindMedicalEvent(int MedicalEventId)
        {
            return _db.FindItem<MedicalEvent>(52, MedicalEvent.Create, MedicalEventId);
        }

        public void AddMedicalEvent(MedicalEvent value)
        {
            _db.AddItem(52, value.RecordData);
        }

        public void UpdateMedicalEvent(MedicalEvent value)
        {
            _db.UpdateItem(52, value.RecordData);
        }

        public MedicalEvent[] GetMedicalEventsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            var output = new List<MedicalEvent>();
            var records = GetMedicalEvents();
            foreach (var record in records)
            {
                // Medical events carry their change stamp in DateLastUpdated and LastUpdatorId,
                // which are passed in place of the consultation fields.
                if (IsForInsertUpdate(userId, record.MedicalEventId, lastSyncDate, record.DateLastUpdated, record.LastUpdatorId))
                {
                    output.Add(record);
                }
            }
            return output.ToArray();
        }

        public bool DeleteMedicalEvent(int MedicalEventId)
        {
            return _db.DeleteItem(52, MedicalEventId);
        }

        public Assessment[] GetAssessments()
        {
            return _db.GetItems<Assessment>(
                5,
                Assessment.Create);
        }

        public Assessment[] GetAssessments(ICollection<int> assessmentIds)
        {
            return GetItemsByPrimaryKeyIds<Assessment>(
                assessmentIds,
                5,
                Assessment.Create,
                x => x.TestId
            );
        }

        public Assessment[] GetAssessmentsWithinNewAssessmentIdRange()
        {
            // Keeps every assessment whose TestId is below _maxIDValue, so ids below _minIDValue
            // are included too, unlike IsForInsert.
            return _db.GetItems<Assessment>(
                5,
                Assessment.Create,
                item => item.TestId < _maxIDValue);
        }

        public PendingUpload[] GetPendingUploads()
        {
            var pendingUploads = _db.GetItems<PendingUpload>(
                87,
                PendingUpload.Create);

            return pendingUploads;
        }

        /// <summary>
        /// Matches the Table name exactly, so case or spacing must agree with the stored value.
        /// </summary>
        public PendingUpload[] GetPendingUploads(string tableName)
        {
            var pendingUploads = _db.GetItems<PendingUpload>(
                87,
                PendingUpload.Create, x => x.Table == tableName);

            return pendingUploads;
        }

        /// <summary>
        /// PKFieldList is compared as a whole string, so the same fields in a different order or
        /// format do not match.
        /// </summary>
        public PendingUpload[] GetPendingUploads(string tableName, string pkFieldList)
        {
            var pendingUploads = _db.GetItems<PendingUpload>(
                87,
                PendingUpload.Create, x => x.Table == tableName && x.PKFieldList == pkFieldList);

            return pendingUploads;
        }

        public Assessment[] GetAssessmentsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            var assessments = new List<Assessment>();
            var assessmentItems = GetAssessments();
            foreach (var item in assessmentItems)
            {
                if (AssessmentIsForInsertUpdate(userId, lastSyncDate, item.TestId, item.DateModifiedUTC, item.ModifiedById))
                {
                    assessments.Add(item);
                }
            }
            return assessments.ToArray();
        }

        /// <summary>
        /// The range includes _minIDValue and excludes _maxIDValue; if it ran from 1000 to 2000, id
        /// 1999 would count and 2000 would not.
        /// </summary>
        public static bool IsForInsert(int id)
        {
            var output = false;

            if (id >= _minIDValue && id < _maxIDValue)
            {
                output = true;
            }

            return output;
        }

        /// <summary>
        /// Gives the same result as IsForInsertUpdate, with the arguments in a different order; the
        /// id check comes first and the change-stamp check is tried only when it fails.
        /// </summary>
        static bool AssessmentIsForInsertUpdate(int userId, DateTime lastSyncDate, int testId, DateTime dateModifiedUTC, int lastModifiedById)
        {
            var isForInsertUpdate = false;

            if (
                IsForInsert(testId)
                )
            {
                isForInsertUpdate = true;
            }
            else if (
                (lastSyncDate != FP.UnknownDate)
                && (dateModifiedUTC >= lastSyncDate)
                && (lastModifiedById == userId)
                )
            {
                isForInsertUpdate = true;
            }
            return isForInsertUpdate;
        }

        public Assessment FindAssessment(int assessmentId)
        {
            return _db.FindItem<Assessment>(5, Assessment.Create, assessmentId);
        }

        public Assessment[] GetAssessmentsByLayoutId(int layoutId)
        {
            // A layoutId of -1 matches every assessment; any other value must equal
            // AssessmentLayoutId.
            return _db.GetItems<Assessment>(
                5,
                Assessment.Create,
                item => item.AssessmentLayoutId == layoutId || layoutId == -1);
        }

        public Assessment[] GetAssessmentsByLayoutIds(ICollection<int> layoutIds)
        {
            // Copied into a HashSet so each record's layout test is a constant-time lookup; an
            // empty collection returns no assessments.
            var layoutIdsHashSet = new HashSet<int>(layoutIds);
            return _db.GetItems<Assessment>(
                5,
                Assessment.Create,
                item => layoutIdsHashSet.Contains(item.AssessmentLayoutId));
        }

        public Assessment[] GetAssessmentsByLayoutIdsPersonId(ICollection<int> layoutIds, int personId)
        {
            var layoutIdsHashSet = new HashSet<int>(layoutIds);

            // An assessment counts as the person's only if one of their assessment field rows
            // points to it through AssessmentId. The result is the intersection of that set with
            // the requested layouts.
            var af = GetAssessmentFieldPersonsByPersonId(personId);
            var assessmentIds = new HashSet<int>(af.Select(x => x.AssessmentId).ToList());

            return _db.GetItems<Assessment>(
                5,
                Assessment.Create,
                item => layoutIdsHashSet.Contains(item.AssessmentLayoutId) && assessmentIds.Contains(item.TestId));
        }

        public Assessment[] GetAssessmentsByPersonIds(ICollection<int> personIds)
        {
            var af = GetAssessmentFieldPersonsByPersonIds(personIds);
            // Assessments come from the persons' field rows; if several of the persons share an
            // assessment, the set keeps one id, so each assessment is returned once.
            var assessmentIds = new HashSet<int>(af.Select(x => x.AssessmentId).ToList());

            return _db.GetItems<Assessment>(
                5,
                Assessment.Create,
                item => assessmentIds.Contains(item.TestId));
        }
    }
}
