namespace FenlaNor.AMS.App
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using FenlaNor.AMS.AMSData;
    using FenlaNor.AMS.Core;
    using FenlaNor.AMS.Metadata;

    /// <summary>
    /// The layout permission db.
    /// </summary>
    public class LayoutPermissionDB
    {
        #region Helper Methods
        /// <summary>
        /// The test role permission can add.
        /// </summary>
        /// <param name="layoutPermission">
        /// The layout permission.
        /// </param>
        /// <returns>
        /// The test role permission can add.
        /// </returns>
        private static bool TestRolePermissionCanAdd(LayoutPermission layoutPermission)
        {
            return layoutPermission.CanAdd;
        }

        /// <summary>
        /// The test role permission can view created by me.
        /// </summary>
        /// <param name="layoutPermission">
        /// The layout permission.
        /// </param>
        /// <returns>
        /// The test role permission can view created by me.
        /// </returns>
        private static bool TestRolePermissionCanViewCreatedByMe(LayoutPermission layoutPermission)
        {
            // Edit rights on self-created assessments imply view rights, so either flag counts as
            // view.
            return layoutPermission.CanViewIfCreatedByMe || layoutPermission.CanEditIfCreatedByMe;
        }

        /// <summary>
        /// The test role permission can view about me.
        /// </summary>
        /// <param name="layoutPermission">
        /// The layout permission.
        /// </param>
        /// <returns>
        /// The test role permission can view about me.
        /// </returns>
        private static bool TestRolePermissionCanViewAboutMe(LayoutPermission layoutPermission)
        {
            // Either view or edit on assessments about the user counts as view.
            return layoutPermission.CanViewIfAboutMe || layoutPermission.CanEditIfAboutMe;
        }

        /// <summary>
        /// The test role permission can view group my region.
        /// </summary>
        /// <param name="layoutPermission">
        /// The layout permission.
        /// </param>
        /// <returns>
        /// The test role permission can view group my region.
        /// </returns>
        private static bool TestRolePermissionCanViewGroupMyRegion(LayoutPermission layoutPermission)
        {
            // Either view or edit for groups in the user's region counts as view.
            return layoutPermission.CanViewGroupsMyRegion || layoutPermission.CanEditGroupsMyRegion;
        }

        /// <summary>
        /// The test role permission can view group other regions.
        /// </summary>
        /// <param name="layoutPermission">
        /// The layout permission.
        /// </param>
        /// <returns>
        /// The test role permission can view group other regions.
        /// </returns>
        private static bool TestRolePermissionCanViewGroupOtherRegions(LayoutPermission layoutPermission)
        {
            // Either view or edit for groups in other regions counts as view.
            return layoutPermission.CanViewGroupsOtherRegions || layoutPermission.CanEditGroupsOtherRegions;
        }

        /// <summary>
        /// The test role permission can test existence.
        /// </summary>
        /// <param name="layoutPermission">
        /// The layout permission.
        /// </param>
        /// <returns>
        /// The test role permission can test existence.
        /// </returns>
        private static bool TestRolePermissionCanTestExistence(LayoutPermission layoutPermission)
        {
            return layoutPermission.Existence;
        }
        #endregion

        /// <summary>
        /// The get accessible assessment rows.
        /// </summary>
        /// <param name="userContext">
        /// The user context.
        /// </param>
        /// <param name="assessments">
        /// The assessments.
        /// </param>
        /// <param name="assessmentPersons">
        /// The assessment persons.
        /// </param>
        /// <param name="layoutPermission">
        /// The layout permission.
        /// </param>
        /// <param name="allVisibleRoleMembers">
        /// The all visible role members.
        /// </param>
        /// <param name="regionIds">
        /// The region ids.
        /// </param>
        /// <returns>
        /// The <see cref="IList"/>.
        /// </returns>
        public static IList<AssessmentRow> GetAccessibleAssessmentRows(
            UserContext userContext,
            IList<Assessment> assessments,
            IList<AssessmentFieldPerson> assessmentPersons,
            LayoutPermission layoutPermission,
            IList<RoleMember> allVisibleRoleMembers,
            IList<int> regionIds)
        {
            // A null permission becomes a null list, which the overload below answers with an
            // empty result rather than an exception.
            return GetAccessibleAssessmentRows(
                userContext,
                assessments,
                assessmentPersons,
                layoutPermission == null ? null : new List<LayoutPermission> { layoutPermission },
                allVisibleRoleMembers,
                regionIds);
        }

        /// <summary>
        /// The get accessible assessment rows.
        /// </summary>
        /// <param name="userContext">
        /// The user context.
        /// </param>
        /// <param name="assessments">
        /// The assessments.
        /// </param>
        /// <param name="assessmentPersons">
        /// The assessment persons.
        /// </param>
        /// <param name="layoutPermissions">
        /// The layout permissions.
        /// </param>
        /// <param name="allVisibleRoleMembers">
        /// The all visible role members.
        /// </param>
        /// <param name="regionIds">
        /// The region ids.
        /// </param>
        /// <returns>
        /// The <see cref="IList"/>.
        /// </returns>
        public static IList<AssessmentRow> GetAccessibleAssessmentRows(
            UserContext userContext,
            IList<Assessment> assessments,
            IList<AssessmentFieldPerson> assessmentPersons,
            IList<LayoutPermission> layoutPermissions,
            IList<RoleMember> allVisibleRoleMembers,
            IList<int> regionIds)
        {
            var assessmentRows = new List<AssessmentRow>();
            // With no permissions nothing is visible, so an empty list is returned without reading
            // the other inputs; when permissions exist, assessmentPersons and
            // allVisibleRoleMembers must not be null.
            if (layoutPermissions != null && layoutPermissions.Count > 0)
            {
                // Store all the AssessmentFieldPerson reverse index by AssessmentId
                var assessmentPersonsByAssessmentIds = new Dictionary<int, List<AssessmentFieldPerson>>();
                foreach (var assessmentPerson in assessmentPersons)
                {
                    List<AssessmentFieldPerson> persons;
                    if (!assessmentPersonsByAssessmentIds.TryGetValue(assessmentPerson.AssessmentId, out persons))
                    {
                        persons = new List<AssessmentFieldPerson>();
                        assessmentPersonsByAssessmentIds.Add(assessmentPerson.AssessmentId, persons);
                    }

                    persons.Add(assessmentPerson);
                }

                // Store all the LayoutPermission reverse index by LayoutId
                var layoutPermissionsByLayoutId = new Dictionary<int, LayoutPermission>();
                foreach (var layoutPermission in layoutPermissions)
                {
                    // If two permissions share a LayoutId, the later one in the list wins.
                    layoutPermissionsByLayoutId[layoutPermission.LayoutId] = layoutPermission;
                }

                // Store all the RoleMembers reverse index by PersonId
                var roleMembersByPersonId = new Dictionary<int, List<RoleMember>>();
                foreach (var roleMember in allVisibleRoleMembers)
                {
                    List<RoleMember> rMems;
                    if (!roleMembersByPersonId.TryGetValue(roleMember.PersonId, out rMems))
                    {
                        rMems = new List<RoleMember>();
                        roleMembersByPersonId.Add(roleMember.PersonId, rMems);
                    }

                    rMems.Add(roleMember);
                }

                // Go through visible assessments and check if we can show them
                // up in the table. Create a row for each assessment
                foreach (var assessment in assessments)
                {
                    LayoutPermission layoutPermission;

                    // A layout with no permission leaves layoutPermission null, and
                    // CanSeeAssessment then hides every person for it.
                    layoutPermissionsByLayoutId.TryGetValue(assessment.AssessmentLayoutId, out layoutPermission);

                    List<AssessmentFieldPerson> assessmentPersonsForRow;
                    // Persons are looked up by the assessment's TestId, so TestId must match the
                    // AssessmentId on its person records; an assessment with no persons yields no
                    // row.
                    if (assessmentPersonsByAssessmentIds.TryGetValue(assessment.TestId, out assessmentPersonsForRow))
                    {
                        var visibleRow = new List<AssessmentFieldPerson>();
                        foreach (var assessmentPerson in assessmentPersonsForRow)
                        {
                            if (CanSeeAssessment(userContext, assessment, assessmentPerson.PersonId, layoutPermission, roleMembersByPersonId, regionIds))
                            {
                                visibleRow.Add(assessmentPerson);
                            }
                        }

                        // Rows are only built when at least one person passes the check, and each
                        // row keeps only the visible persons, e.g. 3 persons with 1 visible gives
                        // a row holding 1.
                        if (visibleRow.Count > 0)
                        {
                            var assessmentRow = new AssessmentRow { Assessment = assessment, Persons = visibleRow };
                            assessmentRows.Add(assessmentRow);
                        }
                    }
                }
            }

            return assessmentRows;
        }

        /// <summary>
        /// The get permitted role ids.
        /// </summary>
        /// <param name="dal">
        /// The dal.
        /// </param>
        /// <param name="layoutId">
        /// The layout id.
        /// </param>
        /// <param name="regionId">
        /// The region id.
        /// </param>
        /// <returns>
        /// The <see cref="LayoutPermittedRoleIds"/>.
        /// </returns>
        public static LayoutPermittedRoleIds GetPermittedRoleIds(IDataAccess dal, int layoutId, int regionId)
        {
            // Load Region hierarchy, so 
            //// regionManager.GetAncestorsInAscendingOrder()
            //// and 
            //// regionManager.GetChildrenInDepthFirstOrder(regionId, false) 
            //// won't see database
            RegionManager.GetCache(dal.Orm).GetAncestorsInAscendingOrder(regionId, true);
            // Both calls fill the region cache so later hierarchy lookups for this region are
            // served from memory.
            RegionManager.GetCache(dal.Orm).GetChildrenInDepthFirstOrder(regionId, false);

            var canAddRoleIds = new List<int>();
            var canViewCreatedByMe = new List<int>();
            var canViewAboutMe = new List<int>();
            var canViewGroupMyRegion = new List<int>();
            var canViewOtherRegion = new List<int>();
            var canTestExistence = new List<int>();

            var result = new LayoutPermittedRoleIds();

            // Sorting by RoleId puts all permissions of one role next to each other, which the
            // change check below relies on to handle each role once.
            var layoutPermissions =
                dal.GetLayoutPermissionsByLayoutId(layoutId)
                .OrderBy(x => x.RoleId)
                .ToList();

            // previousRoleId starts at a value no role uses, so the first role is always handled.
            const int NOT_INITIALIZED = int.MinValue;
            int previousRoleId = NOT_INITIALIZED;
            foreach (LayoutPermission layoutPermission in layoutPermissions)
            {
                if (layoutPermission.RoleId != previousRoleId)
                {
                    // Only the first permission of each role is tested; later permissions for the
                    // same role and layout are ignored.
                    var rp = layoutPermissions.FirstOrDefault(x => x.RoleId == layoutPermission.RoleId);
                    if (rp != null)
                    {
                            if (TestRolePermissionCanAdd(rp))
                            {
                                canAddRoleIds.Add(layoutPermission.RoleId);
                            }

                            if (TestRolePermissionCanViewCreatedByMe(rp))
                            {
                                canViewCreatedByMe.Add(layoutPermission.RoleId);
                            }

                            if (TestRolePermissionCanViewAboutMe(rp))
                            {
                                canViewAboutMe.Add(layoutPermission.RoleId);
                            }

                            if (TestRolePermissionCanViewGroupMyRegion(rp))
                            {
                                canViewGroupMyRegion.Add(layoutPermission.RoleId);
                            }

                            if (TestRolePermissionCanViewGroupOtherRegions(rp))
                            {
                                canViewOtherRegion.Add(layoutPermission.RoleId);
                            }

                            if (TestRolePermissionCanTestExistence(rp))
                            {
                                canTestExistence.Add(layoutPermission.RoleId);
                            }
                    }

                    // Set after the tests so the next permission with the same RoleId is skipped.
                    previousRoleId = layoutPermission.RoleId;
                }
            }

            // Each list is in ascending RoleId order and holds each role at most once.
            result.RoleIdsCanAdd = canAddRoleIds;
            result.RoleIdsCanTestExistence = canTestExistence;
            result.RoleIdsCanViewAboutMe = canViewAboutMe;
            result.RoleIdsCanViewCreatedByMe = canViewCreatedByMe;
            result.RoleIdsCanViewGroupMyRegion = canViewGroupMyRegion;
            result.RoleIdsCanViewGroupOtherRegions = canViewOtherRegion;

            return result;
        }

        /// <summary>
        /// Container to return value of <see cref="GetPermittedRoleIds"/>
        /// </summary>
        public class LayoutPermittedRoleIds
        {
            /// <summary>
            /// Gets or sets the role ids can add.
            /// </summary>
            public IList<int> RoleIdsCanAdd { get; set; }

            /// <summary>
            /// Gets or sets the role ids can view created by me.
            /// </summary>
            public IList<int> RoleIdsCanViewCreatedByMe { get; set; }

            /// <summary>
            /// Gets or sets the role ids can view about me.
            /// </summary>
            public IList<int> RoleIdsCanViewAboutMe { get; set; }

            /// <summary>
            /// Gets or sets the role ids can view group my region.
            /// </summary>
            public IList<int> RoleIdsCanViewGroupMyRegion { get; set; }

            /// <summary>
            /// Gets or sets the role ids can view group other regions.
            /// </summary>
            public IList<int> RoleIdsCanViewGroupOtherRegions { get; set; }

            /// <summary>
            /// Gets or sets the role ids can test existence.
            /// </summary>
            public IList<int> RoleIdsCanTestExistence { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="LayoutPermittedRoleIds"/> class.
            /// </summary>
            public LayoutPermittedRoleIds()
            {
                // All lists start empty so the result never exposes null lists.
                this.RoleIdsCanAdd = new List<int>();
                this.RoleIdsCanViewCreatedByMe = new List<int>();
                this.RoleIdsCanViewAboutMe = new List<int>();
                this.RoleIdsCanViewGroupMyRegion = new List<int>();
                this.RoleIdsCanViewGroupOtherRegions = new List<int>();
                this.RoleIdsCanTestExistence = new List<int>();
            }
        }

        /// <summary>
        /// The can see assessment.
        /// </summary>
        /// <param name="userContext">
        /// The user context.
        /// </param>
        /// <param name="assessment">
        /// The assessment.
        /// </param>
        /// <param name="assessmentPersonId">
        /// The assessment person id.
        /// </param>
        /// <param name="layoutPermission">
        /// The layout permission.
        /// </param>
        /// <param name="allVisibleRoleMembers">
        /// The all visible role members.
        /// </param>
        /// <param name="regionIds">
        /// The region ids.
        /// </param>
        /// <returns>
        /// The can see assessment.
        /// </returns>
        public static bool CanSeeAssessment(
            UserContext userContext,
            Assessment assessment,
            int assessmentPersonId,
            LayoutPermission layoutPermission,
            Dictionary<int, List<RoleMember>> allVisibleRoleMembers,
            IList<int> regionIds)
        {
            // With no permission the answer is always false.
            if (layoutPermission != null)
            {
                // Self and creator checks come first; they need no role member data and return on
                // the first match.
                if (layoutPermission.CanViewIfAboutMe && assessmentPersonId == userContext.User)
                {
                    return true;
                }

                if (layoutPermission.CanViewIfCreatedByMe && assessment.CreatorId == userContext.User)
                {
                    return true;
                }

                if (layoutPermission.CanEditIfAboutMe && assessmentPersonId == userContext.User)
                {
                    return true;
                }

                if (layoutPermission.CanEditIfCreatedByMe && assessment.CreatorId == userContext.User)
                {
                    return true;
                }

                // The group branches need the subject person to be in allVisibleRoleMembers; a
                // person with no entry fails them all.
                if (layoutPermission.CanViewGroupsMyRegion || layoutPermission.CanViewGroupsOtherRegions
                    || layoutPermission.CanEditGroupsMyRegion || layoutPermission.CanEditGroupsOtherRegions)
                {
                    List<RoleMember> assessmentRoleMembers;

                    if (allVisibleRoleMembers.TryGetValue(assessmentPersonId, out assessmentRoleMembers))
                    {
                        if (layoutPermission.CanViewGroupsMyRegion)
                        {
                            foreach (var roleMember in assessmentRoleMembers)
                            {
                                // My-region access needs at least one of the person's role
                                // memberships in a region listed in regionIds.
                                if (regionIds.Contains(roleMember.RegionId))
                                {
                                    return true;
                                }
                            }
                        }

                        if (layoutPermission.CanViewGroupsOtherRegions)
                        {
                            // Other-regions access passes for any person with at least one visible
                            // role membership, whatever its region.
                            foreach (var roleMember in assessmentRoleMembers)
                            {
                                return true;
                            }
                        }

                        if (layoutPermission.CanEditGroupsMyRegion)
                        {
                            foreach (var roleMember in assessmentRoleMembers)
                            {
                                if (regionIds.Contains(roleMember.RegionId))
                                {
                                    return true;
                                }
                            }
                        }

                        if (layoutPermission.CanEditGroupsOtherRegions)
                        {
                            foreach (var roleMember in assessmentRoleMembers)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The can edit assessment.
        /// </summary>
        /// <param name="userContext">
        /// The user context.
        /// </param>
        /// <param name="assessment">
        /// The assessment.
        /// </param>
        /// <param name="assessmentPersonId">
        /// The assessment person id.
        /// </param>
        /// <param name="layoutPermission">
        /// The layout permission.
        /// </param>
        /// <param name="allVisibleRoleMembers">
        /// The all visible role members.
        /// </param>
        /// <param name="regionIds">
        /// The region ids.
        /// </param>
        /// <returns>
        /// The can edit assessment.
        /// </returns>
        public static bool CanEditAssessment(
            UserContext userContext,
            Assessment assessment,
            int assessmentPersonId,
            LayoutPermission layoutPermission,
            IList<RoleMember> allVisibleRoleMembers,
            IList<int> regionIds)
        {
            // A null permission or null assessment always gives false.
            if (layoutPermission != null && assessment != null)
            {
                if (layoutPermission.CanEditIfAboutMe && assessmentPersonId == userContext.User)
                {
                    return true;
                }

                if (layoutPermission.CanEditIfCreatedByMe && assessment.CreatorId == userContext.User)
                {
                    return true;
                }

                if (layoutPermission.CanEditGroupsMyRegion)
                {
                    // Unlike CanSeeAssessment this filters the plain list each time, so every call
                    // scans all role members.
                    foreach (RoleMember rMem in allVisibleRoleMembers.Where(x => x.PersonId == assessmentPersonId))
                    {
                        if (regionIds.Contains(rMem.RegionId))
                        {
                            return true;
                        }
                    }
                }

                if (layoutPermission.CanEditGroupsOtherRegions)
                {
                    // Any visible role membership of the person is enough; its region is not
                    // checked.
                    foreach (var unused in allVisibleRoleMembers.Where(x => x.PersonId == assessmentPersonId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The get layout permissions by layout ids role id.
        /// </summary>
        /// <param name="dal">
        /// The dal.
        /// </param>
        /// <param name="layoutIds">
        /// The layout ids.
        /// </param>
        /// <param name="roleId">
        /// The role id.
        /// </param>
        /// <param name="regionId">
        /// The region id.
        /// </param>
        /// <returns>
        /// The <see cref="IList"/>.
        /// </returns>
        public static IList<LayoutPermission> GetLayoutPermissionsByLayoutIdsRoleId(
            IDataAccess dal,
            IList<int> layoutIds,
            int roleId,
            int regionId)
        {
            // Load Region hierarchy, so 
            //// regionManager.GetAncestorsInAscendingOrder()
            //// and 
            //// regionManager.GetChildrenInDepthFirstOrder(regionId, false) 
            //// won't see database
            RegionManager.GetCache(dal.Orm).GetAncestorsInAscendingOrder(regionId, true);
            RegionManager.GetCache(dal.Orm).GetChildrenInDepthFirstOrder(regionId, false);

            // The permissions are fetched once for all layout ids, then matched per layout, so the
            // result follows the order of layoutIds.
            LayoutPermission[] layoutPermissions =
                LayoutPermissionManager.FindAllByRoleIdLayoutIds(
                    dal.Orm,
                    roleId,
                    layoutIds,
                    false,
                    null).ToArray();

            var returnValue = new List<LayoutPermission>();

            foreach (var layoutId in layoutIds)
            {
                // If several permissions match a layout and role, only the first is kept; layouts
                // without one are left out.
                LayoutPermission layoutPerm =
                    layoutPermissions.Where(x => x.LayoutId == layoutId && x.RoleId == roleId).ToList().
                        FirstOrDefault();

                if (layoutPerm != null)
                {
                    returnValue.Add(layoutPerm);
                }
            }

            return returnValue;
        }

        public static LayoutPermission GetPermissionByLayout(IDataAccess dal, int layoutId, int roleId)
        {
            // Returns null when the role has no permission for the layout.
            return LayoutPermissionManager.FindAllByRoleIdLayoutIds(dal.Orm, roleId, new int[] { layoutId }, false, null).ToArray().FirstOrDefault();
        }

        internal static int[] GetPermittedLayoutIds(IDataAccess db, int regionId, int roleId, PageAction accessType)
        {
            List<int> permittedLayoutIds = new List<int>();

            // Every layout is read and tested, so the result holds each permitted layout once, in
            // the order LayoutOrm returns them.
            Layout[] layouts = LayoutOrm.FindAll(db.Orm);
            IList<LayoutPermission> permissions = LayoutPermissionDB.GetLayoutPermissionsByLayoutIdsRoleId(
               db,
               layouts.Select(x => x.LayoutId).ToList(),
               roleId,
               regionId);

            foreach (Layout layout in layouts)
            {
                LayoutPermission layoutPermission = permissions.Where(x => x.LayoutId == layout.LayoutId).FirstOrDefault();
                if (layoutPermission != null)
                {
                    // A layout is permitted if any one test passes for the access type; every test
                    // throws for an access type other than New, NewLink, Edit or Index.
                    if (LayoutPermissionDB.TestLayoutPermissionCreator(accessType, layoutPermission) ||
                        LayoutPermissionDB.TestLayoutPermissionAboutMe(accessType, layoutPermission) ||
                        LayoutPermissionDB.TestLayoutPermissionGroupMyRegion(accessType, layoutPermission) ||
                        LayoutPermissionDB.TestLayoutPermissionGroupOtherRegions(accessType, layoutPermission) ||
                        LayoutPermissionDB.TestLayoutPermissionExistence(accessType, layoutPermission))
                    {
                        permittedLayoutIds.Add(layout.LayoutId);
                    }
                }
            }
            return permittedLayoutIds.ToArray();
        }

        /// <summary>
        /// Merges the arrays into one without duplicates, keeping first-seen order, e.g. {1,2} and
        /// {2,3} give {1,2,3}.
        /// </summary>
        public static int[] CombineLayoutIds(int[][] sourceLayoutIds)
        {
            int permittedCount = 0;
            for (int teamLayoutNo = 0; teamLayoutNo < sourceLayoutIds.Length; teamLayoutNo++)
            {
                permittedCount += sourceLayoutIds[teamLayoutNo].Length;
            }
            // Sized for the total count before duplicates are removed, then cut down below.
            int[] lLayoutId = new int[permittedCount];
            int insertIndex = 0;
            for (int teamLayoutNo = 0; teamLayoutNo < sourceLayoutIds.Length; teamLayoutNo++)
            {
                for (int lLayoutIdNo = 0; lLayoutIdNo < sourceLayoutIds[teamLayoutNo].Length; lLayoutIdNo++)
                {
                    // The search covers the whole array, including unused zero slots, so a 0 id is
                    // treated as already present and never added.
                    if (Array.IndexOf(lLayoutId, sourceLayoutIds[teamLayoutNo][lLayoutIdNo]) < 0)
                    {
                        lLayoutId[insertIndex] = sourceLayoutIds[teamLayoutNo][lLayoutIdNo];
                        insertIndex++;
                    }
                }
            }
            // Cuts off the unused slots left by skipped duplicates.
            Array.Resize<int>(ref lLayoutId, insertIndex);
            return lLayoutId;
        }

        private static bool TestLayoutPermissionCreator(PageAction accessType, LayoutPermission layoutPermission)
        {
            bool createdByIsGood = false;
            switch (accessType)
            {
                case PageAction.Add:
                case PageAction.Copy:
                    createdByIsGood = layoutPermission.CanAdd;
                    break;
                case PageAction.Edit:
                    createdByIsGood = layoutPermission.CanEditIfCreatedByMe;
                    break;
                case PageAction.View:
                    createdByIsGood = layoutPermission.CanViewIfCreatedByMe;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("accessType", "Unexpected access type = " + accessType.ToString());
            }
            return createdByIsGood;
        }

        private static bool TestLayoutPermissionAboutMe(PageAction accessType, LayoutPermission layoutPermission)
        {
            bool aboutMeIsGood = false;
            switch (accessType)
            {
                case PageAction.Add:
                case PageAction.Edit:
                case PageAction.Copy:
                    // Creating or editing about oneself both use the edit-about-me flag; there is
                    // no separate add flag for this case.
                    aboutMeIsGood = layoutPermission.CanEditIfAboutMe;
                    break;
                case PageAction.View:
                    aboutMeIsGood = layoutPermission.CanViewIfAboutMe;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("accessType", "Unexpected access type = " + accessType.ToString());
            }
            return aboutMeIsGood;
        }

        private static bool TestLayoutPermissionGroupMyRegion(PageAction accessType, LayoutPermission layoutPermission)
        {
            bool groupMyRegionIsGood = false;
            switch (accessType)
            {
                case PageAction.Add:
                case PageAction.Copy:
                    groupMyRegionIsGood = layoutPermission.CanAddGroupsMyRegion;
                    break;
                case PageAction.Edit:
                    groupMyRegionIsGood = layoutPermission.CanEditGroupsMyRegion;
                    break;
                case PageAction.View:
                    groupMyRegionIsGood = layoutPermission.CanViewGroupsMyRegion;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("accessType", "Unexpected access type = " + accessType.ToString());
            }
            return groupMyRegionIsGood;
        }

        private static bool TestLayoutPermissionGroupOtherRegions(PageAction accessType, LayoutPermission layoutPermission)
        {
            bool groupOtherRegionIsGood = false;
            switch (accessType)
            {
                case PageAction.Add:
                case PageAction.Copy:
                    groupOtherRegionIsGood = layoutPermission.CanAddGroupsOtherRegions;
                    break;
                case PageAction.Edit:
                    groupOtherRegionIsGood = layoutPermission.CanEditGroupsOtherRegions;
                    break;
                case PageAction.View:
                    groupOtherRegionIsGood = layoutPermission.CanViewGroupsOtherRegions;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("accessType", "Unexpected access type = " + accessType.ToString());
            }
            return groupOtherRegionIsGood;
        }

        private static bool TestLayoutPermissionExistence(PageAction accessType, LayoutPermission layoutPermission)
        {
            bool existenceIsGood = false;
            switch (accessType)
            {
                case PageAction.Add:
                case PageAction.Edit:
                case PageAction.Copy:
                    // Existence only grants index viewing, never adding or editing.
                    existenceIsGood = false;
                    break;
                case PageAction.View:
                    existenceIsGood = layoutPermission.Existence;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("accessType", "Unexpected access type = " + accessType.ToString());
            }
            return existenceIsGood;
        }
    }
}
