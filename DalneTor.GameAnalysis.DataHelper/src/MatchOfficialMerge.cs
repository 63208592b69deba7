/*
 * Reassigns rows in tblMatchOfficial from one official to another, optionally only within a given
 * set of matches. It first reads the rows of the source official and the rows of the target
 * official. It then deletes each source row whose match and role the target official already
 * holds, inside a transaction. Last, it runs an UPDATE with the same filter, which moves the
 * remaining source rows to the target official. The delete has to come first, because otherwise
 * the update would give the target official a second row for the same match and role.
 */
using System;
using System.Collections.Generic;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
    /// <summary>
    /// MatchOfficialMerge 管理比賽官員資料的合併
    /// </summary>
    internal static class MatchOfficialMerge
    {
        public static void MergeOfficials(DBDatabase db,
            int fromOfficialId, int toOfficialId, int[] matchIds)
        {
            SqlBuilder sql = db.CreateSqlBuilder();

            // Only the first element is checked. An array such as {0} or {-1} counts as no filter,
            // so the official is merged across every match.
            bool hasMatchIds = (matchIds != null)
                    && (matchIds.Length > 0)
                    && (matchIds[0] > 0);

            // The one SqlBuilder is reused for three statements, so its text is cleared before
            // each one is built.
            sql.Length = 0;
            if (hasMatchIds)
            {
                // The match filter is followed by AND, so the official condition that comes next
                // joins it.
                sql.AppendNameIn(MatchOfficialFieldIndex.fldMatch, matchIds);
                sql.AppendAnd();
            }
            sql.AppendNameEqualsValue(MatchOfficialFieldIndex.fldOfficial, fromOfficialId);

            // 找到本來 fromOfficialId 記錄，找 toOfficialId 有相同的記錄，
            // 若已存在，表示會違反 tblMatchOfficial 的 Primary Key 的定義，則需要先清除
            MatchOfficial[] fromOfficials = MatchOfficialOrm.FindAll(db.Orm,
                new MatchOfficialFieldIndex[]
                {
                    MatchOfficialFieldIndex.fldMatch,
                    MatchOfficialFieldIndex.fldRole,
                    MatchOfficialFieldIndex.fldOfficial,
                },
                sql.ToString(), null, -1);

            // When the source official has no rows, the target lookup and the delete are skipped,
            // and the UPDATE still runs but matches nothing.
            if (fromOfficials.Length > 0)
            {
                sql.Length = 0;
                // The target query is not limited by matchIds. Overlap is found in memory by
                // MatchId, so only matches already in fromOfficials count.
                sql.AppendNameEqualsValue(MatchOfficialFieldIndex.fldOfficial, toOfficialId);
                MatchOfficial[] toOfficials = MatchOfficialOrm.FindAll(db.Orm,
                    new MatchOfficialFieldIndex[]
                    {
                        MatchOfficialFieldIndex.fldMatch,
                        MatchOfficialFieldIndex.fldRole,
                        MatchOfficialFieldIndex.fldOfficial,
                    },
                    sql.ToString(), null, -1);

                // 找到有重疊的記錄，若有，則先刪除。
                List<MatchOfficial> deletedMatchOfficials = new List<MatchOfficial>();
                foreach (MatchOfficial oldMatchOfficial in fromOfficials)
                {
                    // Array.Find returns null when no target row shares both MatchId and RoleId.
                    // For example, source rows (match 10, role 2) and (match 11, role 1) against a
                    // target row (match 10, role 2) mark only the first for deletion.
                    if (Array.Find(toOfficials,
                        delegate (MatchOfficial mp)
                        {
                            return mp.MatchId == oldMatchOfficial.MatchId
                                && mp.RoleId == oldMatchOfficial.RoleId;
                        }) != null)
                    {
                        deletedMatchOfficials.Add(oldMatchOfficial);
                    }
                }

                // A transaction is opened only when there is something to delete.
                if (deletedMatchOfficials.Count > 0)
                {
                    // 將之刪除。
                    using (RecordDataDBTransaction trans = RecordDataDB.PrepareTransaction(db))
                    {
                        MatchOfficialOrm.DeleteAll(trans, deletedMatchOfficials);
                        trans.Commit();
                    }
                }
            }

            // The WHERE clause is rebuilt exactly as in the first query. This way the UPDATE
            // selects the same source rows, minus the ones just deleted.
            sql.Length = 0;  
            sql.Append("UPDATE ").AppendName("tblMatchOfficial").Append(" SET");
            sql.Append(' ').AppendName(MatchOfficialFieldIndex.fldOfficial)
                .Append('=').AppendValue(toOfficialId);
            sql.Append(" WHERE ");
            
            if (hasMatchIds)
            {
                sql.AppendNameIn(MatchOfficialFieldIndex.fldMatch, matchIds);
                sql.AppendAnd();
            }
            sql.AppendNameEqualsValue(MatchOfficialFieldIndex.fldOfficial, fromOfficialId);

            db.Execute(sql.ToString());
        }
    }
}
