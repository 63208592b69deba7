/*
 * Counts unread push notifications per recipient with one grouped query and returns them in a map
 * already holding every requested id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Notification counts.
    /// </summary>
    public static class NotificationDB
    {
        /// <summary>
        /// Per recipient, the number of push notifications neither read nor deleted by the
        /// recipient. Every requested id gets an entry, 0 when it has none.
        /// </summary>
        public static Dictionary<int, int> GetUnreadPushNotificationCountByPersonIds(DBDatabase db, IList<int> personIds)
        {
            var result = new Dictionary<int, int>();
            // Seeding zeros gives persons without matching rows an entry; a repeated id only
            // overwrites the same key.
            foreach (int personId in personIds)
            {
                result[personId] = 0;
            }

            SqlBuilder sb = db.CreateSqlBuilder();
            // The count is aliased COUNT so the row loop can read it by that name.
            sb.Append("SELECT ").AppendName(NotificationFieldIndex.fldRecipient).Append(", COUNT(*) AS COUNT");
            sb.Append("  FROM ").AppendName("tblNotification");
            sb.Append(" WHERE ").AppendNameIn(NotificationFieldIndex.fldRecipient, personIds);
            sb.Append("   AND ").AppendNameEqualsValue(NotificationFieldIndex.fldIsRead, false);
            sb.Append("   AND ").AppendNameEqualsValue(NotificationFieldIndex.fldIsDeletedByRecipient, false);
            // Only the push mechanism is counted; other delivery mechanisms are left out.
            sb.Append("   AND ").AppendNameEqualsValue(NotificationFieldIndex.fldMechanism, (int)NotificationMechanism.PushNotification);
            sb.Append(" GROUP BY ").AppendName(NotificationFieldIndex.fldRecipient);
            DataTable dataTable = db.OpenDataTable(sb.ToString());
            foreach (DataRow dr in dataTable.Rows)
            {
                // Convert.ToInt32 accepts whatever integer type the provider returns; a recipient
                // with three matching rows maps to 3.
                result[Convert.ToInt32(dr[NotificationFieldIndex.fldRecipient.ToString()])] = Convert.ToInt32(dr["COUNT"]);
            }
            // The table is closed only after all its rows are copied into result.
            db.CloseDataTable(dataTable);
            return result;
        }
    }
}
