/*
 * Numbers the eleven online-activity fields 0 to 10, in the same order as OnlineActivityMetadata's
 * field list.
 */
using System;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
	public enum OnlineActivityFieldIndex
	{
		PersonId = 0,
		PageId = 1,
		DateTime = 2,
		IPAddress = 3,
		Action = 4,
		AuditItemId = 5,
		KeyValue1 = 6,
		KeyValue2 = 7,
		Text = 8,
		CurrentRoleId = 9,
		CurrentRegionId = 10,
	}
}
