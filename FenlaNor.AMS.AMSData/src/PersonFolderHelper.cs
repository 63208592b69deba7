/*
 * Works out which person folders a role member may sync, and creates or finds root folders by
 * folder type. GetAccessibleFolderIds reads the permission flags from the SiteParametersContext
 * and gathers the permitted layout, region and consultation IDs. It then builds a list of folder
 * types, fetches them with one GetFolders query, and hands everything to GetFolderIds.
 * GetFolderIds checks each returned folder against its type's rule and the owner ID held in
 * PersonOrGroupId. FindRootByFolderType returns the first stored root of a type, throws, or calls
 * AddRootFolderByFolderType, which numbers, names and inserts a new folder under
 * SystemRootFolderId.
 */
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.AMSData
{
    public static class PersonFolderHelper
    {
        /// <summary>
        /// Parent ID given to every root folder that AddRootFolderByFolderType creates.
        /// GetFolderIds also treats an AssessmentFiles folder with this parent and owner ID -1 as
        /// the shared root, and an owner ID equal to this value gets a default name on creation.
        /// </summary>
        private const int SystemRootFolderId = 28;

        /// <summary>
        /// True only when the site supports medical and at least one of the four medical menu
        /// assets is set. For example, SiteSupportsMedical true with only
        /// AssetId_Menu_MedicalPhysio gives true, while all four menu flags with
        /// SiteSupportsMedical false gives false.
        /// </summary>
        public static bool CanSeeMedicalFiles( SiteParametersContext store )
        {
            return ( store.SiteSupportsMedical
                && ( store.AssetId_Menu_Medical
                    || store.AssetId_Menu_MedicalPhysio
                    || store.AssetId_Menu_MedicalMassage
                    || store.AssetId_Menu_MedicalNutrition
                ) );
        }

        /// <summary>
        /// Asks GetLayouts for layouts in the member's region, passing permittedLayoutIds and
        /// layoutTypes as its filters, and projects each result to its LayoutId; an empty result
        /// gives an empty array.
        /// </summary>
        public static int[] GetVisibleLayoutIds( IDataAccess dataAccess, UserContextRoleMember roleMember, ICollection<int> permittedLayoutIds, IList<Metadata.LayoutType> layoutTypes )
        {
            Layout[] visibleLayouts =
                dataAccess.GetLayouts( roleMember.RegionId,
                    true, true, permittedLayoutIds, true, false, layoutTypes, false, false, false,
                    new Metadata.LayoutFieldIndex[ 1 ], null );
            return visibleLayouts.Select( x => x.LayoutId ).ToArray();
        }

        /// <summary>
        /// Fetches the consultations visible to the user, requesting only the consultation and
        /// person fields, and returns just their IDs; groupIds is passed through unchanged, null
        /// included.
        /// </summary>
        public static IList<int> GetConsultationIds( IDataAccess dataAccess,
            Metadata.UserContextRoleMember userContext, Metadata.SiteParametersContext store,
            int[] groupIds )
        {
            return dataAccess.GetConsultations( userContext, store, null, new int[ 0 ],
                    false, null,
                    new ConsultationFieldIndex[]
                    {
                        ConsultationFieldIndex.fldConsultation,
                        ConsultationFieldIndex.fldPerson
                    }, new ConsultationFieldIndex[ 1 ], false, groupIds )
                .Select( x => x.ConsultationId )
                .ToArray();
        }

        /// <summary>
        /// Filters in two stages: the folder-type list decides which folders are fetched at all,
        /// then GetFolderIds decides folder by folder. Some types are gated only here: Region
        /// folders by SiteSupportsRegionalFolders and downloadResourcesData, and SCPersonSession by
        /// includePersonSessionFolders. GetFolderIds does not receive those flags, so removing a
        /// check here would let such folders through.
        /// </summary>
        public static IList<int> GetAccessibleFolderIds( IDataAccess dataAccess,
            UserContextRoleMember roleMember,
            bool preferenceAppSupportsGameAnalysis,
            ICollection<int> groupIdsToSync,
            bool refersToMatchInLayouts,
            string tableCondition, SiteParametersContext store,
            bool downloadResourcesData,
            ICollection<int> groupIdsForGroupFolders,
            IList<int> assessmentIds,
            bool canSeeMedicalFiles,
            bool includePersonSessionFolders = false )
        {
            // Flags are read once and passed on to GetFolderIds, so the fetch and the per-folder
            // checks use the same values.
            bool canSeePersonalFiles = store.AssetId_Files_CanSeePersonal;
            bool canSeeGroupsFiles = store.AssetId_Files_CanSeeGroups;
            bool canSeeGroupMembersFiles = store.AssetId_Files_CanSeeGroupMembers;
            // Global files need both site support and the asset; either one false hides them.
            bool canSeeGlobalFiles = store.SiteSupportsGlobalResources && store.AssetId_Files_CanSeeGlobal;
            bool canSeeReportFiles = store.AssetId_App_Reports;
            bool canSeeGroupCalendar = store.Calendar_GroupCalendarApp;
            bool canSeeAppCalendar = store.AssetId_App_Calendar;
            bool canSeeAssessments = store.AssetId_CanViewAssessments;
            // Either library asset alone is enough to fetch and keep Exercises folders.
            bool canSeeExerciseFiles
                = ( store.AssetId_App_CanViewExerciseLibrary
                    || store.AssetId_App_CanViewVideoLibrary
                );
            bool canSeeMatchCentreFiles = store.MatchViewCentre;
            bool canSeeRegionalFiles = store.SiteSupportsRegionalFolders;
            bool canSeePrivateFiles = store.AssetId_CanSeePersonPrivateFolder;

            // Only Assessment and ReportDetail layouts count when deciding which LayoutSpecific
            // folders are fetched and kept.
            Metadata.LayoutType[] layoutTypesTacticalALL
                = new Metadata.LayoutType[]
                {
                    Metadata.LayoutType.Assessment,
                    Metadata.LayoutType.ReportDetail
                };

            // Union of the layout IDs the role holds any of the listed page actions on, with one
            // LayoutPermissionManager query per action; the set drops IDs repeated across actions.
            HashSet<int> allLayoutIdsWithSomePermissions = new HashSet<int>();

            foreach ( PageAction pa in new PageAction[]
            {
                PageAction.Edit,
                PageAction.View,
                PageAction.Add,
                PageAction.Add
            } )
            {
                allLayoutIdsWithSomePermissions.UnionWith(
                    LayoutPermissionManager.GetPermittedLayoutIds( dataAccess.Orm, roleMember.RoleId, pa ) );
            }

            // Narrows the permitted IDs to the tactical layout types returned for the member's
            // region. Its count decides whether LayoutSpecific folders are fetched, and its
            // contents decide which of them are kept.
            HashSet<int> allVisibleLayoutIds = new HashSet<int>( GetVisibleLayoutIds( dataAccess,
                roleMember, allLayoutIdsWithSomePermissions, layoutTypesTacticalALL ) );

            // Region IDs computed from the member's region, always asking for descendants and
            // asking for ancestors only when SiteIncludesAncestorRegionsForFiles is set; Region
            // folders are matched against this array.
            int[] accessibleRegionIds = RegionManager.GetCache( dataAccess.Orm )
                    .AccessibleRegionIds( roleMember.RegionId,
                        store.SiteIncludesAncestorRegionsForFiles, // Include Ancestors
                        true ); // Include descendants
            // Stays empty unless medical files are visible, so no Consultation folder can match
            // otherwise.
            HashSet<int> consultationIds = new HashSet<int>();
            List<FPFolderType> folderTypeList = new List<FPFolderType>();
            
            // System folders are fetched unconditionally and kept unconditionally in GetFolderIds.
            folderTypeList.Add( FPFolderType.System );

            if ( preferenceAppSupportsGameAnalysis || refersToMatchInLayouts )
            {
                // Irresistible - make sure GameAnalysis folders sync
                folderTypeList.Add( FPFolderType.TacticalVideo );
            }

            // Series logo and club folders need the game analysis preference itself;
            // refersToMatchInLayouts alone fetches only TacticalVideo.
            if ( preferenceAppSupportsGameAnalysis )
            {
                folderTypeList.Add( FPFolderType.SeriesLogo );
                folderTypeList.Add( FPFolderType.Club );
            }

            if ( canSeeMedicalFiles )
            {
                // Get all the consultation ids for Medical folders
                folderTypeList.Add( FPFolderType.Consultation );
                // Keeps null as null rather than turning it into an empty array before passing it
                // to GetConsultationIds.
                int[] groupIdsToSyncArray  = groupIdsToSync == null ? null :groupIdsToSync.ToArray();
                foreach ( int consultationId in GetConsultationIds( dataAccess,
                    roleMember, store, groupIdsToSyncArray ) )
                {
                    consultationIds.Add( consultationId );
                }
            }

            // Personal, group, global and region folders are fetched only when resources data is
            // requested. With downloadResourcesData false, none of these types reach GetFolderIds,
            // whatever the permissions.
            if ( downloadResourcesData )
            {
                // Private folders need both the personal-files and private-folder assets.
                if ( canSeePersonalFiles && canSeePrivateFiles )
                {
                    folderTypeList.Add( FPFolderType.PersonPrivate );
                }
                // Public person folders are fetched if the member may see either their own files
                // or group members' files; GetFolderIds then decides per owner which flag applies.
                if ( ( canSeePersonalFiles || canSeeGroupMembersFiles ) )
                {
                    folderTypeList.Add( FPFolderType.PersonPublic );
                }

                if ( canSeeGroupsFiles )
                {
                    folderTypeList.Add( FPFolderType.Group );
                }

                if ( canSeeGlobalFiles )
                {
                    folderTypeList.Add( FPFolderType.Global );
                }

                if ( canSeeRegionalFiles )
                {
                    folderTypeList.Add( FPFolderType.Region );
                }
            }

            if ( canSeeExerciseFiles )
            {
                folderTypeList.Add( FPFolderType.Exercises );
            }

            // Group images are fetched for everyone and GetFolderIds keeps them all.
            folderTypeList.Add( FPFolderType.GroupImages );
            // An empty set means no permitted Assessment or ReportDetail layouts, so this type is
            // not requested.
            if ( allVisibleLayoutIds.Count > 0 )
            {
                // Irresistible - this causes the grid layouts folders to sync
                folderTypeList.Add( FPFolderType.LayoutSpecific );
            }

            // One flag controls all five report folder types, both here and in GetFolderIds.
            if ( canSeeReportFiles )
            {
                folderTypeList.Add( FPFolderType.GameReport );
                folderTypeList.Add( FPFolderType.SetReport );
                folderTypeList.Add( FPFolderType.ReportFiles_Global );
                folderTypeList.Add( FPFolderType.ReportFiles_Specific );
                folderTypeList.Add( FPFolderType.ReportLayout_Images );
            }

            if ( canSeeGroupCalendar )
            {
                folderTypeList.Add( FPFolderType.GroupCalendarImages );
            }

            // Person session folders also need the calendar app, and are added only when the
            // caller asks for them.
            if ( canSeeAppCalendar )
            {
                folderTypeList.Add( FPFolderType.SCType );
                folderTypeList.Add( FPFolderType.TournamentType );
                if ( includePersonSessionFolders )
                {
                    folderTypeList.Add( FPFolderType.SCPersonSession );
                }
            }

            if ( canSeeMatchCentreFiles )
            {
                folderTypeList.Add( FPFolderType.MatchCenterAttachment );
            }


            if ( canSeeAssessments )
            {
                folderTypeList.Add( FPFolderType.AssessmentFiles );
            }

            // One query covers all listed types, with tableCondition passed through; ownership is
            // not yet checked.
            PersonFolder[] allAccessiblePersonFolders
                = dataAccess.GetFolders( tableCondition, folderTypeList );

            // Filter further so we only return content if the user can see them

            return GetFolderIds( dataAccess,
                roleMember,
                preferenceAppSupportsGameAnalysis,
                groupIdsToSync,
                refersToMatchInLayouts,
                store,
                canSeePersonalFiles,
                canSeeGroupsFiles,
                canSeeGroupMembersFiles,
                canSeeGlobalFiles,
                canSeeReportFiles,
                canSeeGroupCalendar,
                canSeeAppCalendar,
                canSeeAssessments,
                canSeeExerciseFiles,
                canSeeMatchCentreFiles,
                canSeePrivateFiles,
                allVisibleLayoutIds,
                accessibleRegionIds,
                allAccessiblePersonFolders,
                consultationIds,
                canSeeMedicalFiles,
                groupIdsForGroupFolders,
                assessmentIds );
        }

        /// <summary>
        /// Keeps a folder's PersonFolderId when the switch rule for its type passes; folders of
        /// types without a case, or whose owner check fails, are dropped. The
        /// allLayoutIdsWithSomePermissions parameter receives the visible tactical layout set from
        /// GetAccessibleFolderIds. groupIdsForGroupFolders is read for every Group folder whose
        /// group is accessible, so it must not be null then.
        /// </summary>
        public static IList<int> GetFolderIds( IDataAccess dataAccess,
            Metadata.UserContextRoleMember roleMember,
            bool preferenceAppSupportsGameAnalysis,
            ICollection<int> groupIdsToSync,
            bool refersToMatchInLayouts,
            Metadata.SiteParametersContext store,
            bool canSeePersonalFiles,
            bool canSeeGroupsFiles,
            bool canSeeGroupMembersFiles,
            bool canSeeGlobalFiles,
            bool canSeeReportFiles,
            bool canSeeGroupCalendar,
            bool canSeeAppCalendar,
            bool canSeeAssessments,
            bool canSeeExerciseFiles,
            bool canSeeMatchCentreFiles,
            bool canSeePrivateFiles,
            HashSet<int> allLayoutIdsWithSomePermissions,
            int[] accessibleRegionIds,
            Metadata.PersonFolder[] allPersonFoldersLimitedFields,
            HashSet<int> consultationIds,
            bool canSeeMedicalFiles,
            ICollection<int> groupIdsForGroupFolders,
            IList<int> assessmentIds )
        {
            // Self + athletes within sync groups
            HashSet<int> groupIdsWithAccess;
            // Queried only when group files are visible; otherwise the set stays empty and no
            // Group folder can match.
            if ( canSeeGroupsFiles )
            {
                // Ancestor groups count only if the site setting allows; descendants are always
                // requested.
                bool includeAncestors = store.SiteIncludesAncestorGroupsForFiles;
                Metadata.Group[] accessibleGroups = dataAccess.GetCommonGroups( roleMember, store,
                    new Metadata.GroupFieldIndex[ 1 ],
                    new GetCommonGroupsParams()
                    {
                        GroupTypes = null,
                        ActiveOnly = true,
                        IncludePastGroups = true,
                        IncludeFutureGroups = true,
                        RequireMembershipToday = true,
                        IncludeRestricedMembership = true,
                        IncludeAncestors = includeAncestors,
                        IncludeDescendants = true,
                        GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
                        CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
                        ComparisonField = string.Empty,
                        GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
                        GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember,
                        ParentIdShortList = new int[ 0 ],
                        SearchText = string.Empty
                    } );
                groupIdsWithAccess = new HashSet<int>(accessibleGroups.Select( x => x.GroupId ).ToArray());
            }
            else
            {
                groupIdsWithAccess = new HashSet<int>();
            }

            // Get allowed roles for group membership
            HashSet<int> personIdsWithAccessviaGroupMembership;
            // People whose public folders may be shared through group membership. The query covers
            // persons in roles the member can access, passes groupIdsToSync as the group filter
            // (null when not given), and asks for the member as well.
            if ( canSeeGroupMembersFiles )
            {
                RoleCache roleCache = RoleManager.GetCache( dataAccess.Orm );
                AssetAccessCache assetAccessCache = AssetAccessManager.GetCache( dataAccess.Orm );
                // Role IDs reachable from the member's role, used as the role filter for the
                // person query.
                int[] accessAllowed = roleCache.AllAccessibleRoleIdsSelect( assetAccessCache, roleMember.RoleId, true );

                Metadata.Person[] personsThroughGroupMembership
                    = dataAccess.GetCommonPersons( roleMember, store,
                        new GetCommonPersonsParams()
                        {
                            PersonIds = null,
                            RoleIds = new HashSet<int>( accessAllowed ),
                            RegionIds = new HashSet<int>(),
                            SearchText = string.Empty,
                            Genders = new int[] { -1 },
                            CurrentRoleRequired = false,
                            CurrentGroupRequired = false,
                            HideAthletesInNoGroups = false,
                            IncludeSoundEx = false,
                            IncludeSelf = true,
                            GroupIds = groupIdsToSync == null ? null : new HashSet<int>( groupIdsToSync ),
                        },
                        new Metadata.PersonFieldIndex[ 1 ], null );

                personIdsWithAccessviaGroupMembership
                    = new HashSet<int>( personsThroughGroupMembership.Select( x => x.PersonId ).ToArray() );
            }
            else
            {
                personIdsWithAccessviaGroupMembership = new HashSet<int>();
            }

            List<int> folderIdsAccessible = new List<int>();

            foreach ( Metadata.PersonFolder folder in allPersonFoldersLimitedFields )
            {
                // Starts false, so any folder type without a case below is left out.
                bool include = false;

                switch ( folder.FolderType )
                {
                    case FPFolderType.System:
                        // Folders that exist at the root level, and have no restrictions
                        include = true;
                        break;
                    case FPFolderType.TacticalVideo:
                        if ( preferenceAppSupportsGameAnalysis || refersToMatchInLayouts )
                        {
                            include = true;
                        }
                        break;
                    case FPFolderType.PersonPrivate:
                        // A private folder passes only when it is the member's own and both flags
                        // are set; another person's private folder is always dropped.
                        if ( folder.PersonOrGroupId == roleMember.PersonId )
                        {
                            include = canSeePersonalFiles && canSeePrivateFiles;
                        }
                        break;
                    case FPFolderType.Consultation:
                        // For these folders PersonOrGroupId holds a consultation ID, matched
                        // against the IDs gathered from GetConsultationIds.
                        if ( consultationIds.Contains( folder.PersonOrGroupId ) )
                        {
                            include = canSeeMedicalFiles;
                        }
                        break;
                    // Only fetched when includePersonSessionFolders was set, so just the calendar
                    // flag is checked here.
                    case FPFolderType.SCPersonSession:
                        // controlled by how we call this method
                        include = canSeeAppCalendar;
                        break;
                    case FPFolderType.PersonPublic:
                        // Example with member PersonId 12: a folder owned by 12 needs
                        // canSeePersonalFiles. A folder owned by 40, found in the membership set,
                        // needs canSeeGroupMembersFiles. A folder owned by 41, not in the set, is
                        // dropped. The own-folder test runs first, so the member's presence in the
                        // membership set never applies to their own folder.
                        if ( folder.PersonOrGroupId == roleMember.PersonId )
                        {
                            include = canSeePersonalFiles;
                        }
                        else if ( personIdsWithAccessviaGroupMembership.Contains( folder.PersonOrGroupId ) )
                        {
                            include = canSeeGroupMembersFiles;
                        }
                        break;
                    case FPFolderType.Group:
                        if ( groupIdsWithAccess.Contains( folder.PersonOrGroupId ) )
                        {
                            // An empty filter means no extra restriction. For example, with
                            // accessible groups {5, 7}: filter {7} keeps only group 7's folder,
                            // while an empty filter keeps both.
                            if ( groupIdsForGroupFolders.Count == 0
                                || groupIdsForGroupFolders.Contains( folder.PersonOrGroupId ) )
                            {
                                include = canSeeGroupsFiles;
                            }
                        }
                        break;
                    case FPFolderType.Global:
                        // Access to all Global files
                        include = canSeeGlobalFiles;
                        break;
                    case FPFolderType.LayoutSpecific:
                        // For these folders PersonOrGroupId holds a layout ID, so a folder is kept
                        // only if its layout is among the visible tactical layouts.
                        if ( allLayoutIdsWithSomePermissions.Contains( folder.PersonOrGroupId ) )
                        {
                            include = true;
                        }
                        break;
                    case FPFolderType.Region:
                        // For these folders PersonOrGroupId holds a region ID; a linear search is
                        // used because the region list is an array.
                        if ( Array.IndexOf( accessibleRegionIds, folder.PersonOrGroupId ) >= 0 )
                        {
                            include = true;
                        }
                        break;
                    case FPFolderType.ReportFiles_Global:
                    case FPFolderType.GameReport:
                    case FPFolderType.SetReport:
                    case FPFolderType.ReportLayout_Images:
                    case FPFolderType.ReportFiles_Specific:

                        // Access to all Report files
                        include = canSeeReportFiles;
                        break;
                    case FPFolderType.GroupCalendarImages:
                        include = canSeeGroupCalendar;
                        break;
                    case FPFolderType.SCType:
                    case FPFolderType.TournamentType:
                        include = canSeeAppCalendar;
                        break;
                    case FPFolderType.Club:
                    case FPFolderType.SeriesLogo:
                        include = preferenceAppSupportsGameAnalysis;
                        break;
                    case FPFolderType.AssessmentFiles:
                        if ( canSeeAssessments )
                        {
                            // Three ways in: the shared root (owner -1 under SystemRootFolderId)
                            // always passes, a null assessmentIds passes every folder, and
                            // otherwise the folder's ID must be in the list. For example, with
                            // assessmentIds {3}, folders owned by 3 and the shared root pass,
                            // while a folder owned by 4 does not.
                            if ( folder.PersonOrGroupId == -1 && folder.ParentFolderId == SystemRootFolderId )
                            {
                                include = true;
                            }
                            else if ( assessmentIds == null )
                            {
                                // To support older APIs
                                include = true;
                            }
                            else if ( assessmentIds.Contains( folder.PersonOrGroupId ) )
                            {
                                include = true;
                            }
                        }
                        break;
                    case FPFolderType.Exercises:
                        include = canSeeExerciseFiles;
                        break;
                    case FPFolderType.GroupImages:
                        // Always include
                        include = true;
                        break;
                    case FPFolderType.MatchCenterAttachment:
                        include = canSeeMatchCentreFiles;
                        break;
                }

                // Only the folder ID is returned; callers look up the rest themselves.
                if ( include )
                {
                    folderIdsAccessible.Add( folder.PersonFolderId );
                }
            }

            return folderIdsAccessible;
        }

        /// <summary>
        /// Creates and inserts a root folder of the type for the given owner, parented to
        /// SystemRootFolderId, taking one new ID from the Folder sequence. A name is set only for
        /// shared roots, meaning owner ID zero or below or equal to SystemRootFolderId, and only
        /// when the type has a default name. For example, owner -1 with Global is named "Global",
        /// owner 15 with Global stays unnamed, and owner -1 with Consultation stays unnamed.
        /// </summary>
        public static PersonFolder AddRootFolderByFolderType(
            IDataAccess dataAccess, int personOrGroupId, FPFolderType folderType )
        {
            // Both timestamps come from one reading, so a new folder's created and modified times
            // are equal.
            DateTime utcNow = DateTime.UtcNow;
            PersonFolder personFolder = new Metadata.PersonFolder();

            personFolder.PersonFolderId = dataAccess.GetNextNumber( Metadata.AutoNumberType.Folder, 1 );
            personFolder.PersonOrGroupId = personOrGroupId;
            personFolder.FolderType = folderType;
            personFolder.ParentFolderId = SystemRootFolderId;

            if ( personOrGroupId <= 0 || personOrGroupId == SystemRootFolderId )
            {
                // Name the Root folders
                var defaultNameOrNull = PersonFolderHelper.GetRootFolderDefaultNameOrNull( folderType );
                if ( !String.IsNullOrEmpty( defaultNameOrNull ) )
                {
                    personFolder.Name = defaultNameOrNull;
                }
            }

            personFolder.DateCreatedUTC = utcNow;
            personFolder.DateModifiedUTC = utcNow;

            Metadata.PersonFolderOrm.AddNew( personFolder, dataAccess.Orm );
            return personFolder;
        }

        /// <summary>
        /// Maps a type to the display name of its shared root, or null for types without one;
        /// ReportFiles_Global and ReportLayout_Images both map to "Report Images".
        /// </summary>
        public static string GetRootFolderDefaultNameOrNull( FPFolderType folderType )
        {
            switch ( folderType )
            {
                case FPFolderType.Global:
                    return "Global";
                case FPFolderType.Search:
                    return "Search";
                case FPFolderType.ReportFiles_Global:
                    return "Report Images";
                case FPFolderType.TacticalVideo:
                    return "Tactical Video";
                case FPFolderType.DartfishTab:
                    return "Dartfish";
                case FPFolderType.ConsultationLayoutImages:
                    return "Consultation Layout Images";
                case FPFolderType.AssessmentLayoutImages:
                    return "Assessment Layout Images";
                case FPFolderType.AssessmentFiles:
                    return "Assessment Files";
                case FPFolderType.System:
                    return "System";
                case FPFolderType.MatchImport:
                    return "Match Import";
                case FPFolderType.Exercises:
                    return "Exercises";
                case FPFolderType.ELearnVideo:
                    return "ELearn Video";
                case FPFolderType.ELearnResource:
                    return "ELearn Resource";
                case FPFolderType.ELearnAudio:
                    return "ELearn Audio";
                case FPFolderType.ELearnImage:
                    return "ELearn Image";
                case FPFolderType.GroupImages:
                    return "Group Images";
                case FPFolderType.ReportLayout_Images:
                    return "Report Images";
                case FPFolderType.CoreTennisImport:
                    return "Core Tennis Files";
                case FPFolderType.SCType:
                    return "SCType Files";
                case FPFolderType.TournamentType:
                    return "Tournament Type Files";
                case FPFolderType.GroupCalendarImages:
                    return "Group Calendar Images";
                case FPFolderType.Club:
                    return "Club Images";
                case FPFolderType.SeriesLogo:
                    return "Series Images";
                case FPFolderType.DomoExport:
                    return "Domo Export Files";
                case FPFolderType.MatchCenterAttachment:
                    return "Match Centre Attachments";
                case FPFolderType.SonicHealthImport:
                    return "Sonic Health Import Files";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the first stored root of the type for the owner. When none exists, mustBeFound
        /// takes precedence over addIfMissing and throws, naming the owner ID, the numeric type and
        /// the type name. Otherwise addIfMissing chooses between creating one and returning null.
        /// </summary>
        public static PersonFolder FindRootByFolderType( IDataAccess dataAccess,
            PersonFolderFieldIndex[] fieldIndexes, int personOrGroupId, FPFolderType folderType,
            bool mustBeFound, bool addIfMissing )
        {
            PersonFolder[] folders
                = dataAccess.FindRootByFolderType( fieldIndexes, personOrGroupId, folderType );

            // If several roots exist, whichever the query returned first is used.
            if ( folders.Length > 0 )
            {
                return folders[ 0 ];
            }

            if ( mustBeFound )
            {
                throw new System.InvalidOperationException(
                    "Missing root PersonFolder by Person/FolderType = "
                    + personOrGroupId + "/" + (int) folderType
                    + " [" + folderType.ToString() + "]" );
            }

            return addIfMissing
                ? AddRootFolderByFolderType( dataAccess, personOrGroupId, folderType )
                    : null;
        }
    }
}
