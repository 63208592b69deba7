/*
 * Data access methods for report layouts, delete queues, health data points and fields,
 * notifications, audits, stored files and assessment field persons. Each read pairs a DbTable id
 * with the record type's Create factory. It then either fetches a whole table through
 * _db.GetItems, filters it with a predicate, or looks records up by key through
 * GetItemsByPrimaryKeyIds and GetItemsByPrimaryKeyPrefixIds. The sync helpers pick records for
 * insert or update by checking whether their id falls in [_minIDValue, _maxIDValue), or whether
 * the given user modified them at or after the last sync. Stored file queries first resolve a set
 * of person folder ids and then keep files whose Folder is in that set. Audit numbering is
 * serialised on the shared static _nextNumberLock.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using System.Linq;
using FenlaNor.AMS.AMSData;
using DalneTor.Core;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {

        /// <summary>
        /// Looks up report layouts by primary key through GetItemsByPrimaryKeyIds, giving it the
        /// table id, the record factory and a delegate that reads each record's key back out. The
        /// same four-argument pattern recurs for delete queues, health data points, notifications,
        /// audits and stored files below.
        /// </summary>
        public FenlaNor.AMS.Metadata.ReportLayout[] GetReportLayouts(ICollection<int> reportLayoutIds)
        {
            return GetItemsByPrimaryKeyIds<FenlaNor.AMS.Metadata.ReportLayout>(reportLayoutIds,
                                                    (int)DbTable.ReportLayout,
                                                    FenlaNor.AMS.Metadata.ReportLayout.Create,
                                                    delegate(FenlaNor.AMS.Metadata.ReportLayout item) { return item.ReportLayoutId; });
        }

        public IList<FenlaNor.AMS.Metadata.DeleteQueue> GetDeleteQueues()
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.DeleteQueue>((int)DbTable.DeleteQueue, FenlaNor.AMS.Metadata.DeleteQueue.Create);
        }

        public FenlaNor.AMS.Metadata.DeleteQueue[] GetDeleteQueues(ICollection<int> deleteQueueIds)
        {
            return GetItemsByPrimaryKeyIds<FenlaNor.AMS.Metadata.DeleteQueue>(deleteQueueIds,
                                                    (int)DbTable.DeleteQueue,
                                                    FenlaNor.AMS.Metadata.DeleteQueue.Create,
                                                    delegate(FenlaNor.AMS.Metadata.DeleteQueue x) { return x.DeleteQueueId; });
        }

        /// <summary>
        /// Keeps only queue entries whose id is below _maxIDValue. Unlike the insert/update tests
        /// further down, no lower bound of _minIDValue is applied here.
        /// </summary>
        public IList<FenlaNor.AMS.Metadata.DeleteQueue> GetDeleteQueuesWithinNewDeleteQueueIdRange()
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.DeleteQueue>((int)DbTable.DeleteQueue,
                                                    FenlaNor.AMS.Metadata.DeleteQueue.Create,
                                                    item => item.DeleteQueueId < _maxIDValue);
        }

        /// <summary>
        /// Only the table id is passed, with no item id or filter, so the call targets the
        /// HealthDataPoint table as a whole.
        /// </summary>
        public void DeleteHealthDataPoints()
        {
            _db.DeleteItems((int)DbTable.HealthDataPoint);
        }

        public IList<FenlaNor.AMS.Metadata.HealthDataPoint> GetHealthDataPoints()
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.HealthDataPoint>((int)DbTable.HealthDataPoint, FenlaNor.AMS.Metadata.HealthDataPoint.Create);
        }

        public FenlaNor.AMS.Metadata.HealthDataPoint[] GetHealthDataPoints(ICollection<int> healthDataPointIds)
        {
            return GetItemsByPrimaryKeyIds<FenlaNor.AMS.Metadata.HealthDataPoint>(healthDataPointIds,
                                                    (int)DbTable.HealthDataPoint,
                                                    FenlaNor.AMS.Metadata.HealthDataPoint.Create,
                                                    delegate(FenlaNor.AMS.Metadata.HealthDataPoint x) { return x.HealthDataPointId; });
        }

        /// <summary>
        /// Same one-sided filter as the delete queue version: ids below _maxIDValue, with no lower
        /// bound.
        /// </summary>
        public IList<FenlaNor.AMS.Metadata.HealthDataPoint> GetHealthDataPointsWithinNewHealthDataPointIdRange()
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.HealthDataPoint>((int)DbTable.HealthDataPoint,
                                                    FenlaNor.AMS.Metadata.HealthDataPoint.Create,
                                                    item => item.HealthDataPointId < _maxIDValue);
        }

        /// <summary>
        /// Each point is reduced to its RecordData, and the batch is handed to AddItems as one
        /// array. A null entry in the list throws when x.RecordData is read.
        /// </summary>
        public void AddHealthDataPoints(IList<FenlaNor.AMS.Metadata.HealthDataPoint> values)
        {
            _db.AddItems((int)DbTable.HealthDataPoint, values.Select(x => x.RecordData).ToArray());
        }

        public void DeleteHealthDataFields()
        {
            _db.DeleteItems((int)DbTable.HealthDataField);
        }

        public IList<FenlaNor.AMS.Metadata.HealthDataField> GetHealthDataFields()
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.HealthDataField>((int)DbTable.HealthDataField, FenlaNor.AMS.Metadata.HealthDataField.Create);
        }

        /// <summary>
        /// Selects fields belonging to any of the given points. The ids are copied into a HashSet
        /// first, so each per-record check is a constant-time lookup rather than a list scan, and
        /// duplicate ids collapse.
        /// </summary>
        public IList<FenlaNor.AMS.Metadata.HealthDataField> GetHealthDataFields(IList<int> healthDataPointIds)
        {
            HashSet<int> id_hashSet = new HashSet<int>(healthDataPointIds);
            return _db.GetItems<FenlaNor.AMS.Metadata.HealthDataField>((int)DbTable.HealthDataField,
                                                    FenlaNor.AMS.Metadata.HealthDataField.Create,
                                                    x => id_hashSet.Contains(x.HealthDataPointId));
        }

        public void AddHealthDataFields(IList<FenlaNor.AMS.Metadata.HealthDataField> values)
        {
            _db.AddItems((int)DbTable.HealthDataField, values.Select(x => x.RecordData).ToArray());
        }

        /// <summary>
        /// A notification counts only if all four conditions hold: it is addressed to personId, not
        /// read, not deleted by the recipient, and delivered by push. Any other mechanism is left
        /// out even when the notification is unread.
        /// </summary>
        public int GetUnreadPushNotificationCount(int personId)
        {
            IList<FenlaNor.AMS.Metadata.Notification> records = _db.GetItems<FenlaNor.AMS.Metadata.Notification>((int)DbTable.Notification,
                                                    FenlaNor.AMS.Metadata.Notification.Create,
                                                     x => x.RecipientId == personId && false == x.IsRead && false == x.IsDeletedByRecipient && NotificationMechanism.PushNotification == x.Mechanism);

            return records.Count();
        }

        /// <summary>
        /// Scans every notification and keeps the ones NotificationIsForInsertUpdate accepts for
        /// this user and sync point, in the order GetNotifications produced them.
        /// </summary>
        public FenlaNor.AMS.Metadata.Notification[] GetNotificationsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            List<FenlaNor.AMS.Metadata.Notification> records = new List<FenlaNor.AMS.Metadata.Notification>();

            foreach (FenlaNor.AMS.Metadata.Notification record in GetNotifications())
            {
                if (DbAccessLayer.NotificationIsForInsertUpdate(userId, lastSyncDate, record.NotificationId, record.DateModifiedUTC, record.ModifiedById))
                {
                    records.Add(record);
                }
            }

            return records.ToArray();
        }

        /// <summary>
        /// A notification qualifies in one of two ways. An id inside [_minIDValue, _maxIDValue)
        /// passes regardless of dates or author. Otherwise lastSyncDate must be known, and the
        /// record must have been modified at or after it by userId. Example: with lastSyncDate
        /// equal to FP.UnknownDate, only ids in the range pass. With a real lastSyncDate, a record
        /// later modified by user 12 passes for userId 12 but not for userId 13.
        /// </summary>
        static private bool NotificationIsForInsertUpdate(int userId, DateTime lastSyncDate, int notificationId, DateTime dateModifiedUTC, int modifiedById)
        {
            bool isForInsertUpdate = false;

            if (notificationId >= _minIDValue && notificationId < _maxIDValue)
            {
                isForInsertUpdate = true;
            }
            else if ((lastSyncDate != FP.UnknownDate) && (dateModifiedUTC >= lastSyncDate) && (modifiedById == userId))
            {
                isForInsertUpdate = true;
            }

            return isForInsertUpdate;
        }

        public FenlaNor.AMS.Metadata.Notification[] GetNotifications()
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.Notification>((int)DbTable.Notification, FenlaNor.AMS.Metadata.Notification.Create);
        }

        public FenlaNor.AMS.Metadata.Notification[] GetNotifications(ICollection<int> notificationIds)
        {
            return GetItemsByPrimaryKeyIds<FenlaNor.AMS.Metadata.Notification>(notificationIds,
                                                    (int)DbTable.Notification,
                                                    FenlaNor.AMS.Metadata.Notification.Create,
                                                    delegate(FenlaNor.AMS.Metadata.Notification x) { return x.NotificationId; });
        }

        public FenlaNor.AMS.Metadata.Notification[] GetNotificationsByRecipientId(int personId)
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.Notification>((int)DbTable.Notification,
                                                    FenlaNor.AMS.Metadata.Notification.Create,
                                                    x => x.RecipientId == personId);
        }

        public FenlaNor.AMS.Metadata.Notification[] GetNotificationsWithinNewNotificationIdRange()
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.Notification>((int)DbTable.Notification,
                                                    FenlaNor.AMS.Metadata.Notification.Create,
                                                    item => item.NotificationId < _maxIDValue);
        }

        /// <summary>
        /// Filters on ThreadId, not NotificationId, so a notification with an id at or above
        /// _maxIDValue is still returned if its thread id falls below that value.
        /// </summary>
        public FenlaNor.AMS.Metadata.Notification[] GetNotificationsWithinNewNotificationThreadIdRange()
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.Notification>((int)DbTable.Notification,
                                                    FenlaNor.AMS.Metadata.Notification.Create,
                                                    item => item.ThreadId < _maxIDValue);

        }

        /// <summary>
        /// Fetching the next audit number and inserting the audit both happen under the static
        /// _nextNumberLock. Other code in the process that takes the same lock therefore cannot
        /// draw a number between this fetch and this insert. Any AuditId already on the audit is
        /// overwritten before it is added.
        /// </summary>
        public static void AddNewAudit(IDataAccess dal, Audit audit)
        {
            lock (_nextNumberLock)
            {
                audit.AuditId = dal.GetNextNumber(AutoNumberType.Audit, 1);
                AuditOrm.AddNew(audit, dal.Orm);
            }
        }

        public Audit[] GetAudits()
        {
            return _db.GetItems<Audit>((int)DbTable.Audit, FenlaNor.AMS.Metadata.Audit.Create);
        }

        public Audit[] GetAudits(ICollection<int> auditIds)
        {
            return GetItemsByPrimaryKeyIds(auditIds,
                                           (int)DbTable.Audit,
                                            Audit.Create,
                                            x => x.AuditId);
        }

        /// <summary>
        /// Every one of the six arguments must match exactly, and none acts as a wildcard, so each
        /// argument narrows the result.
        /// </summary>
        public Audit[] GetAudits(int personId, int roleId, int regionId, int keyValue1, AuditType auditType, AuditAction auditAction)
        {
            return _db.GetItems<Audit>((int)DbTable.Audit,
                                         Audit.Create,
                                         x => x.PersonId == personId && x.RoleId == roleId && x.RegionId == regionId && x.KeyValue1 == keyValue1 && x.AuditItem == auditType && x.Action == auditAction);
        }

        /// <summary>
        /// Unlike notifications and stored files, audits are chosen by id alone through
        /// IsForInsert. No modification date or user is consulted.
        /// </summary>
        public Audit[] GetAuditsForInsertUpdate()
        {
            List<Audit> records = new List<Audit>();

            foreach (Audit record in GetAudits())
            {
                if (IsForInsert(record.AuditId))
                {
                    records.Add(record);
                }
            }

            return records.ToArray();
        }

        /// <summary>
        /// Passes null as the id collection to GetItemsByPrimaryKeyIds.
        /// GetStoredFilesForInsertUpdate and GetStoredFilesForUpload scan the result of this
        /// overload.
        /// </summary>
        public StoredFile[] GetStoredFiles()
        {
            return GetStoredFiles(null);
        }

        public StoredFile[] GetStoredFiles(ICollection<int> storedFileIds)
        {
            return GetItemsByPrimaryKeyIds(storedFileIds,
                                           (int)DbTable.StoredFile,
                                           StoredFile.Create,
                                           item => item.StoredFileId);
        }

        /// <summary>
        /// Works in two steps: collect the ids of person folders of the given type, then keep
        /// stored files whose Folder is one of them. A file in a folder of another type is never
        /// returned.
        /// </summary>
        public StoredFile[] GetStoredFiles(FPFolderType folderType)
        {
            PersonFolder[] personFolders = GetPersonFolders(folderType);
            HashSet<int> folderIds = new HashSet<int>(personFolders.Select(x => x.PersonFolderId).ToList());

            return _db.GetItems<StoredFile>((int)DbTable.StoredFile,
                                         StoredFile.Create,
                                         item => folderIds.Contains(item.Folder));
        }

        public StoredFile[] GetKnownTacticalStoredFiles(StoredFileFieldIndex[] fieldIndexes, bool mustBeEncoded, IList<int> includeRegionIdsInOrder)
        {
            // Tactical video folders form the base folder set. Region folders may be added to it
            // below, and the file query then filters against the combined set.
            PersonFolder[] personFolders = GetPersonFolders(FPFolderType.TacticalVideo);
            HashSet<int> folderIds = new HashSet<int>(personFolders.Select(x => x.PersonFolderId));
            // Stays null when no region order is given. The later sort block checks for null and
            // is skipped, which leaves files in retrieval order.
            Dictionary<int, int> personFolderIdToRegionId = null;

            // Null and empty region lists are treated alike: neither adds region folders nor
            // triggers sorting.
            if (null != includeRegionIdsInOrder && includeRegionIdsInOrder.Count > 0)
            {
                PersonFolder[] regionFolders = GetPersonFolders(new FPFolderType[] { FPFolderType.Region }, includeRegionIdsInOrder); // personOrGroupIds are in fact region ids
                // ToDictionary throws if two region folders share a PersonFolderId. The key is
                // the folder id and the value is the owning region id.
                personFolderIdToRegionId = regionFolders.ToDictionary(regionFolder => regionFolder.PersonFolderId, // key is FolderId
                                                                      regionFolder => regionFolder.PersonOrGroupId);    // value is RegionId
                // Region folders are added to the tactical video folders, so the filter below
                // accepts a file in either kind of folder.
                folderIds.UnionWith(personFolderIdToRegionId.Keys);
            }

            // only return tactical files
            StoredFile[] storedFiles = _db.GetItems<StoredFile>((int)DbTable.StoredFile,
                                                                StoredFile.Create,
                                                                item => folderIds.Contains(item.Folder) &&
                                                                                (!mustBeEncoded || item.DateEncodedUTC != FP.UnknownDate));

            // If we need to we sort the returned files in the requested order
            if (storedFiles.Length > 0 && null != personFolderIdToRegionId)
            {
                // Splits the files into two lists. Those in a region folder go to sortedFiles.
                // Those in a tactical video folder that is not a region folder go to
                // unknownRegionFiles and end up after every sorted file. Each file lands in
                // exactly one list, so the two counts add up to storedFiles.Length.
                List<StoredFile> sortedFiles = new List<StoredFile>();
                List<StoredFile> unknownRegionFiles = new List<StoredFile>();
                foreach (StoredFile file in storedFiles)
                {
                    int regionId;
                    if (personFolderIdToRegionId.TryGetValue(file.Folder, out regionId))
                    {
                        sortedFiles.Add(file);
                    }
                    else
                    {
                        unknownRegionFiles.Add(file);
                    }
                }

                // The comparer ranks each file by the position of its region in
                // includeRegionIdsInOrder. A region missing from the list gets Count, which places
                // it after all listed regions. Example: with order [7, 3], a region 3 file ranks 1
                // and a region 7 file ranks 0, so 0 - 1 = -1 puts the region 7 file first. Ranks
                // lie between 0 and Count, so the subtraction cannot overflow. List.Sort is not
                // stable, so files of the same region may change their relative order.
                sortedFiles.Sort(delegate(StoredFile fileA, StoredFile fileB)
                {
                    StoredFile[] storedFilesArray = new StoredFile[] { fileA, fileB };
                    int[] regionIdIndexArray = new int[storedFilesArray.Length];
                    for (int x = 0; x < storedFilesArray.Length; ++x)
                    {
                        StoredFile currentStoredFile = storedFilesArray[x];
                        int regionIdIndex = -1;
                        int regionId;
                        if (personFolderIdToRegionId.TryGetValue(currentStoredFile.Folder, out regionId))
                        {
                            // IndexOf is a linear search over the region list, run once for each
                            // of the two files in every comparison.
                            regionIdIndex = includeRegionIdsInOrder.IndexOf(regionId);
                        }

                        if (regionIdIndex < 0)
                        {
                            regionIdIndex = includeRegionIdsInOrder.Count;
                        }

                        regionIdIndexArray[x] = regionIdIndex;
                    }

                    return regionIdIndexArray[0] - regionIdIndexArray[1];
                });

                // The array is rebuilt rather than reordered in place. Sorted region files fill
                // the front, and unknown-region files are copied in starting at index
                // sortedFiles.Count.
                storedFiles = new StoredFile[storedFiles.Length];
                sortedFiles.CopyTo(storedFiles, 0);
                unknownRegionFiles.CopyTo(storedFiles, sortedFiles.Count);
            }

            return storedFiles;
        }

        /// <summary>
        /// Folders are resolved from both the folder types and layoutIds. A file is kept if it is
        /// in one of those folders and, when storedFileIds is not null, also listed there. A null
        /// storedFileIds disables only the id filter. The id check uses ICollection.Contains, which
        /// for a list scans it once per record.
        /// </summary>
        public StoredFile[] GetStoredFiles(ICollection<int> layoutIds, ICollection<FPFolderType> folderTypes, ICollection<int> storedFileIds)
        {
            PersonFolder[] personFolders = GetPersonFolders(folderTypes, layoutIds);
            HashSet<int> folderIds = new HashSet<int>(personFolders.Select(x => x.PersonFolderId).ToList());
            return _db.GetItems<StoredFile>((int)DbTable.StoredFile,
                                        StoredFile.Create,
                                        item => folderIds.Contains(item.Folder) &&
                                        ((storedFileIds == null) || storedFileIds.Contains(item.StoredFileId)));
        }

        /// <summary>
        /// Keeps files in any of the given folders whose name contains searchText anywhere,
        /// compared ordinally and ignoring case. The !(... &lt; 0) form accepts a match at any
        /// index, including 0. A null searchText makes IndexOf throw.
        /// </summary>
        public StoredFile[] GetStoredFiles(ICollection<int> folderIds, string searchText)
        {
            HashSet<int> folderIdsHashSet = new HashSet<int>(folderIds);
            return _db.GetItems<StoredFile>((int)DbTable.StoredFile,
                                            StoredFile.Create,
                                            item => (folderIdsHashSet.Contains(item.Folder))
                                            && !(item.FileName.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) < 0));
        }

        public StoredFile[] GetStoredFiles(int folderId)
        {
            return _db.GetItems<StoredFile>((int)DbTable.StoredFile,
                                            StoredFile.Create,
                                            item => folderId == item.Folder);
        }

        /// <summary>
        /// Returns whatever DeleteItem reports for the single id, unchanged.
        /// </summary>
        public bool DeleteStoredFile(int storedFileId)
        {
            return (_db.DeleteItem((int)DbTable.StoredFile, storedFileId));
        }

        /// <summary>
        /// Deletes in the collection's enumeration order and stops at the first failure, leaving
        /// earlier deletions in place and later ids untried. Example: ids 4, 5, 6 with 5 failing
        /// deletes 4, skips 6 and returns false. An empty collection returns true.
        /// </summary>
        public bool DeleteStoredFiles(ICollection<int> storedFileIds)
        {
            bool result = true;

            foreach (int storedFileId in storedFileIds)
            {
                result = DeleteStoredFile(storedFileId);
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the same selection as the notification version to every stored file, through
        /// StoredFileIsForInsertUpdate.
        /// </summary>
        public StoredFile[] GetStoredFilesForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            List<StoredFile> records = new List<StoredFile>();

            foreach (StoredFile record in GetStoredFiles())
            {
                if (DbAccessLayer.StoredFileIsForInsertUpdate(userId, lastSyncDate, record.StoredFileId, record.DateModifiedUTC, record.ModifiedById))
                {
                    records.Add(record);
                }
            }

            return records.ToArray();
        }

        /// <summary>
        /// Picks the files StoredFileIsForUpload marks as still awaiting upload by this user,
        /// keeping GetStoredFiles order.
        /// </summary>
        public StoredFile[] GetStoredFilesForUpload(int userId)
        {
            List<StoredFile> records = new List<StoredFile>();

            foreach (StoredFile record in GetStoredFiles())
            {
                if (DbAccessLayer.StoredFileIsForUpload(userId, record.DateUploadedUTC, record.ModifiedById))
                {
                    records.Add(record);
                }
            }

            return records.ToArray();
        }

        /// <summary>
        /// Public counterpart of NotificationIsForInsertUpdate with the same two rules: an id in
        /// [_minIDValue, _maxIDValue), or a modification at or after a known lastSyncDate by
        /// userId.
        /// </summary>
        static public bool StoredFileIsForInsertUpdate(int userId, DateTime lastSyncDate, int testId, DateTime dateModifiedUTC, int lastModifiedById)
        {
            bool isForInsertUpdate = false;

            if (testId >= _minIDValue && testId < _maxIDValue)
            {
                isForInsertUpdate = true;
            }
            else if ((lastSyncDate != FP.UnknownDate) && (dateModifiedUTC >= lastSyncDate) && (lastModifiedById == userId))
            {
                isForInsertUpdate = true;
            }

            return isForInsertUpdate;
        }

        /// <summary>
        /// A file qualifies only while its upload date is still FP.UnknownDate and the user was its
        /// last modifier. Once the upload date is set, or another user edits the file, it drops
        /// out.
        /// </summary>
        static public bool StoredFileIsForUpload(int userId, DateTime dateUploaded, int lastModifiedById)
        {
            bool isForUpload = false;

            if (dateUploaded == FP.UnknownDate && lastModifiedById == userId)
            {
                isForUpload = true;
            }

            return isForUpload;
        }

        /// <summary>
        /// Matches folder and file name exactly with string equality, which is ordinal and
        /// case-sensitive, unlike the search overload above.
        /// </summary>
        public StoredFile[] FindAllByFolderIdFileName(StoredFileFieldIndex[] fieldIndexes, int folderId, string fileName, int topLimitCount)
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.StoredFile>((int)DbTable.StoredFile,
                                                FenlaNor.AMS.Metadata.StoredFile.Create,
                                                item => folderId == item.Folder && fileName == item.FileName);
        }

        /// <summary>
        /// Finds one record by a two-part key, passed to FindItem as assessment id then field id.
        /// </summary>
        public AssessmentFieldPerson FindAssessmentFieldPerson(int assessmentId, int fieldId)
        {
            return _db.FindItem<FenlaNor.AMS.Metadata.AssessmentFieldPerson>((int)DbTable.AssessmentFieldPerson, AssessmentFieldPerson.Create, assessmentId, fieldId);
        }

        public AssessmentFieldPerson[] GetAssessmentFieldPersons()
        {
            return _db.GetItems<FenlaNor.AMS.Metadata.AssessmentFieldPerson>((int)DbTable.AssessmentFieldPerson, FenlaNor.AMS.Metadata.AssessmentFieldPerson.Create);
        }

        public AssessmentFieldPerson[] GetAssessmentFieldPersons(int assessmentId)
        {
            return GetAssessmentFieldPersons(new int[] { assessmentId });
        }

        /// <summary>
        /// Uses the prefix lookup keyed on AssessmentId, so every record sharing one of the listed
        /// assessment ids is returned, whatever its field id.
        /// </summary>
        public AssessmentFieldPerson[] GetAssessmentFieldPersons(ICollection<int> assessmentIds)
        {
            return GetItemsByPrimaryKeyPrefixIds(assessmentIds,
                                                 (int)DbTable.AssessmentFieldPerson,
                                                 FenlaNor.AMS.Metadata.AssessmentFieldPerson.Create,
                                                 item => item.AssessmentId);
        }
    }
}
