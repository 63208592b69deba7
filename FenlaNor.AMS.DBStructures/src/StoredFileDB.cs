/*
 * Selects stored video files that sit in tactical-video folders, optionally narrowed by filename
 * prefixes, together with files in folders of chosen regions, and can require that they are
 * encoded. GetKnownTacticalStoredFilesSqlCondition builds the WHERE clause and uses
 * GetTacticalVideoFileNamePrefixSqlCondition for the prefix part. The prefix list can come from
 * the site parameters through ParseFileNamePrefixWhiteList. The async and synchronous loaders
 * follow the same steps: run the query, then, when region ids are given, look up each file's
 * region folder and reorder the result so region files come first in the caller's region order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DBStructures;
using FenlaNor.AMS.Metadata;


namespace FenlaNor.AMS.DBStructures
{
   public static class StoredFileDB
   {
       /// <summary>
       /// Returns null for a null or empty list, so callers can leave the clause out. Otherwise
       /// each prefix becomes a LIKE test with a trailing % and the tests are joined by OR, e.g.
       /// ["A", "B"] gives filename LIKE 'A%' OR filename LIKE 'B%'. A new builder is taken from
       /// the factory on each call, so the returned text can be embedded in another builder.
       /// </summary>
       public static string GetTacticalVideoFileNamePrefixSqlCondition(ICollection<string> prefixes, Func<SqlBuilder> createSqlBuilder)
      {
         if (prefixes == null || prefixes.Count == 0)
            return null;
          SqlBuilder sqlBuilder = createSqlBuilder();
         string separator = "";
         foreach (string prefix in prefixes)
         {
            sqlBuilder.Append(separator).AppendName(StoredFileFieldIndex.fldFilename).Append(" LIKE ").AppendValue(prefix + '%');
            separator = " OR ";
         }

         return sqlBuilder.ToString();
      }
      
       /// <summary>
       /// Splits the pipe-separated whitelist, e.g. "AB|CD" gives ["AB", "CD"]. A null or empty
       /// setting gives null, which GetTacticalVideoFileNamePrefixSqlCondition treats as no prefix
       /// restriction.
       /// </summary>
       public static string[] ParseFileNamePrefixWhiteList(SiteParametersContext store)
       {
          string prefixWhiteList = store.TacticalVideoFileNamePrefixWhiteList;
          return string.IsNullOrEmpty(prefixWhiteList) ? null : prefixWhiteList.Split('|');
       }

      public static async Task<StoredFile[]> GetKnownTacticalStoredFilesAsync(IOrm orm,
         StoredFileFieldIndex[] fieldIndexes, bool mustBeEncoded, IList<string> restrictToFileNamePrefixes, IList<int> includeRegionIdsInOrder)
      {
         StoredFileFieldIndex[] usedFieldIndexes = fieldIndexes;
         // The region step reads each file's Folder, so fldFolder is appended to an explicit field
         // list that lacks it. Array.Resize allocates a new array, so the caller's array is left
         // unchanged. A null or empty list is passed through as it is.
         if (includeRegionIdsInOrder != null && includeRegionIdsInOrder.Count > 0 && usedFieldIndexes != null && usedFieldIndexes.Length > 0 && Array.IndexOf(usedFieldIndexes, StoredFileFieldIndex.fldFolder) < 0)
         {
            Array.Resize(ref usedFieldIndexes, usedFieldIndexes.Length + 1);
            usedFieldIndexes[usedFieldIndexes.Length - 1] = StoredFileFieldIndex.fldFolder;
         }

         string sqlCondition = GetKnownTacticalStoredFilesSqlCondition(orm, mustBeEncoded, restrictToFileNamePrefixes, includeRegionIdsInOrder);
         StoredFile[] storedFiles = await StoredFileOrm.FindAllAsync(orm, usedFieldIndexes, sqlCondition, null, -1);
         // Reordering runs only when region ids were requested and the query returned rows.
         if (includeRegionIdsInOrder != null && includeRegionIdsInOrder.Count > 0 && storedFiles.Length > 0)
         {
            HashSet<int> folderIds = new HashSet<int>();
            foreach (StoredFile file in storedFiles)
               folderIds.Add(file.Folder);
            // Restricts the lookup to region folders. Past 2000 distinct folder ids the id list is
            // left out and every region folder is loaded, which still gives correct lookups.
            string personFolderSqlCondition = GetPersonFolderSqlCondition(orm, folderIds, 2000);
            PersonFolder[] personFolders = await PersonFolderOrm.FindAllAsync(orm,
               new[]
               {
                  PersonFolderFieldIndex.fldPersonFolder,
                  PersonFolderFieldIndex.fldPersonOrGroupId
               },
               personFolderSqlCondition, null, -1);

            // Maps a region folder id to its PersonOrGroupId, which the sort compares against
            // includeRegionIdsInOrder. Files whose folder is not a region folder, such as the
            // tactical-video ones, have no entry.
            Dictionary<int, int> personFolderIdToRegionId = new Dictionary<int, int>(personFolders.Length);
            foreach (PersonFolder personFolder in personFolders)
               personFolderIdToRegionId.Add(personFolder.PersonFolderId, personFolder.PersonOrGroupId);
            List<StoredFile> storedFilesInSelectedRegion = new List<StoredFile>();
            List<StoredFile> storedFilesNotInSelectedRegion = new List<StoredFile>();
            foreach (StoredFile storedFile in storedFiles)
            {
               int regionId;
               if (personFolderIdToRegionId.TryGetValue(storedFile.Folder, out regionId))
                  storedFilesInSelectedRegion.Add(storedFile);
               else
                  storedFilesNotInSelectedRegion.Add(storedFile);
            }

            // Ranks each file by the position of its region in includeRegionIdsInOrder, and ranks
            // regions missing from the list after all listed ones. With order [7, 3], region 7
            // gets rank 0, region 3 rank 1 and region 9 rank 2, so files come out 7, 3, 9. Ranks
            // lie between 0 and the list count, so the subtraction cannot overflow. List.Sort is
            // not stable, so files of equal rank may change their relative order.
            storedFilesInSelectedRegion.Sort((fileA,
               fileB) =>
            {
               StoredFile[] storedFileArray = {fileA, fileB};
               int[] numArray = new int[storedFileArray.Length];
               for (int index = 0; index < storedFileArray.Length; ++index)
               {
                  StoredFile storedFile = storedFileArray[index];
                  int val1 = -1;
                  int val;
                  if (personFolderIdToRegionId.TryGetValue(storedFile.Folder, out val))
                     val1 = includeRegionIdsInOrder.IndexOf(val);
                  if (val1 < 0)
                     val1 = includeRegionIdsInOrder.Count;
                  numArray[index] = val1;
               }

               return numArray[0] - numArray[1];
            });
            // The result is a new array: sorted region files first, then the remaining files in
            // query order.
            storedFiles = new StoredFile[storedFiles.Length];
            storedFilesInSelectedRegion.CopyTo(storedFiles, 0);
            storedFilesNotInSelectedRegion.CopyTo(storedFiles, storedFilesInSelectedRegion.Count);
         }
         return storedFiles;
      }

      /// <summary>
      /// Synchronous counterpart of GetKnownTacticalStoredFilesAsync, with the same field handling,
      /// query condition and region ordering; a change to one needs the same change in the other.
      /// </summary>
      public static StoredFile[] GetKnownTacticalStoredFiles(IOrm orm,
         StoredFileFieldIndex[] fieldIndexes, bool mustBeEncoded, IList<string> restrictToFileNamePrefixes, IList<int> includeRegionIdsInOrder)
      {
         StoredFileFieldIndex[] usedFieldIndexes = fieldIndexes;
         if (includeRegionIdsInOrder != null && includeRegionIdsInOrder.Count > 0 && usedFieldIndexes != null && usedFieldIndexes.Length > 0 && Array.IndexOf(usedFieldIndexes, StoredFileFieldIndex.fldFolder) < 0)
         {
            Array.Resize(ref usedFieldIndexes, usedFieldIndexes.Length + 1);
            usedFieldIndexes[usedFieldIndexes.Length - 1] = StoredFileFieldIndex.fldFolder;
         }

         string sqlCondition = GetKnownTacticalStoredFilesSqlCondition(orm, mustBeEncoded, restrictToFileNamePrefixes, includeRegionIdsInOrder);
         StoredFile[] storedFiles = StoredFileOrm.FindAll(orm, usedFieldIndexes, sqlCondition);
         if (includeRegionIdsInOrder != null && includeRegionIdsInOrder.Count > 0 && storedFiles.Length > 0)
         {
            HashSet<int> folderIds = new HashSet<int>();
            foreach (StoredFile file in storedFiles)
               folderIds.Add(file.Folder);
            string personFolderSqlCondition = GetPersonFolderSqlCondition(orm, folderIds, 2000);
            PersonFolder[] personFolders = PersonFolderOrm.FindAll(orm,
               new[]
               {
                  PersonFolderFieldIndex.fldPersonFolder,
                  PersonFolderFieldIndex.fldPersonOrGroupId
               },
               personFolderSqlCondition);

            Dictionary<int, int> personFolderIdToRegionId = new Dictionary<int, int>(personFolders.Length);
            foreach (PersonFolder personFolder in personFolders)
               personFolderIdToRegionId.Add(personFolder.PersonFolderId, personFolder.PersonOrGroupId);
            List<StoredFile> storedFilesInSelectedRegion = new List<StoredFile>();
            List<StoredFile> storedFilesNotInSelectedRegion = new List<StoredFile>();
            foreach (StoredFile storedFile in storedFiles)
            {
               int regionId;
               if (personFolderIdToRegionId.TryGetValue(storedFile.Folder, out regionId))
                  storedFilesInSelectedRegion.Add(storedFile);
               else
                  storedFilesNotInSelectedRegion.Add(storedFile);
            }

            storedFilesInSelectedRegion.Sort((fileA,
               fileB) =>
            {
               StoredFile[] storedFileArray = {fileA, fileB};
               int[] numArray = new int[storedFileArray.Length];
               for (int index = 0; index < storedFileArray.Length; ++index)
               {
                  StoredFile storedFile = storedFileArray[index];
                  int val1 = -1;
                  int val;
                  if (personFolderIdToRegionId.TryGetValue(storedFile.Folder, out val))
                     val1 = includeRegionIdsInOrder.IndexOf(val);
                  if (val1 < 0)
                     val1 = includeRegionIdsInOrder.Count;
                  numArray[index] = val1;
               }

               return numArray[0] - numArray[1];
            });
            storedFiles = new StoredFile[storedFiles.Length];
            storedFilesInSelectedRegion.CopyTo(storedFiles, 0);
            storedFilesNotInSelectedRegion.CopyTo(storedFiles, storedFilesInSelectedRegion.Count);
         }
         return storedFiles;
      }

      /// <summary>
      /// Builds FolderType = Region and adds an IN list of the given ids only when there are at
      /// most maxIdsToList of them, which bounds the length of the generated SQL.
      /// </summary>
      private static string GetPersonFolderSqlCondition(IOrm orm, HashSet<int> personFolderIds, int maxIdsToList)
      {
         SqlBuilder personFolderSqlCondition = orm.CreateSqlBuilder();
         personFolderSqlCondition.AppendNameEqualsValue(PersonFolderFieldIndex.fldFolderType, FPFolderType.Region);
         if (personFolderIds.Count <= maxIdsToList)
            personFolderSqlCondition.AppendAndNameIn(PersonFolderFieldIndex.fldPersonFolder, personFolderIds);
         return personFolderSqlCondition.ToString();
      }

      /// <summary>
      /// Produces ((Folder IN tactical-video folders [AND (prefixes)]) [OR Folder IN region folders
      /// whose PersonOrGroupId is listed]) [AND DateEncodedUTC &lt;&gt; unknown date]. The prefix
      /// test narrows only the tactical-video branch, so region files match whatever their names.
      /// The encoding test applies to both branches.
      /// </summary>
      private static string GetKnownTacticalStoredFilesSqlCondition(IOrm orm, bool mustBeEncoded,
         IList<string> restrictToFileNamePrefixes, IList<int> includeRegionIdsInOrder)
      {
         SqlBuilder knownTacticalStoredFilesSqlCondition = orm.CreateSqlBuilder();
         knownTacticalStoredFilesSqlCondition.Append('(');
         knownTacticalStoredFilesSqlCondition.Append('(');
         knownTacticalStoredFilesSqlCondition.AppendName(StoredFileFieldIndex.fldFolder).Append(" IN ");
         knownTacticalStoredFilesSqlCondition.
               Append("(SELECT ").AppendName(PersonFolderFieldIndex.fldPersonFolder).
               Append("   FROM ").AppendName(PersonFolderMetadata.TableName).
               Append("  WHERE ").AppendNameEqualsValue(PersonFolderFieldIndex.fldFolderType, FPFolderType.TacticalVideo);
         knownTacticalStoredFilesSqlCondition.Append(')');
         // Wrapped in parentheses because the prefix fragment is an OR chain that would otherwise
         // escape the AND.
         string tacticalVideoPrefixCondition = GetTacticalVideoFileNamePrefixSqlCondition(restrictToFileNamePrefixes, orm.CreateSqlBuilder);
         if (!string.IsNullOrEmpty(tacticalVideoPrefixCondition))
            knownTacticalStoredFilesSqlCondition.Append(" AND (").Append(tacticalVideoPrefixCondition).Append(')');
         knownTacticalStoredFilesSqlCondition.Append(')');
         if (includeRegionIdsInOrder != null && includeRegionIdsInOrder.Count > 0)
         {
            knownTacticalStoredFilesSqlCondition.Append(" OR ");
            knownTacticalStoredFilesSqlCondition.AppendName(StoredFileFieldIndex.fldFolder).Append(" IN ");
            knownTacticalStoredFilesSqlCondition.
               Append("(SELECT ").AppendName(PersonFolderFieldIndex.fldPersonFolder).
               Append("   FROM ").AppendName(PersonFolderMetadata.TableName).
               Append("  WHERE ").AppendNameEqualsValue(PersonFolderFieldIndex.fldFolderType, FPFolderType.Region);
            knownTacticalStoredFilesSqlCondition.
               Append("    AND ").AppendNameIn(PersonFolderFieldIndex.fldPersonOrGroupId, includeRegionIdsInOrder);
            knownTacticalStoredFilesSqlCondition.Append(')');
         }
         // Closes the outer group, so the OR of the two folder branches stays inside it and the
         // encoding test below is ANDed with the whole group.
         knownTacticalStoredFilesSqlCondition.Append(')');
         if (mustBeEncoded)
            knownTacticalStoredFilesSqlCondition.Append(" AND ").
               AppendNameNotEqualsValue(StoredFileFieldIndex.fldDateEncodedUTC, FP.UnknownDate);
         return knownTacticalStoredFilesSqlCondition.ToString();
      }
   }
}
