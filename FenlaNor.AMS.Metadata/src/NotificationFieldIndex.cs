/*
 * Names the positions of the nineteen notification fields in the same order as
 * NotificationMetadata's field list, so fldNotification is 0 and fldIsDeletedByRecipient is 18.
 */
using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public enum NotificationFieldIndex
	{
		Notification = 0,
		Type = 1,
		ItemId = 2,
		Recipient = 3,
		Email = 4,
		DateSentUTC = 5,
		Sender = 6,
		Subject = 7,
		Content = 8,
		MessageTemplate = 9,
		Mechanism = 10,
		IsRead = 11,
		DateModifiedUTC = 12,
		ModifiedById = 13,
		ThreadId = 14,
		FirstName = 15,
		LastName = 16,
		IsDeletedBySender = 17,
		IsDeletedByRecipient = 18,
	}
}
