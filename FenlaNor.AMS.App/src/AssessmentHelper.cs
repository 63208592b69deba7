/*
 * Builds the assessment list a user may see, plus the page titles and navigation choices used
 * around adding and selecting assessments. The list overloads load layouts, persons,
 * assessment-field links, role members, accessible region ids and layout permissions, then let
 * LayoutPermissionDB reduce the assessments to rows the current role and region may access.
 * Persons are filtered by site, filter options and a show-mode-to-role-ids map, then indexed by
 * id. The row-level overload sorts the rows and turns each one into an AssessmentItem with creator
 * text, participants and a layout name. The title helpers join localized strings with
 * LayoutHelper.GetName.
 */
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Core;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// One participant shown on an assessment item, holding the person id, display name and image.
    /// </summary>
    public sealed class AssessmentEntity
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }

        /// <summary>
        /// The defaults keep an entity displayable when its person is absent from the lookup:
        /// GetAssessmentEntity always overwrites Id, but sets name and image only when the person
        /// is found.
        /// </summary>
        public AssessmentEntity()
        {
            Id = FP.UnknownId;
            Name = string.Empty;
            ImageUrl = string.Empty;
        }
    }

    public static class AssessmentHelper
    {
        #region Assessment Title And PageType

        /// <summary>
        /// If there's only 1 person, then they don't need to see the select person control
        /// </summary>
        public static bool CanSelectUser(IDataAccess dal)
        {
            // Only exactly one person hides the control; a count of zero or of two or more returns
            // true.
            return !(dal.GetPersonsCount() == 1);
        }

        /// <summary>
        /// Check if the user can add group assessments for others, and if there's more than 1 person in his Region, then enable the add assessment for other users
        /// </summary>
        public static bool CanAddAssessmentsForOthers(IDataAccess dal, UserContext userContext, LayoutPermission layoutPermission)
        {
            // Can't add other users if there's only 1 user in the region, else the add assessment page will crash since a new person will select him/herself -> which doesn't make sense
            bool retVal = false;
            // A null permission, or one with neither add-groups flag, returns false without
            // querying the person count.
            if (layoutPermission != null && (layoutPermission.CanAddGroupsMyRegion || layoutPermission.CanAddGroupsOtherRegions))
            {
                // At least two persons are required, so the adding user always has someone else to
                // pick.
                retVal = dal.GetPersonsCount() > 1;
            }
            return retVal;
        }

        public static string GetLayoutPageTitle(IAMSStrings amsStrings, PageAction pageAction, Layout parentLayout)
        {
            string textValue = String.Empty;
            if (parentLayout != null)
            {
                // Any action other than Add gets the Edit prefix, so a parent layout named "Squat"
                // under Add yields the New string, a space, then "Squat".
                textValue = (pageAction == PageAction.Add ? amsStrings.New : amsStrings.Edit) + " " + LayoutHelper.GetName(parentLayout);
            }
            return textValue;
        }

        public static string GetNewAssessmentPageTitle(IAMSStrings amsStrings, Layout parentLayout)
        {
            string textValue;

            // Without a parent layout the generic Assessment word stands in for the layout name.
            if (parentLayout == null)
            {
                textValue = amsStrings.New + " " + amsStrings.Assessment;
            }
            else
            {
                textValue = amsStrings.New + " " + LayoutHelper.GetName(parentLayout);
            }

            return textValue;
        }

        public static string GetSelectAssessmentTitle(IAMSStrings amsStrings, Layout layout)
        {
            if (layout != null)
            {
                return amsStrings.Select + " " + LayoutHelper.GetName(layout);
            }

            // A null layout falls back to the single localized "select assessment" string rather
            // than building one.
            return amsStrings.SelectAssessment;
        }

        public static AMSPage GetGoToPageOnSelectAddAssessment(IDataAccess dal)
        {
            // Counts by loading every person through PersonOrm, not through dal.GetPersonsCount as
            // the checks above do.
            int count = PersonOrm.FindAll(dal.Orm).Count();
            // With exactly one person the selection step is skipped and entry opens directly; zero
            // or several persons lead to SelectPerson.
            if (count == 1)
            {
                return AMSPage.AssessmentEntry;
            }

            return AMSPage.SelectPerson;
        }
        #endregion

        #region Get persons/assessments

        /// <summary>
        /// Date-range listing: only assessment layouts flagged visible on the assessments menu
        /// count, and test dates are never appended to names.
        /// </summary>
        public static IList<AssessmentItem> GetAssessmentItems(IDataAccess dal, UserContext userContext, PersonFilterOptions filters, int siteId, PersonInfoCache personHelper, DateTime fromDate, DateTime toDate)
        {
            Dictionary<AssessmentDefaultShowMode, HashSet<int>> dict = GetShowModeToRoleIdsDictionary(dal, userContext, siteId);

            List<Layout> layouts = dal.GetLayoutsWithWizards(new[] { LayoutType.Assessment }).Where(x => x.IsVisibleOnAssessmentsMenu).ToList();
            List<int> layoutIds = layouts.Select(x => x.LayoutId).ToList();

            Person[] persons = PersonOrm.FindAll(dal.Orm);
            AssessmentFieldPerson[] afps = AssessmentFieldPersonOrm.FindAll(dal.Orm);
            RoleMember[] members = RoleMemberOrm.FindAll(dal.Orm);
            int[] regionIds = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(userContext.Region, false, true);

            IList<LayoutPermission> layoutPermissions = LayoutPermissionDB.GetLayoutPermissionsByLayoutIdsRoleId(dal, layoutIds, userContext.Role, userContext.Region);

            // The range is half-open: a test dated exactly fromDate is kept, one dated exactly
            // toDate is dropped.
            List<Assessment> assessments = dal.GetAssessmentsByLayoutIds(layoutIds).Where(x => x.TestDate >= fromDate && x.TestDate < toDate).ToList();
            
            // Access filtering happens only here; rows not returned are never displayed.
            IList<AssessmentRow> assessmentRows = LayoutPermissionDB.GetAccessibleAssessmentRows(userContext, assessments, afps, layoutPermissions, members, regionIds);

            // Persons removed by the site, filter or show-mode rules still appear as participants
            // on accessible rows, but with an empty name and image.
            IList<PersonListItem> personItems = PersonListItem.GetPersonItems(persons,siteId,filters, dict, personHelper);
            
            var personDictionary = new Dictionary<int, PersonListItem>();
            foreach (PersonListItem item in personItems)
            {
                PersonListItem personItem = item;
                // Keyed by item.Value, the person id; a repeated id keeps the last item.
                personDictionary[item.Value] = personItem;
            }
            
            return GetAssessmentItems(assessmentRows, personDictionary, layouts, false);
        }

        /// <summary>
        /// Maps each show mode from GetShowModes to the set of role ids the role cache returns for
        /// the user's role, for use in person filtering.
        /// </summary>
        public static Dictionary<AssessmentDefaultShowMode, HashSet<int>> GetShowModeToRoleIdsDictionary(IDataAccess dal, UserContext userContext, int siteId)
        {
            // Site parameters come from the user's region and role, not from siteId, and decide
            // whether opposition modes are included.
            SiteParametersContext siteParam = SiteHelper.GetStore(userContext.Region, userContext.Role);
            
            RoleCache roleCache = RoleManager.GetCache(dal.Orm);
            AssetAccessCache assetAccessCache = AssetAccessManager.GetCache(dal.Orm);

            IList<AssessmentDefaultShowMode> showModes = GetShowModes(siteParam);
            var dict = new Dictionary<AssessmentDefaultShowMode, HashSet<int>>(showModes.Count);
            foreach (AssessmentDefaultShowMode showMode in showModes)
            {
                dict[showMode] = new HashSet<int>(roleCache.GetRoleIdsByShowMode(assetAccessCache, userContext.Role, showMode));
            }
            return dict;
        }

        public static IList<AssessmentDefaultShowMode> GetShowModes(SiteParametersContext store)
        {
            var showModes = new List<AssessmentDefaultShowMode>();
            showModes.Add(AssessmentDefaultShowMode.All);
            showModes.Add(AssessmentDefaultShowMode.BothAthletesAndStaff);
            showModes.Add(AssessmentDefaultShowMode.Athletes);
            showModes.Add(AssessmentDefaultShowMode.Staff);
            // The four base modes are always present; the two opposition modes are added only when
            // the site supports opposition analysis.
            if (store.SiteSupportsOppositionAnalysis)
            {
                showModes.Add(AssessmentDefaultShowMode.Opponents);
                showModes.Add(AssessmentDefaultShowMode.BothAthletesAndOpponents);
            }

            return showModes;
        }

        public static IList<IListItem> GetCreatorListItems(IDataAccess dal, int layoutId)
        {
            Assessment[] assessments = dal.GetAssessmentsByLayoutId(layoutId);

            // Creator ids are passed as an array alongside a null first argument; the resulting
            // items are sorted by display text.
            var list = dal.GetPersonsByPersonIds(null, assessments.Select(x => x.CreatorId).ToArray()).Select(x=>GetPersonListItem(x)).OrderBy(x=>x.Text).ToList();
            // "All Users" with Value -1 is inserted after sorting so it stays first whatever the
            // names.
            list.Insert(0, new ListControlValue { Text = "All Users", Value = -1 });
            return list;
        }

        public static IList<IListItem> GetCreatorListItems(IDataAccess dal)
        {
            // Passes -1 as the layout id to the layout-specific overload.
            return GetCreatorListItems(dal, -1);
        }

        public static IListItem GetPersonListItem(Person x)
        {
            // Display text is first name, a space, then last name; Value carries the person id.
            return new ListControlValue { Text = x.FirstName + " " + x.LastName, Value = x.PersonId };
        }

        /// <param name="assessments">The list of assessments to filter</param>
        public static IList<AssessmentItem> GetAssessmentItems(IDataAccess dal, UserContext userContext, int siteId, IList<Assessment> assessments, PersonFilterOptions filters, PersonInfoCache personHelper)
        {
            // Same listing with test dates left out of the layout names.
            return GetAssessmentItems(dal, userContext, siteId,assessments, filters,false, personHelper);
        }

        /// <summary>
        /// Unlike the date-range overload, the caller supplies the assessments, no date filter
        /// applies and every assessment layout is used, whatever its menu visibility.
        /// </summary>
        public static IList<AssessmentItem> GetAssessmentItems(IDataAccess dal, UserContext userContext, int siteId, IList<Assessment> assessments, PersonFilterOptions filters, bool showTestDate, PersonInfoCache personHelper)
        {
            Dictionary<AssessmentDefaultShowMode, HashSet<int>> dict = GetShowModeToRoleIdsDictionary(dal, userContext, siteId);

            Layout[] layouts = dal.GetLayoutsByLayoutTypes(new[] { LayoutType.Assessment });

            var layoutIds = layouts.Select(x => x.LayoutId).ToList();
            Person[] persons = PersonOrm.FindAll(dal.Orm);
            RoleMember[] members = RoleMemberOrm.FindAll(dal.Orm);

            AssessmentFieldPerson[] afps = AssessmentFieldPersonOrm.FindAll(dal.Orm);
            IList<PersonListItem> personItems = PersonListItem.GetPersonItems(persons, siteId, filters, dict, personHelper);

            int[] regionIds = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(userContext.Region, false, true);

            IList<LayoutPermission> layoutPermissions = LayoutPermissionDB.GetLayoutPermissionsByLayoutIdsRoleId(dal, layoutIds, userContext.Role, userContext.Region);
            
            IList<AssessmentRow> assessmentRows = LayoutPermissionDB.GetAccessibleAssessmentRows(userContext, assessments, afps, layoutPermissions, members, regionIds);

            var personDictionary = new Dictionary<int, PersonListItem>();
            foreach (PersonListItem item in personItems)
            {
                personDictionary[item.Value] = item;
            }

            return GetAssessmentItems(assessmentRows, personDictionary, layouts, showTestDate);
        }

        /// <summary>
        /// Shared final step: layouts are indexed by id, with the last duplicate winning, and rows
        /// are sorted newest test date first, ties broken by higher TestId first.
        /// </summary>
        public static IList<AssessmentItem> GetAssessmentItems(IList<AssessmentRow> assessmentRows, Dictionary<int, PersonListItem> personDictionary, IList<Layout> layouts, bool showTestDate)
        {
            var layoutDict = new Dictionary<int, Layout>();
            foreach (Layout item in layouts)
            {
                layoutDict[item.LayoutId] = item;
            }

            List<AssessmentRow> list = assessmentRows.OrderByDescending(x => x.Assessment.TestDate).ThenByDescending(x=>x.Assessment.TestId).ToList();

            var assessmentItemList = new List<AssessmentItem>();

            foreach (AssessmentRow assessment in list)
            {
                string textValue = GetCreatorText(personDictionary, assessment);
                
                // A row may list the same person more than once; Distinct on the id keeps one
                // entity per participant, in first-occurrence order.
                List<AssessmentEntity> assessmentEntities = assessment.Persons.Select(x => x.PersonId).Distinct().Select(x=>GetAssessmentEntity(personDictionary, x)).ToList();
                
                string layoutName = GetLayoutName(showTestDate, layoutDict, assessment.Assessment);
                
                assessmentItemList.Add(new AssessmentItem(layoutName, assessment.Assessment, textValue, assessmentEntities));
            }

            return assessmentItemList;
        }

        /// <summary>
        /// The requested id is always kept, even when the person is missing from the lookup.
        /// </summary>
        private static AssessmentEntity GetAssessmentEntity(Dictionary<int, PersonListItem> personDictionary, int personId)
        {
            var entity = new AssessmentEntity();
            entity.Id = personId;
            PersonListItem person;
            personDictionary.TryGetValue(personId, out person);
            if (person != null)
            {
                entity.ImageUrl = person.ImageUrl;
                entity.Name = person.FirstName + " " + person.LastName;
            }
            return entity;
        }

        /// <summary>
        /// A creator with FirstName "Ann" and LastName "Lee" gives "By Ann Lee"; a creator missing
        /// from the lookup gives an empty string.
        /// </summary>
        private static string GetCreatorText(Dictionary<int, PersonListItem> personDictionary, AssessmentRow assessment)
        {
            PersonListItem creatorPerson;
            personDictionary.TryGetValue(assessment.Assessment.CreatorId, out creatorPerson);
            string textValue = string.Empty;
            if (creatorPerson != null)
            {
                var sb = new StringBuilder();
                sb.Append(creatorPerson.FirstName);
                sb.Append(" ");
                sb.Append(creatorPerson.LastName);
                textValue = string.IsNullOrEmpty(sb.ToString()) ? string.Empty : sb.Insert(0, "By ").ToString();
            }
            return textValue;
        }

        private static string GetLayoutName(bool showTestDate, Dictionary<int, Layout> layoutDict, Assessment assessment)
        {
            string layoutName;
            Layout layout;
            // An assessment whose layout is not in the dictionary gets an empty layout name.
            if (layoutDict.TryGetValue(assessment.AssessmentLayoutId, out layout))
            {
                layoutName = LayoutHelper.GetName(layout);
            }
            else
            {
                layoutName = string.Empty;
            }
            if (showTestDate)
            {
                // The "d" format uses the current culture's short date pattern; with an empty
                // layout name the result begins with a space.
                layoutName = layoutName + " " + assessment.TestDate.ToString("d");
            }
            return layoutName;
        }
        #endregion
    }
}
