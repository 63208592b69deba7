/*
 * Serves preference, autonumber, exercise-comment and person-folder queries over the wrapped
 * IDbAccess. Most instance methods pass a table id, a row factory and a filter delegate to
 * _db.GetItems, or a key to _db.FindItem, and then filter or reshape the rows in memory. The
 * static helpers take an IDataAccess rather than this instance. GetRootFolders builds the top
 * level of the folder tree from stored root rows plus unsaved placeholder roots, and
 * GetAllChildPersonFolders walks down from any folder. ChangeCachePassword changes the transforms
 * applied to a cache file without needing an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// A layer of functionality built on top of the <see cref="IDbAccess"/> interface.
    /// </summary>
    public sealed partial class DbAccessLayer
    {
        #region Private Fields

        private readonly object lockThis = new object();

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Main constructor.
        /// </summary>
        public DbAccessLayer(IDbAccess db)
        {
            // Every instance query reads through this reference; the constructor does not check it
            // for null.
            _db = db;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Builds a cache reader over the stored file and asks the factory for transforms made from
        /// the new hash and from both old hashes. Only when both sets are built does it call
        /// DbAccess.ChangeCacheTransform with the invariant tables, the old transforms and the
        /// first new transform.
        /// </summary>
        public static void ChangeCachePassword(IFPFileStorage store, string fileName,
            string newPasswordHash,
            string oldPasswordHashNewAlgorithm, string oldPasswordHashOldAlgorithm,
            IXmlExportTransformFactory transformFactory,
            IFilenameResolver filenameResolver)
        {
            IXmlExportTransform[] newTransforms = null;
            IXmlExportTransform[] oldTransforms = null;
            var dal = new DbCacheIO(store, fileName, filenameResolver);

            // If the factory throws here or in the next block, the exception is discarded and the
            // array stays null, so the cache is left as it was and the caller gets no signal.
            try
            {
                newTransforms = transformFactory.CreateTransforms(newPasswordHash);
            }
            catch (Exception)
            { }

            try
            {
                // Both old hashes are offered, new-algorithm first, so the existing cache can be
                // read whichever algorithm produced it.
                oldTransforms = transformFactory.CreateTransforms(new string[] { oldPasswordHashNewAlgorithm, oldPasswordHashOldAlgorithm });
            }
            catch (Exception)
            { }

            if (newTransforms != null && oldTransforms != null)
                DbAccess.ChangeCacheTransform(dal, DbMetadata.InvariantTables, oldTransforms, newTransforms[0]);
        }

        /// <summary>
        /// Acts as a compare-and-set: a row is changed only if its NextValue still equals
        /// currentValue. For example, with NextValue 10, calling (11, type, 10) stores 11 and
        /// returns the ORM result, while calling (12, type, 10) after that finds no row and returns
        /// false.
        /// </summary>
        public bool UpdateAutoNumber(int value, AutoNumberType type, int currentValue)
        {
            bool updated = false;

            IList<AutoNumber> autonumbers = _db.GetItems(DbMetadata.AutoNumberTableId, AutoNumber.Create, delegate(AutoNumber x)
            {
                return x.NumberType == type
                    && x.NextValue == currentValue;
            });

            AutoNumber autonumber = autonumbers.FirstOrDefault();
            if(autonumber!=null)
            {
                autonumber.NextValue = value;
                updated = AutoNumberOrm.Update(autonumber, new AMSDataAccessDal(this).Orm);
            }

            return updated;
        }
        /// <summary>
        /// Both autonumber calls hand a fresh helper wrapping this layer to AppAutoNumberDB, which
        /// does the actual reading and writing.
        /// </summary>
        public int GetNextNumber(AutoNumberType type, int count)
        {
            return AppAutoNumberDB.GetNextNumber(new AMSDataAccessDALHelper(this), type, count);
        }
        public void SetNextNumber(AutoNumberType type, int value)
        {
            AppAutoNumberDB.SetNextNumber(new AMSDataAccessDALHelper(this), type, value);
        }
        public PersonPreference FindPersonPreference(int personId, int roleMemberhsipId, int preferenceId)
        {
            return _db.FindItem(DbMetadata.PersonPreferencesTableId, PersonPreference.Create, personId, roleMemberhsipId, preferenceId);
        }
        /// <summary>
        /// Loads every preference row of the user and keeps only those that pass
        /// PersonPreferenceIsForInsertUpdate, in the order GetItems returned them.
        /// </summary>
        public IList<PersonPreference> GetPersonPreferencesForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            List<PersonPreference> personPreferences = new List<PersonPreference>();

            IList<PersonPreference> list = GetPersonPreferences(userId);
            foreach (PersonPreference item in list)
            {
                if (PersonPreferenceIsForInsertUpdate(userId, lastSyncDate, item.DateModifiedUTC, item.ModifiedById))
                {
                    personPreferences.Add(item);
                }

            }

            return personPreferences;
        }

        /// <summary>
        /// Example: with lastSyncDate 10:00 and userId 7, a row modified at 10:05 by user 7 is
        /// kept, one modified at 10:05 by user 8 is not, and if lastSyncDate is FP.UnknownDate no
        /// row is kept at all.
        /// </summary>
        private static bool PersonPreferenceIsForInsertUpdate(int userId, DateTime lastSyncDate, DateTime dateModifiedUTC, int lastModifiedById)
        {
            bool insertUpdate = false;

            //Have to ensure that only records updated by the person since the last update are synchronised
            if (lastSyncDate != FP.UnknownDate && dateModifiedUTC >= lastSyncDate && lastModifiedById == userId)
            {
                insertUpdate = true;
            }

            return insertUpdate;
        }

        public IList<PersonPreference> GetPersonPreferences(int personId)
        {
            return _db.GetItems(DbMetadata.PersonPreferencesTableId, PersonPreference.Create, delegate(PersonPreference item)
            {
                return personId == item.PersonId;
            });
        }
        /// <summary>
        /// Each tuple is read as (PersonId, RoleMembershipId, PreferenceId), and every row is
        /// checked against the whole key collection, so the cost grows with rows times keys.
        /// </summary>
        public IList<PersonPreference> GetPersonPreferences(ICollection<Tuple<int, int, int>> primaryKeys)
        {
            return _db.GetItems(DbMetadata.PersonPreferencesTableId, PersonPreference.Create, delegate(PersonPreference item)
            {
                return primaryKeys.Any(x => x.Item1 == item.PersonId && x.Item2 == item.RoleMembershipId && x.Item3 == item.PreferenceId);
            });
        }
        public PersonPreference[] GetPersonPreferencesByPreferenceIds(ICollection<PreferenceBooleanIds> preferenceIds)
        {
            // Reuses the caller's collection when it already is a set; otherwise it copies it into
            // a HashSet once so that each row lookup is a hash probe.
            var preferenceIdsSet = preferenceIds as ISet<PreferenceBooleanIds> ?? new HashSet<PreferenceBooleanIds>(preferenceIds);
            return _db.GetItems(DbMetadata.PersonPreferencesTableId, PersonPreference.Create, delegate(PersonPreference item)
            {
                // The stored integer PreferenceId is cast to the enum, so only ids that equal one
                // of the requested enum values match.
                return preferenceIdsSet.Contains((PreferenceBooleanIds)item.PreferenceId);
            });
        }
        public RolePreference[] GetRolePreference(int roleId)
        {
            return _db.GetItems(DbMetadata.RolePreferenceTableId, RolePreference.Create, delegate(RolePreference item)
            {
                return roleId == item.RoleId;
            });
        }
        /// <summary>
        /// Delegates to the shared primary-key lookup, with ExerciseCommentId as the key of each
        /// row.
        /// </summary>
        public SCExerciseComment[] GetExerciseComments(ICollection<int> exerciseCommentIds)
        {
            return GetItemsByPrimaryKeyIds(exerciseCommentIds, DbMetadata.SCExerciseCommentTableId, SCExerciseComment.Create,
                (item) => item.ExerciseCommentId);
        }
        public PersonFolder FindPersonFolder(int personFolderId)
        {
            return _db.FindItem(DbMetadata.PersonFolderTableId, PersonFolder.Create, personFolderId);
        }
        public PersonFolder[] GetPersonFolders()
        {
            // Passes null as the id collection to the key-based overload.
            return GetPersonFolders(null);
        }
        public PersonFolder[] GetPersonFolders(ICollection<int> personFolderIds)
        {
            return GetItemsByPrimaryKeyIds(personFolderIds, DbMetadata.PersonFolderTableId, PersonFolder.Create,
                (item) => item.PersonFolderId);
        }
        public PersonFolder[] GetPersonFolders(FPFolderType folderType)
        {
            return _db.GetItems(DbMetadata.PersonFolderTableId, PersonFolder.Create, delegate(PersonFolder item)
            {
                return item.FolderType == folderType;
            });
        }

        public PersonFolder[] GetPersonFoldersByFolderTypes(ICollection<FPFolderType> folderTypes)
        {
            return _db.GetItems(DbMetadata.PersonFolderTableId, PersonFolder.Create, delegate(PersonFolder item)
            {
                return folderTypes.Contains(item.FolderType);
            });
        }

        /// <summary>
        /// Rows match only on ParentFolderId, so the result holds the direct children of that
        /// folder, not deeper descendants.
        /// </summary>
        public PersonFolder[] GetChildren(PersonFolderFieldIndex[] fieldIndexes, int parentFolderId, IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes)
        {
            return _db.GetItems(DbMetadata.PersonFolderTableId, PersonFolder.Create, delegate(PersonFolder item)
            {
                return item.ParentFolderId == parentFolderId;
            });
        }

        public PersonFolder[] GetPersonFolders(ICollection<FPFolderType> folderTypes, ICollection<int> entityIds)
        {
            var folderTypesHashSet = new HashSet<FPFolderType>(folderTypes);
            var entityIdsHashSet = new HashSet<int>(entityIds);
            return _db.GetItems(DbMetadata.PersonFolderTableId, PersonFolder.Create, delegate(PersonFolder item)
            {
                // && binds tighter than ||, so a row needs a listed folder type and then either -1
                // in the id set or its own PersonOrGroupId in it. For example, ids {-1} return
                // every folder of those types, ids {5, 9} only folders owned by 5 or 9, and an
                // empty id set returns nothing.
                return folderTypesHashSet.Contains(item.FolderType) && (entityIdsHashSet.Count > 0 && entityIdsHashSet.Contains(-1) || entityIdsHashSet.Contains(item.PersonOrGroupId));
            });
        }

        public PersonFolder[] GetFolders(string tableCondition, List<FPFolderType> folderTypes)
        {
            // Only a null or empty condition is accepted; any other text throws before anything is
            // read.
            if (!string.IsNullOrEmpty(tableCondition))
                throw new ArgumentOutOfRangeException("tableCondition not supported");

            // Loads all person folders through the parameterless overload and filters by type in
            // memory.
            return GetPersonFolders().Where(x =>
            {
                var selectCriteria = true;
                selectCriteria &= folderTypes.Contains(x.FolderType);
                return selectCriteria;
            }).ToArray();
        }
        public PersonFolder[] FindRootByFolderType(PersonFolderFieldIndex[] fieldIndexes,
            int personOrGroupId, FPFolderType folderType)
        {
            PersonFolder[] personFolders = _db.GetItems(DbMetadata.PersonFolderTableId, PersonFolder.Create,
                delegate(PersonFolder item)
                {
                    return item.FolderType == folderType &&
                        item.ParentFolderId == PersonFolder.RootParentFolderId;
                });

            //global and shared folders are not owned by a single person or group, so only the other folder types are filtered by personOrGroupId
            if (folderType != FPFolderType.Global &&
                folderType != FPFolderType.System)
            {
                // Example: for a PersonPrivate root owned by 5 and another owned by 9, asking with
                // personOrGroupId 5 returns only the first.
                personFolders = personFolders.Where(x => x.PersonOrGroupId == personOrGroupId).ToArray();
            }

            return personFolders;
        }

        public PersonFolder GetPersonPublicRootFolder(int userId)
        {
            // Returns null when the user has no such root, and the first match if there are
            // several.
            return _db.GetItems(DbMetadata.PersonFolderTableId, PersonFolder.Create,
                delegate(PersonFolder item)
                {
                    return item.ParentFolderId == PersonFolder.RootParentFolderId &&
                        item.FolderType == FPFolderType.PersonPublic && item.PersonOrGroupId == userId;
                }).FirstOrDefault();
        }
        public PersonFolder GetPersonPrivateRootFolder(int userId)
        {
            return _db.GetItems(DbMetadata.PersonFolderTableId, PersonFolder.Create,
                delegate(PersonFolder item)
                {
                    return item.ParentFolderId == PersonFolder.RootParentFolderId &&
                        item.FolderType == FPFolderType.PersonPrivate && item.PersonOrGroupId == userId;
                }).FirstOrDefault();
        }

        public PersonFolder GetGlobalRootFolder()
        {
            var globalFolder = _db.GetItems(DbMetadata.PersonFolderTableId, PersonFolder.Create,
                delegate (PersonFolder item)
                {
                    return item.ParentFolderId == PersonFolder.RootParentFolderId &&
                        item.FolderType == FPFolderType.Global;
                }).FirstOrDefault();

            // The stored name is overwritten on the returned object with the fixed text "Global".
            if (globalFolder != null)
                globalFolder.Name = "Global";

            return globalFolder;
        }
        

        /// <summary>
        /// Get all descendants for a folder (children, grand-children, etc.)
        /// </summary>
        public static IList<PersonFolder> GetAllChildPersonFolders(IDataAccess dal, UserContext userContext,
            IAMSStrings amsStrings,
            FPFolderType folderType, int folderId, int personOrGroupId, bool includeAthletesOnly, bool includePastGroups,
            bool includeCurrentMembersOnly, ICollection<int> groupIdRestriction,
            SiteParametersContext store = null)
        {
            // Depth-first: the direct children are added first, then the full subtree of each
            // child in turn. For children A and B the result is A, B, A's descendants, B's
            // descendants. Recursion ends at folders for which GetChildPersonFolders returns
            // nothing.
            var folders = new List<PersonFolder>();
            var children = GetChildPersonFolders(dal, userContext, amsStrings, folderType, folderId, personOrGroupId, includeAthletesOnly, includePastGroups,
                includeCurrentMembersOnly, groupIdRestriction, store);
            folders.AddRange(children);

            foreach (var child in children)
            {
                // Each level passes the child's own folder type and owner id, so the lookup
                // follows the child rather than the values of the first call.
                var offspring = GetAllChildPersonFolders(dal, userContext, amsStrings, child.FolderType, child.PersonFolderId, child.PersonOrGroupId,
                    includeAthletesOnly, includePastGroups, includeCurrentMembersOnly, groupIdRestriction, store);
                folders.AddRange(offspring);
            }

            return folders;
        }
        /// <summary>
        /// Roots are returned in a fixed order: private, public, group, group members, global, then
        /// regional. The private, public and global roots are included only if they exist in the
        /// data.
        /// </summary>
        public static IList<PersonFolder> GetRootFolders(IDataAccess dal, UserContext userContext, IAMSStrings amsStrings,
            SiteParametersContext store)
        {
            var folders = new List<PersonFolder>();
            var privateRootFolder = dal.GetPersonPrivateRootFolder(userContext.User);
            var publicRootFolder = dal.GetPersonPublicRootFolder(userContext.User);
            var globalRootFolder = dal.GetGlobalRootFolder();
            // The group and group-member roots are placeholders built in memory. They use
            // UnsetPersonFolderId as their id and RootParentFolderId as their owner id, so they
            // are not rows in the folder table.
            var groupRootFolder = new PersonFolder()
            {
                FolderType = FPFolderType.Group,
                ParentFolderId = PersonFolder.RootParentFolderId,
                PersonFolderId = PersonFolder.UnsetPersonFolderId,
                PersonOrGroupId = PersonFolder.RootParentFolderId,
                Name = amsStrings.Group
            };
            var groupPersonRootFolder = new PersonFolder()
            {
                FolderType = FPFolderType.GroupMember,
                ParentFolderId = PersonFolder.RootParentFolderId,
                PersonFolderId = PersonFolder.UnsetPersonFolderId,
                PersonOrGroupId = PersonFolder.RootParentFolderId,
                Name = amsStrings.GroupMembers
            };

            var person = new Person();
            // Loads the current user's id and name into a blank Person; the name is used to label
            // the private and public roots.
            PersonOrm.FindPersonIdAndName(person, dal.Orm, userContext.User, true);

            if (privateRootFolder != null)
            {
                privateRootFolder.Name = PersonHelper.GetName(person) + " " + amsStrings.Private;
                folders.Add(privateRootFolder);
            }
            if (publicRootFolder != null)
            {
                publicRootFolder.Name = PersonHelper.GetName(person) + " " + amsStrings.Public;
                folders.Add(publicRootFolder);
            }

            folders.Add(groupRootFolder);
            folders.Add(groupPersonRootFolder);

            if (globalRootFolder != null)
                folders.Add(globalRootFolder);

            // store is dereferenced here without a null check, so a null store throws a
            // NullReferenceException.
            if (store.SiteSupportsRegionalFolders)
            {
                // The regional root is another in-memory placeholder, named with the fixed text
                // "Regional".
                var regionalRootFolder = new PersonFolder()
                {
                    FolderType = FPFolderType.Region,
                    ParentFolderId = PersonFolder.RootParentFolderId,
                    PersonFolderId = PersonFolder.UnsetPersonFolderId,
                    PersonOrGroupId = PersonFolder.RootParentFolderId,
                    Name = "Regional"
                };
                folders.Add(regionalRootFolder);
            }

            return folders;
        }

        #endregion Public Methods
    }
}
