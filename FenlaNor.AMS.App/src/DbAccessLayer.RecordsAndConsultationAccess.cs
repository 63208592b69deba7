/*
 * Implements record persistence and consultation queries for DbAccessLayer on top of _db, which
 * addresses tables by integer index. The generic methods find a RecordData's table by locating its
 * invariant metadata in DbMetadata.InvariantTables and build its key from the leading primary-key
 * fields, then call _db to add, update, delete or find. Batch methods either count per-record
 * successes or pass the whole array to _db in one call. Typed accessors filter fixed table indexes
 * with in-memory predicates. Consultation reads narrow results by permitted security levels and
 * drafts, and, when GetRestrictTests asks for it, by the membership check in GetSecurityJoin.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App
{
	public sealed partial class DbAccessLayer
	{
		public AssessmentFieldPerson[] GetAssessmentFieldPersonsByPersonIds(ICollection<int> personIds)
		{
			// A hash set gives constant-time lookups in the predicate, which runs once for each
			// row of the table.
			HashSet<int> personIdsHashSet = new HashSet<int>(personIds);
			return _db.GetItems(46, AssessmentFieldPerson.Create, (AssessmentFieldPerson x) => personIdsHashSet.Contains(x.PersonId));
		}

		public AssessmentFieldPerson[] GetAssessmentFieldPersonsByPersonId(int personId)
		{
			return _db.GetItems(46, AssessmentFieldPerson.Create, (AssessmentFieldPerson x) => x.PersonId == personId);
		}

		public void AddAssessmentFieldPerson(AssessmentFieldPerson value)
		{
			_db.AddItem(46, value.RecordData);
		}

		public void UpdateAssessmentFieldPerson(AssessmentFieldPerson value)
		{
			_db.UpdateItem(46, value.RecordData, null);
		}

		public bool DeleteAssessmentFieldPerson(AssessmentFieldPerson value)
		{
			// The key is built as AssessmentId then Id, in that order.
			return _db.DeleteItem(46, new object[2] { value.AssessmentId, value.Id });
		}

		public bool Delete(RecordData data, bool mustSucceed)
		{
			// The table and key come from the record itself, so any RecordData with registered
			// metadata can be deleted here.
			int tableIndex = GetTableIndex(data.InvariantMetadata);
			object[] key = GetKey(data);
			return _db.DeleteItem(tableIndex, key);
		}

		public int DeleteAll(IList<RecordData> data)
		{
			if (data.Count > 0)
			{
				// Every record is sent to the first record's table, so the list must hold records
				// of a single table. An empty list returns 0 without calling _db.
				int tableIndex = GetTableIndex(data[0].InvariantMetadata);
				// This is all-or-nothing: success reports data.Count and failure reports 0. It
				// never returns a partial count.
				if (!_db.DeleteItems(tableIndex, data.ToArray()))
				{
					return 0;
				}
				return data.Count;
			}
			return 0;
		}

		public bool Update(RecordData data, IEnumerable<int> metadataFieldIndexes)
		{
			bool result = true;
			// Any exception is turned into false, so callers see failure only through the return
			// value.
			try
			{
				// A null index list passes null to UpdateItem.
				int[] metadataFieldIndexes2 = ((metadataFieldIndexes == null) ? null : metadataFieldIndexes.ToArray());
				int tableIndex = GetTableIndex(data.InvariantMetadata);
				GetKey(data);
				_db.UpdateItem(tableIndex, data, metadataFieldIndexes2);
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		public int UpdateAll(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes)
		{
			int num = 0;
			foreach (RecordData datum in data)
			{
				// Counts successes only. For example, three records where one update throws give
				// 2.
				num += ((Update(datum, metadataFieldIndexes) ? 1 : 0));
			}
			return num;
		}

		public int InsertAll(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes)
		{
			int result = 0;
			try
			{
				if (metadataFieldIndexes != null)
				{
					_ = metadataFieldIndexes.ToArray();
				}
				if (data.Count > 0)
				{
					int tableIndex = GetTableIndex(data.First().InvariantMetadata);
					// The batch is added in one call, so the result is either the full count or 0.
					// Any exception, including one from an empty metadata lookup, also yields 0.
					result = (_db.AddItems(tableIndex, data.ToArray()) ? data.Count : 0);
				}
			}
			catch (Exception)
			{
				result = 0;
			}
			return result;
		}

		public bool InsertOrUpdate(RecordData data, IEnumerable<int> metadataFieldIndexes)
		{
			// Select writes the stored values into the record it is given, so it receives
			// data.Clone() rather than the caller's record. With mustBeFound false, a missing row
			// gives false instead of throwing. Insert rejects a non-null index list, so a new
			// record with indexes given returns false.
			if (Select(data.Clone(), mustBeFound: false, data.InvariantMetadata.Name, metadataFieldIndexes))
			{
				return Update(data, metadataFieldIndexes);
			}
			return Insert(data, metadataFieldIndexes);
		}

		public int InsertOrUpdateAll(IList<RecordData> data, IEnumerable<int> metadataFieldIndexes)
		{
			int num = 0;
			foreach (RecordData datum in data)
			{
				num += ((InsertOrUpdate(datum, metadataFieldIndexes) ? 1 : 0));
			}
			return num;
		}

		/// <summary>
		/// Identity factory, passed where _db expects a create delegate, so rows are returned as
		/// plain RecordData.
		/// </summary>
		private static RecordData CreateRecordData(RecordData data)
		{
			return data;
		}

		public bool Select(RecordData data, bool mustBeFound, string itemName, IEnumerable<int> metadataFieldIndexes)
		{
			// A null index list means every field is copied. With {0, 3}, only fields 0 and 3 are
			// overwritten in data.
			int[] fieldIndexes = ((metadataFieldIndexes == null) ? null : metadataFieldIndexes.ToArray());
			int tableIndex = GetTableIndex(data.InvariantMetadata);
			object[] key = GetKey(data);
			RecordData recordData = _db.FindItem(tableIndex, CreateRecordData, key);
			if (recordData == null)
			{
				if (mustBeFound)
				{
					// Reached only when the key lookup fails and the caller required a match.
					throw new Exception();
				}
				return false;
			}
			for (int i = 0; i < data.InvariantMetadata.Fields.Count; i++)
			{
				if (fieldIndexes == null || fieldIndexes.Contains(i))
				{
					data.SetValue(i, recordData.GetValue(i));
				}
			}
			return true;
		}

		public RecordData[] ReadAll(RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			if (!string.IsNullOrEmpty(sqlCondition))
			{
				throw new NotSupportedException("SQL condition not supported");
			}
			if (distinct)
			{
				throw new NotSupportedException("Distinct not supported");
			}
			// Ordering and the row limit are applied in memory after the table has been read.
			RecordData[] items = _db.GetItems(GetTableIndex(invariantMetadata), CreateRecordData, null);
			items = OrderByHelper.OrderBy(items, (RecordData item) => item, orderByFieldIndexes, (int fieldIndex) => fieldIndex).ToArray();
			// A topLimitCount of 0 or less means no limit. For 10, the first 10 rows after sorting
			// are kept.
			if (topLimitCount > 0)
			{
				items = items.Take(topLimitCount).ToArray();
			}
			return items;
		}

		public bool Insert(RecordData data, IEnumerable<int> metadataFieldIndexes)
		{
			bool result = true;
			try
			{
				if (metadataFieldIndexes != null)
				{
					// Partial-field inserts are refused, and the catch below turns this into a
					// false result.
					throw new NotSupportedException();
				}
				int tableIndex = GetTableIndex(data.InvariantMetadata);
				GetKey(data);
				_db.AddItem(tableIndex, data);
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Assumes the primary-key fields are the first FieldCount fields of the record. With
		/// FieldCount 2, the key is the values at indexes 0 and 1.
		/// </summary>
		private static object[] GetKey(RecordData data)
		{
			object[] array = new object[data.InvariantMetadata.PrimaryKey.FieldCount];
			for (int i = 0; i < data.InvariantMetadata.PrimaryKey.FieldCount; i++)
			{
				array[i] = data.GetValue(i);
			}
			return array;
		}

		private static int GetTableIndex(RecordInvariantMetadata invariantMetadata)
		{
			// Metadata not found in InvariantTables gives -1, and that value is passed on to _db
			// as the table index.
			return Array.IndexOf(DbMetadata.InvariantTables, invariantMetadata);
		}

		public IList<SCPersonSessionHistory> GetSCPersonSessionHistoriesByPersonSessionIds(SCPersonSessionHistoryFieldIndex[] fieldIndexes, ICollection<int> personSessionIds)
		{
			return _db.GetItems(84, SCPersonSessionHistory.Create, (SCPersonSessionHistory x) => personSessionIds.Contains(x.PersonSessionId));
		}

		public IList<SCGroupCalendar> GetGroupCalendars()
		{
			return _db.GetItems(47, SCGroupCalendar.Create, null);
		}

		public SCGroupCalendar GetGroupCalendar(int id)
		{
			return _db.FindItem(47, SCGroupCalendar.Create, new object[] { id });
		}

		public SCGroupCalendar[] GetGroupCalendarsByGroupCalendarIds(SCGroupCalendarFieldIndex[] fieldIndexes, ICollection<int> groupCalendarIds)
		{
			return GetItemsByPrimaryKeyIds(groupCalendarIds, 47, SCGroupCalendar.Create, (SCGroupCalendar x) => x.SCGroupCalendarId);
		}

		public SCGroupCalendar2RoleMember[] FindAllByRoleMembershipId(SCGroupCalendar2RoleMemberFieldIndex[] fieldIndexes, int roleMembershipId, bool viewAccess, bool editOwnAccess, bool editAllAccess)
		{
			// A row matches when it has the membership id and grants at least one of the requested
			// access kinds. If all three flags are false, nothing matches.
			return _db.GetItems(99, SCGroupCalendar2RoleMember.Create, (SCGroupCalendar2RoleMember x) => x.RoleMembershipId == roleMembershipId && ((viewAccess && x.CanViewAll) || (editOwnAccess && x.CanEditOwn) || (editAllAccess && x.CanEditAll)));
		}

		public Consultation[] GetConsultationsByPersonId(SiteParametersContext store, int personId)
		{
			int[] permittedSecurityLevels = InjuryCode.PermittedSecurityLevels(store);
			// With no permitted security level, no consultation could pass the filter, so the
			// table is not scanned.
			if (permittedSecurityLevels.Length == 0)
			{
				return new Consultation[0];
			}
			return _db.GetItems(51, Consultation.Create, (Consultation x) => x.PersonId == personId && permittedSecurityLevels.Contains(x.SecurityLevel));
		}

		public Consultation[] GetAccessibleConsultationsByPersonId(UserContextRoleMember roleMember, int personId, SiteParametersContext store)
		{
			// Drafts and consultations above the permitted security levels are always excluded.
			// The membership check is added only when restriction applies.
			bool restrictTests = GetRestrictTests(store, roleMember.RegionId);
			HashSet<int> permittedSecurityLevels = new HashSet<int>(InjuryCode.PermittedSecurityLevels(store));
			if (restrictTests)
			{
				// The membership lists are loaded once, outside the predicate, so every
				// consultation row reuses them instead of querying per row.
				RoleMember[] allRoleMembers = GetRoleMembers();
				GroupMember[] allGroupMembers = GetGroupMembers();
				GroupMember[] myGroupMembers = GetGroupMembersByRoleMembershipId(roleMember.RoleMembershipId);
				int[] region = RegionManager.GetCache(new AMSDataAccessDal(this).Orm).AccessibleRegionIds(roleMember.RegionId, false, true);
				RoleMember[] roleMembers = GetRoleMembersByRegionIds(region);
				// Fields 2 and 5 of the consultation record are used as the person and date
				// fields, and the same record serves both checks.
				return _db.GetItems(51, Consultation.Create, (Consultation x) => x.PersonId == personId && permittedSecurityLevels.Contains(x.SecurityLevel) && !x.IsDraft && GetSecurityJoin(x.RecordData, roleMember.RegionId, roleMember.PersonId, store, 2, 5, x.RecordData, allRoleMembers, allGroupMembers, myGroupMembers, roleMembers));
			}
			return _db.GetItems(51, Consultation.Create, (Consultation x) => x.PersonId == personId && permittedSecurityLevels.Contains(x.SecurityLevel) && !x.IsDraft);
		}

		public Consultation[] GetAccessibleConsultationsByMedicalEventId(UserContextRoleMember roleMember, int medicalEventId, SiteParametersContext store)
		{
			// Same filtering as GetAccessibleConsultationsByPersonId, but keyed on MedicalEventId
			// instead of PersonId.
			bool restrictTests = GetRestrictTests(store, roleMember.RegionId);
			HashSet<int> permittedSecurityLevels = new HashSet<int>(InjuryCode.PermittedSecurityLevels(store));
			if (restrictTests)
			{
				RoleMember[] allRoleMembers = GetRoleMembers();
				GroupMember[] allGroupMembers = GetGroupMembers();
				GroupMember[] myGroupMembers = GetGroupMembersByRoleMembershipId(roleMember.RoleMembershipId);
				int[] region = RegionManager.GetCache(new AMSDataAccessDal(this).Orm).AccessibleRegionIds(roleMember.RegionId, false, true);
				RoleMember[] roleMembers = GetRoleMembersByRegionIds(region);
				return _db.GetItems(51, Consultation.Create, (Consultation x) => x.MedicalEventId == medicalEventId && permittedSecurityLevels.Contains(x.SecurityLevel) && !x.IsDraft && GetSecurityJoin(x.RecordData, roleMember.RegionId, roleMember.PersonId, store, 2, 5, x.RecordData, allRoleMembers, allGroupMembers, myGroupMembers, roleMembers));
			}
			return _db.GetItems(51, Consultation.Create, (Consultation x) => x.MedicalEventId == medicalEventId && permittedSecurityLevels.Contains(x.SecurityLevel) && !x.IsDraft);
		}

		/// <summary>
		/// Restriction is lifted only when the site lets members see everything within a region and
		/// regionId is -1. Every other combination restricts.
		/// </summary>
		public static bool GetRestrictTests(SiteParametersContext store, int regionId)
		{
			bool result = false;
			if (store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership)
			{
				if (regionId != -1)
				{
					result = true;
				}
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Starts with whether the record's person is the caller, then ORs in two optional
		/// widenings. Every membership is tested against the record's own date using DateEndCentral
		/// &gt;= date, so a membership ending exactly on that date still counts and one ending the
		/// day before does not.
		/// </summary>
		public static bool GetSecurityJoin(RecordData personCheckRecordData, int regionId, int personId, SiteParametersContext store, int personFieldIndex, int dateFieldIndex, RecordData dateCheckRecordData, IList<RoleMember> allRoleMembers, IList<GroupMember> allGroupMembers, IList<GroupMember> myGroupMembers, IList<RoleMember> roleMembers)
		{
			bool result = false;
			bool flag = false;
			bool canSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership;
			if (canSeeAllWithinRegionWithoutMembership)
			{
				flag = true;
			}
			else
			{
				// Group-based visibility is always on when region-wide visibility is on. Otherwise
				// it follows the group-members assessment setting.
				flag = store.AssetId_Assessments_CanViewGroupMembersAssessments;
			}
			result = personCheckRecordData.GetInt32(personFieldIndex) == personId;
			if (canSeeAllWithinRegionWithoutMembership)
			{
				// Region widening allows any person in the supplied regional role members whose
				// membership was still active at the record date.
				HashSet<int> hashSet = new HashSet<int>(roleMembers.Where((RoleMember z) => z.DateEndCentral >= dateCheckRecordData.GetDateTime(dateFieldIndex)).Select((RoleMember z) => z.PersonId).ToList());
				result |= hashSet.Contains(personCheckRecordData.GetInt32(personFieldIndex));
			}
			if (flag)
			{
				// The caller's active group memberships are expanded through
				// GroupManagerDal.AccessibleGroupIds. Members active in any of those groups are
				// then mapped to role memberships and on to person ids, and the record passes if
				// its person is among them.
				List<GroupMember> list = myGroupMembers.Where((GroupMember z) => z.DateEndCentral >= dateCheckRecordData.GetDateTime(dateFieldIndex)).ToList();
				HashSet<int> descendantGroupIds = new HashSet<int>(GroupManagerDal.AccessibleGroupIds(list.Select((GroupMember z) => z.GroupId).Distinct().ToArray(), false, true));
				List<GroupMember> list2 = allGroupMembers.Where((GroupMember z) => z.DateEndCentral >= dateCheckRecordData.GetDateTime(dateFieldIndex) && descendantGroupIds.Contains(z.GroupId)).ToList();
				HashSet<int> allRestrictedRoleMembershipIds = new HashSet<int>(list2.Select((GroupMember z) => z.RoleMembershipId).ToList());
				HashSet<int> hashSet2 = new HashSet<int>(allRoleMembers.Where((RoleMember z) => z.DateEndCentral >= dateCheckRecordData.GetDateTime(dateFieldIndex) && allRestrictedRoleMembershipIds.Contains(z.RoleMembershipId)).Select((RoleMember z) => z.PersonId)
					.ToList());
				result |= hashSet2.Contains(personCheckRecordData.GetInt32(personFieldIndex));
			}
			return result;
		}

		public Consultation[] GetConsultations()
		{
			// Passes a null filter and applies no security-level or draft filtering, unlike the
			// other consultation queries.
			return _db.GetItems(51, Consultation.Create, null);
		}
	}
}
