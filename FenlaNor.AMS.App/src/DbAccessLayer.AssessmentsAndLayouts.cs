/*
 * Reads and writes assessment, assessment-field and layout records for the DbAccessLayer partial
 * class through the shared _db store. Most queries load a table's items and filter them with a
 * delegate predicate. Person and group queries first collect assessment ids from
 * AssessmentFieldPerson rows, then keep only assessments whose TestId is in that set. In these
 * lookups -1 for a layout, creator, group or region id means no restriction. Layout queries
 * combine optional flags, region access from RegionManager and optional ordering by field indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.AMSData;
namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {
        /// <summary>
        /// Builds the set of AssessmentId values linked to the person, so each predicate call tests
        /// item.TestId with a constant-time HashSet lookup.
        /// </summary>
        public Assessment[] GetAssessmentsByLayoutIdPersonIdDate(int layoutId, int personId, DateTime date)
        {
            AssessmentFieldPerson[] assessmentFieldPersons = this.GetAssessmentFieldPersonsByPersonId(personId);
            HashSet<int> assessmentIds = new HashSet<int>(assessmentFieldPersons.Select(x => x.AssessmentId).ToList());

            return _db.GetItems<Assessment>((int)DbTable.Assessment, Assessment.Create, delegate (Assessment item)
            {
                // layoutId -1 accepts every layout. A date equal to FP.UnknownDate skips the date
                // test; otherwise TestDate must match exactly, ticks included, so a stored time of
                // day makes a date-only argument fail.
                return ((item.AssessmentLayoutId == layoutId || layoutId == -1)
                    && assessmentIds.Contains(item.TestId)
                    && (date == FP.UnknownDate || item.TestDate == date));
            });
    }
        /// <summary>
        /// creatorId is always matched exactly here; only layoutId accepts -1.
        /// </summary>
        public Assessment GetLatestAssessmentByLayoutIdCreatorId(int layoutId, int creatorId)
        {
            Assessment[] assessments = _db.GetItems<Assessment>((int)DbTable.Assessment, Assessment.Create, delegate (Assessment item)
            {
                return ((item.AssessmentLayoutId == layoutId || layoutId == -1)
                    && item.CreatorId == creatorId);
            });
            if (assessments.Length > 0)
            {
                // With dates {Mar 1, Mar 5, Mar 5}, maxDate is Mar 5 and the first of the two Mar
                // 5 rows, in the order GetItems returned them, is chosen.
                DateTime maxDate = assessments.Max(x => x.TestDate);
                return assessments.Where(x => (x.TestDate == maxDate)).FirstOrDefault();
            }
            // Reached when no assessment matched the layout and creator.
            return null;
        }

    /// <summary>
    /// Unlike the creator-only variant, creatorId -1 here accepts any creator. The person filter
    /// runs in LINQ after GetItems rather than inside the predicate.
    /// </summary>
    public Assessment GetLatestAssessmentByLayoutIdPersonIdCreatorId(int layoutId, int personId, int creatorId)
    {
        AssessmentFieldPerson[] assessmentFieldPersons = this.GetAssessmentFieldPersonsByPersonId(personId);
        HashSet<int> assessmentIds = new HashSet<int>(assessmentFieldPersons.Select(x => x.AssessmentId).ToList());

        return _db.GetItems<Assessment>((int)DbTable.Assessment, Assessment.Create, delegate (Assessment item)
        {
            return ((item.AssessmentLayoutId == layoutId || layoutId == -1) && (item.CreatorId == creatorId || creatorId == -1));

    }).Where(x => assessmentIds.Contains(x.TestId)).OrderByDescending(x => x.TestDate).ThenByDescending(x => x.DateModifiedUTC).FirstOrDefault();
}
        /// <summary>
        /// Same selection as the creator variant without any creator test: the person's assessments
        /// for the layout, newest TestDate first, ties broken by DateModifiedUTC.
        /// </summary>
        public Assessment GetLatestAssessmentByLayoutIdPersonId(int layoutId, int personId)
        {
            AssessmentFieldPerson[] assessmentFieldPersons = this.GetAssessmentFieldPersonsByPersonId(personId);
            HashSet<int> assessmentIds = new HashSet<int>(assessmentFieldPersons.Select(x => x.AssessmentId).ToList());

            return _db.GetItems<Assessment>((int)DbTable.Assessment, Assessment.Create, 
                delegate (Assessment item)
            {  return ((item.AssessmentLayoutId == layoutId || layoutId == -1)); }
                ).Where(x => assessmentIds.Contains(x.TestId)).OrderByDescending(x=>x.TestDate).ThenByDescending(x=>x.DateModifiedUTC).FirstOrDefault();
        }

        /// <summary>
        /// groupId -1 skips all membership lookups and returns every assessment for the layout.
        /// </summary>
        public Assessment[] GetAssessmentsByLayoutIdGroupId(int layoutId, int groupId)
        {
            if (groupId == -1)
            {
                return _db.GetItems<Assessment>((int)DbTable.Assessment, Assessment.Create, delegate (Assessment item)
                {
                    return ((item.AssessmentLayoutId == layoutId || layoutId == -1));
                });
            }
            // Resolves group members to role memberships, then to person ids, then to their
            // assessment links. A group with no members yields an empty set, so no assessments are
            // returned.
            GroupMember[] groupMembers = this.GetGroupMembers(groupId);
     
            List<int> personIds = this.GetRoleMembers(groupMembers.Select(x => x.RoleMembershipId).ToArray()).Select(x=>x.PersonId).ToList();
            AssessmentFieldPerson[] assessmentFieldPersons = this.GetAssessmentFieldPersonsByPersonIds(personIds);

            HashSet<int> assessmentIds = new HashSet<int>(assessmentFieldPersons.Select(x => x.AssessmentId).ToList());

            return _db.GetItems<Assessment>((int)DbTable.Assessment, Assessment.Create, delegate (Assessment item)
            {
                return ((item.AssessmentLayoutId == layoutId || layoutId == -1)&&assessmentIds.Contains(item.TestId));
            });
        }


        /// <summary>
        /// Add, update and delete pass the record's RecordData or the single id key straight to the
        /// Assessment table.
        /// </summary>
        public void AddAssessment(Assessment value) {_db.AddItem((int)DbTable.Assessment, value.RecordData); }
        public void UpdateAssessment(Assessment value) { _db.UpdateItem((int)DbTable.Assessment, value.RecordData); }
        public bool DeleteAssessment(int assessmentId) { return _db.DeleteItem((int)DbTable.Assessment, assessmentId); }
        public void DeleteAssessments(IList<int> assessmentIds)
        {
            // The bool result of each DeleteAssessment call is discarded.
            foreach (int assessmentId in assessmentIds) this.DeleteAssessment(assessmentId);
        }
        public void DeleteAssessmentWithFields(int assessmentId)
        {
            // The assessment row is removed first. Its fields are still found afterwards because
            // they are read by the assessment id as a key prefix, not through the assessment row.
            this.DeleteAssessment(assessmentId);
            AssessmentField[] assessmentFields = this.GetAssessmentFieldsByTestId(assessmentId);
            foreach (AssessmentField assessmentField in assessmentFields)
            {
                // Each field is deleted by its two-part key, the assessment id plus the field id.
                this.DeleteAssessmentField(assessmentId, assessmentField.Id);
            }
        }
        /// <summary>
        /// Returns fields whose primary key starts with one of the given medical event ids; the
        /// delegate tells the helper which property holds that prefix.
        /// </summary>
        public MedicalEventField[] GetMedicalEventFieldsByMedicalEventIds(MedicalEventFieldFieldIndex[] fieldIndexes, ICollection<int> medicalEventIds)
        {
            return this.GetItemsByPrimaryKeyPrefixIds<MedicalEventField>(medicalEventIds, (int)DbTable.MedicalEventField
                , MedicalEventField.Create, delegate (MedicalEventField item) { return item.MedicalEventId; });
        }
        /// <summary>
        /// Same prefix lookup keyed by ConsultationId.
        /// </summary>
        public ConsultationField[] GetConsultationFieldsByConsultationIds(ConsultationFieldFieldIndex[] fieldIndexes, ICollection<int> consultationIds)            
        {
            return this.GetItemsByPrimaryKeyPrefixIds<ConsultationField>(consultationIds, (int)DbTable.ConsultationField
                , ConsultationField.Create, delegate (ConsultationField item) { return item.ConsultationId; });
        }
        /// <summary>
        /// Same prefix lookup keyed by PersonSessionId.
        /// </summary>
        public SCEntitySessionField[] GetSCEntitySessionFields(SCEntitySessionFieldFieldIndex[] fieldIndexes, ICollection<int> personSessionIds)
        {
            return this.GetItemsByPrimaryKeyPrefixIds<SCEntitySessionField>(personSessionIds, (int)DbTable.SCEntitySessionField
                , SCEntitySessionField.Create, delegate (SCEntitySessionField item) { return item.PersonSessionId; });
        }

        /// <summary>
        /// Wraps the single id in a one-element array and reuses the multi-id lookup.
        /// </summary>
        public AssessmentField[] GetAssessmentFieldsByTestId(int assessmentId) { return this.GetAssessmentFieldsByTestIds(new[] { assessmentId }); }

        public AssessmentField[] GetAssessmentFieldsByTestIds(ICollection<int> assessmentIds)
        {
            // TestId is the key prefix of an AssessmentField, so every field of each listed
            // assessment is returned.
            return this.GetItemsByPrimaryKeyPrefixIds<AssessmentField>(assessmentIds, (int)DbTable.AssessmentField, 
                AssessmentField.Create, delegate (AssessmentField item) { return item.TestId; });
        }
        /// <summary>
        /// Looks up one field by the composite key (assessmentId, assessmentFieldId).
        /// </summary>
        public AssessmentField FindAssessmentField(int assessmentId, int assessmentFieldId) { 
           return _db.FindItem<AssessmentField>((int)DbTable.AssessmentField, AssessmentField.Create, assessmentId, assessmentFieldId); }

        public void AddAssessmentField(AssessmentField value) { _db.AddItem((int)DbTable.AssessmentField, value.RecordData); }
        public void UpdateAssessmentField(AssessmentField value) { _db.UpdateItem((int)DbTable.AssessmentField, value.RecordData); }
        public bool DeleteAssessmentField(int assessmentId, int assessmentFieldId) { return _db.DeleteItem((int)DbTable.AssessmentField, assessmentId, assessmentFieldId); }

        /// <summary>
        /// The key has four parts, with the access type as the last; all must match for a row to be
        /// found.
        /// </summary>
        public LayoutRole2RoleAccess FindLayoutRole2RoleAccess(int layoutId, int accessorRoleId, int assetRoleId, LayoutRole2RoleAccessType accessType)
        {
            return _db.FindItem<LayoutRole2RoleAccess>((int)DbTable.LayoutRole2RoleAccess, LayoutRole2RoleAccess.Create, layoutId, accessorRoleId, assetRoleId, accessType);
        }

        public LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdsFromRoleId(ICollection<int> layoutIds, int fromRoleId, LayoutRole2RoleAccessType accessType)
        {
            return _db.GetItems<LayoutRole2RoleAccess>((int)DbTable.LayoutRole2RoleAccess,
                LayoutRole2RoleAccess.Create,
                delegate (LayoutRole2RoleAccess item)
                {
                    // Contains is called on layoutIds as passed, so its cost per row depends on
                    // the collection type.
                    return layoutIds.Contains(item.LayoutId) && item.RoleFromId == fromRoleId && item.AccessType == accessType;
                }).ToArray();
        }
        public LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdFromRoleId(int layoutId, int fromRoleId, LayoutRole2RoleAccessType accessType)
        {
            return _db.GetItems<LayoutRole2RoleAccess>((int)DbTable.LayoutRole2RoleAccess,
                 LayoutRole2RoleAccess.Create,
                 delegate (LayoutRole2RoleAccess item)
                 {
                     return item.LayoutId == layoutId && item.RoleFromId == fromRoleId && item.AccessType == accessType;
                 }).ToArray();
        }
        /// <summary>
        /// Without an access type, rows of every access type for the layout and source role are
        /// returned.
        /// </summary>
        public LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdFromRoleId(int layoutId, int fromRoleId)
        {
            return _db.GetItems<LayoutRole2RoleAccess>((int)DbTable.LayoutRole2RoleAccess,
                 LayoutRole2RoleAccess.Create,
                 delegate (LayoutRole2RoleAccess item)
                 {
                     return item.LayoutId == layoutId && item.RoleFromId == fromRoleId;
                 }).ToArray();
        }
        public Layout[] GetAssessmentLayoutsWithWizards()
        {
            // Takes the ParentLayoutId of every AssessmentWizard layout, with duplicates removed,
            // so each parent layout that has a wizard is loaded once, active or not and unordered.
            int[] wizardIds = this.GetLayouts(new LayoutType[] { LayoutType.AssessmentWizard }).Select(x => x.ParentLayoutId).Distinct().ToArray();
            return this.GetLayoutsByLayoutIds(wizardIds, false, null);
        }
        public Layout[] GetLayouts(int regionId, bool includeAncestors, bool includeDescendants, ICollection<int> permittedLayoutIds, bool includeActiveOnly,
            bool isSetup, IList<LayoutType> layoutTypes, bool mustBeVisibleOnMedical, bool mustBeVisibleOnOppositionAnalysis, bool mustBeVisibleOnAssessmentsMenu, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
        {
            // regionId -1 leaves regionIds null, which turns off the region filter below;
            // otherwise the cache supplies the regions reachable from regionId, widened by the
            // ancestor and descendant flags.
            int[] regionIds = regionId == -1 ? null : RegionManager.GetCache(new AMSDataAccessDal(this).Orm).AccessibleRegionIds(regionId, includeAncestors, includeDescendants);
            if (regionIds != null && !isSetup && Array.IndexOf(regionIds, -1) < 0)
            {
                // since we are not in setup we need to resize the array to change it
                Array.Resize(ref regionIds,regionIds.Length+1);
                // For example, accessible regions {3, 7} become {3, 7, -1}, so layouts stored with
                // RegionId -1 also pass the filter. The -1 is only appended when it is not already
                // present.
                regionIds[regionIds.Length - 1] = -1;
            }

            // Each test is ANDed into r only when its argument is non-null or its flag is true, so
            // passing nulls and false flags returns every layout.
            Layout[] layouts = this.GetLayouts().Where(
            delegate (Layout x)
            {
                bool r = true;
                if (permittedLayoutIds != null)
                    r = r && permittedLayoutIds.Contains(x.LayoutId);
                if (layoutTypes != null)
                    r = r && layoutTypes.Contains((LayoutType)x.LayoutType);
                if (includeActiveOnly)
                    r = r && x.IsActive;
                if (mustBeVisibleOnMedical)
                    r = r && x.IsVisibleOnMedical;
                if (mustBeVisibleOnOppositionAnalysis)
                    r = r && x.IsVisibleInOppositionAnaylsis;
                if (mustBeVisibleOnAssessmentsMenu)
                    r = r && x.IsVisibleOnAssessmentsMenu;
                // Uses LINQ Contains over the region array, a linear scan per layout.
                if(regionIds!=null)
                    r = r && regionIds.Contains(x.RegionId);
                return r;
            }).ToArray();

            return layouts;
        }
        /// <summary>
        /// Loads every Layout row with no filtering; the filtered overloads build on this or on the
        /// same table read.
        /// </summary>
        public Layout[] GetLayouts() { return _db.GetItems<Layout>((int)DbTable.Layout, Layout.Create); }
        public Layout[] GetLayoutsByLayoutIds(ICollection<int> layoutIds)
        {
            // Loads layouts by their primary key LayoutId.
            return this.GetItemsByPrimaryKeyIds<Layout>(layoutIds, (int)DbTable.Layout, Layout.Create, delegate (Layout layout) { return layout.LayoutId; });
        }
        public Layout[] GetLayoutsByLayoutIds(ICollection<int> layoutIds, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
        {
            // Includes inactive layouts as well as active ones.
            return GetLayoutsByLayoutIds(layoutIds, false, orderByFieldIndexes);
        }
        public Layout[] GetLayoutsByLayoutIds(ICollection<int> layoutIds, bool activeOnly, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
        {
            // A null layoutIds means no id filter; the HashSet is built once so each row test is a
            // constant-time lookup.
            HashSet<int> _layoutIds = (layoutIds == null) ? null : new HashSet<int>(layoutIds);

            // After filtering, rows are ordered by the given field indexes, each cast to its int
            // column index against RecordData.
            return _db.GetItems<Layout>((int)DbTable.Layout, Layout.Create,
                delegate (Layout x) { return ((layoutIds == null || _layoutIds.Contains(x.LayoutId)) && (activeOnly == false || x.IsActive)); }).
                OrderBy(item => item.RecordData, orderByFieldIndexes, fieldIndex => (int)fieldIndex).ToArray();
        }
        
        public Layout[] FindMultiLayouts(ICollection<LayoutType> layoutTypes, bool mustBeActive, bool mustBeVisibleOnProfile, bool mustBeVisibleOnMedical)
        {
            // The HashSet constructor throws ArgumentNullException when layoutTypes is null.
            HashSet<LayoutType> layoutTypesHashSet = new HashSet<LayoutType>(layoutTypes);
            return _db.GetItems<Layout>((int)DbTable.Layout, Layout.Create,
                delegate (Layout item) {
                    // The nested tests require a listed type, and each flag that is true adds its
                    // condition; a false flag skips that test.
                    if (layoutTypesHashSet.Contains((LayoutType)item.LayoutType)) {
                        if (mustBeActive == false || item.IsActive == true) {
                            if (mustBeVisibleOnProfile == false || item.IsVisibleOnProfile == true) {
                                if (mustBeVisibleOnMedical == false || item.IsVisibleOnMedical == true)  {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                });
        }
        public Layout[] GetLayouts(ICollection<LayoutType> layoutTypes)
        {
            // layoutTypes must not be null for the same reason; an empty collection matches no
            // layouts.
            HashSet<LayoutType> layoutTypesHashSet = new HashSet<LayoutType>(layoutTypes);
            return _db.GetItems<Layout>((int)DbTable.Layout, Layout.Create, delegate (Layout item) { return layoutTypesHashSet.Contains((LayoutType)item.LayoutType); });
        }
    }
}
