/*
 * Builds and stores playlist audit records. GetAuditPlaylist maps the action to a verb and
 * composes text from the stored file's name and ID. AuditPlaylist takes one ID from the audit
 * counter via GetNextNumber, then inserts the record through AuditOrm.
 */
using System;
using FenlaNor.AMS.Metadata;


namespace FenlaNor.AMS.AMSData
{
	public static class AuditHelper
	{
		public static Audit GetAuditPlaylist (IDataAccess dataAccess,
			int userId,
			int regionId,
			int roleId,
			StoredFile playlistStoredFile,
			AuditType auditType,
			AuditAction auditAction,
			int rowCountIfKnown,
			string userHostAddress)
		{
			string actionDescription;

			// Only Add, View, Edit and Delete are accepted; any other action throws before
			// anything is built.
			switch (auditAction)
			{
				case AuditAction.Add: actionDescription = "Created"; break;
				case AuditAction.View: actionDescription = "Viewed"; break;
				case AuditAction.Edit: actionDescription = "Updated"; break;
				case AuditAction.Delete: actionDescription = "Deleted"; break;
				default: throw new ArgumentOutOfRangeException("auditAction", "Unexpected action = "+auditAction);
			}

			string auditText = string.Format("{0} Playlist: {1} ({2})",
				actionDescription, playlistStoredFile.FileName, playlistStoredFile.StoredFileId);
			// Negative counts omit the suffix while zero is shown, e.g. "Updated Playlist: name
			// (42) - 0 Rows".
			if (rowCountIfKnown >= 0)
			{
				auditText += " - "+rowCountIfKnown+ " Rows";
			}

			return new Audit()
			{
				AuditItem = auditType,
				IPAddress = userHostAddress,
				Action = auditAction,
				Text = auditText,
				PersonId = userId,
				KeyValue1 = playlistStoredFile.StoredFileId,
				RegionId = regionId,
				RoleId = roleId
			};
		}

		public static void AuditPlaylist (IDataAccess dataAccess,
			int userId,
			int regionId,
			int roleId,
			StoredFile playlistStoredFile,
			AuditType auditType,
			AuditAction auditAction,
			int rowCountIfKnown,
			string userHostAddress)
		{
			Audit audit = GetAuditPlaylist (dataAccess, userId, regionId, roleId, playlistStoredFile, auditType, auditAction, rowCountIfKnown, userHostAddress);
			// The ID must be assigned before the insert, since the record is added with whatever
			// AuditId it holds.
			audit.AuditId = dataAccess.GetNextNumber(AutoNumberType.Audit, 1);
			AuditOrm.AddNew (audit, dataAccess.Orm);
		}
	}
}
