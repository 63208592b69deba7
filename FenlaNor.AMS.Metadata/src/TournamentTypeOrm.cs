/*
 * Runs database work for TournamentType through an IOrm, and adds a role-membership snapshot type
 * and shared conversion helpers. Each operation comes in a sync and an async form, and the shorter
 * overloads forward null as the field list. The typed TournamentTypeFieldIndex lists go through
 * CastFieldIndexToInt, and items are reduced to their RecordData before they reach the ORM. Find
 * has to save the current key, set the requested one, and put the old key back when Select misses.
 * UserContextRoleMember converts to and from RoleMember, and Utilities supplies the list
 * conversions and the Y/N and date text helpers.
 */
using System;
using System.Linq;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
using System.Threading.Tasks;


namespace FenlaNor.AMS.Metadata
{
	public static class TournamentTypeOrm
	{
		/// <summary>
		/// Looks up by id with no field list; the overload below does the key swap.
		/// </summary>
		public static bool Find(this TournamentType item, IOrm orm, int tournamentTypeId, bool mustBeFound)
		{
			return item.Find(orm, tournamentTypeId, mustBeFound, null);
		}

		public static async Task<bool> FindAsync(this TournamentType item, IOrm orm, int tournamentTypeId, bool mustBeFound)
		{
			return await item.FindAsync(orm, tournamentTypeId, mustBeFound, null);
		}

		/// <summary>
		/// On a miss only the key is put back, and other field values stay as Select left them.
		/// Example: an item holding key 5 calls Find(orm, 9, false) and nothing is found, so it
		/// holds key 5 again and the call returns false.
		/// </summary>
		public static bool Find(this TournamentType item, IOrm orm, int tournamentTypeId, bool mustBeFound, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			// The key must be saved before it is overwritten, so that a miss can undo the change.
			int savedTournamentTypeId; item.GetKey(out savedTournamentTypeId);
			item.SetKey(tournamentTypeId);
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;
			else
			{
				item.SetKey(savedTournamentTypeId);
				return false;
			}
		}

		/// <summary>
		/// Same save and restore as Find. While the select is awaited the item already holds
		/// tournamentTypeId, so other code reading the item during the call sees the new key.
		/// </summary>
		public static async Task<bool> FindAsync(this TournamentType item, IOrm orm, int tournamentTypeId, bool mustBeFound, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			int savedTournamentTypeId; item.GetKey(out savedTournamentTypeId);
			item.SetKey(tournamentTypeId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;
			else
			{
				item.SetKey(savedTournamentTypeId);
				return false;
			}
		}

		public static bool Select(this TournamentType item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}

		public static async Task<bool> SelectAsync(this TournamentType item, IOrm orm, bool mustBeFound)
		{
			return await item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads by the key already set on the item and passes the table name "TournamentType". A
		/// null field list reaches the ORM as null, because NullableConvertAll keeps it null.
		/// </summary>
		public static bool Select(this TournamentType item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "TournamentType", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task<bool> SelectAsync(this TournamentType item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return await orm.SelectAsync(item.RecordData, mustBeFound, "TournamentType", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static void AddNew(this TournamentType item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static async Task AddNewAsync(this TournamentType item, IOrm orm)
		{
			await item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Inserts the item's record with the optional field list converted to ints; no status is
		/// returned.
		/// </summary>
		public static void AddNew(this TournamentType item, IOrm orm, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this TournamentType item, IOrm orm, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update(this TournamentType item, IOrm orm)
		{
			return item.Update(orm, null);
		}

		public static async Task<bool> UpdateAsync(this TournamentType item, IOrm orm)
		{
			return await item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// Returns the ORM's bool for the update of the item's record, limited to the given fields
		/// when a list is passed.
		/// </summary>
		public static bool Update(this TournamentType item, IOrm orm, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task<bool> UpdateAsync(this TournamentType item, IOrm orm, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return await orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this TournamentType item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		public static async Task<bool> InsertOrUpdateAsync(this TournamentType item, IOrm orm)
		{
			return await item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// Passes the record and field list to the ORM's insert-or-update and returns its bool.
		/// </summary>
		public static bool InsertOrUpdate(this TournamentType item, IOrm orm, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task<bool> InsertOrUpdateAsync(this TournamentType item, IOrm orm, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return await orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// mustSucceed goes to the ORM unchanged; this method adds no checks of its own.
		/// </summary>
		public static bool Delete(this TournamentType item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static async Task<bool> DeleteAsync(this TournamentType item, IOrm orm, bool mustSucceed)
		{
			return await orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by id without loading the row: a fresh TournamentType gets only its key set, and
		/// its RecordData is what reaches the ORM.
		/// </summary>
		public static bool Delete(IOrm orm, int tournamentTypeId, bool mustSucceed)
		{
			TournamentType item = new TournamentType();
			item.SetKey(tournamentTypeId);
			return item.Delete(orm, mustSucceed);
		}

		public static async Task<bool> DeleteAsync(IOrm orm, int tournamentTypeId, bool mustSucceed)
		{
			TournamentType item = new TournamentType();
			item.SetKey(tournamentTypeId);
			return await item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// The key is the single int TournamentTypeId. GetKey mirrors SetKey through an out
		/// parameter, and Find uses that pair to save and restore the key.
		/// </summary>
		public static void SetKey(this TournamentType item, int tournamentTypeId)
		{
			item.TournamentTypeId = tournamentTypeId;
		}

		public static void GetKey(this TournamentType item, out int tournamentTypeId)
		{
			tournamentTypeId = item.TournamentTypeId;
		}

		/// <summary>
		/// Defaults are no field list, no condition, no ordering and a topLimitCount of -1, and the
		/// call is always non-distinct.
		/// </summary>
		public static TournamentType[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes = null, string sqlCondition = null, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Unlike the sync form, these parameters have no defaults, so callers must pass all four.
		/// </summary>
		public static async Task<TournamentType[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return await FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads rows described by TournamentTypeMetadata.Invariant, then wraps each returned
		/// record with TournamentType.Create; ConvertAll builds the array at once.
		/// </summary>
		public static TournamentType[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return orm.ReadAll(TournamentTypeMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(TournamentType.Create);
		}

		public static async Task<TournamentType[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The parentheses make ConvertAll apply to the awaited records and not to the Task.
			return (await orm.ReadAllAsync(TournamentTypeMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(TournamentType.Create);
		}

		public static int InsertAll(IOrm orm, System.Collections.Generic.IList<TournamentType> items)
		{
			return InsertAll(orm, items, null);
		}

		public static async Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<TournamentType> items)
		{
			return await InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// ConvertAll copies the items' records into an array before the ORM call. A null list
		/// throws ArgumentNullException from Enumerable.Select, and an empty list passes an empty
		/// array. The int the ORM returns is passed back.
		/// </summary>
		public static int InsertAll(IOrm orm, System.Collections.Generic.IList<TournamentType> items, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<TournamentType> items, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return await orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<TournamentType> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static async Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<TournamentType> items)
		{
			return await UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Same record conversion and null-list behaviour as InsertAll; returns the ORM's count.
		/// </summary>
		public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<TournamentType> items, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<TournamentType> items, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return await orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<TournamentType> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static async Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<TournamentType> items)
		{
			return await InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Same record conversion and null-list behaviour as InsertAll, going to the ORM's
		/// insert-or-update for many records.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<TournamentType> items, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<TournamentType> items, System.Collections.Generic.IEnumerable<TournamentTypeFieldIndex> fieldIndexes)
		{
			return await orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Takes no field list, because only whole records are passed for deletion.
		/// </summary>
		public static int DeleteAll(IOrm orm, System.Collections.Generic.IList<TournamentType> items)
		{
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static async Task<int> DeleteAllAsync(IOrm orm, System.Collections.Generic.IList<TournamentType> items)
		{
			return await orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// Each enum member's value becomes its int field position; a member with value 2 becomes
		/// 2.
		/// </summary>
		static int CastFieldIndexToInt(TournamentTypeFieldIndex index) { return (int)index; }
		/// <summary>
		/// Method group handed to ConvertAll to pull each item's record.
		/// </summary>
		static RecordData GetRecordData(TournamentType item) { return item.RecordData; }
	}

	/// <summary>
	/// Read-only snapshot of a role membership: every field is readonly and set once by the
	/// constructor. It converts to and from the settable RoleMember.
	/// </summary>
	public sealed class UserContextRoleMember
	{

		public readonly int RoleMembershipId;
		public readonly int PersonId;
		public readonly int RegionId;
		public readonly int RoleId;
		public readonly DateTime DateStartCentral;
		public readonly DateTime DateEndCentral;
		public UserContextRoleMember(int roleMembershipId, int personId, int regionId, int roleId, DateTime dateStartCentral, DateTime dateEndCentral)
		{
			this.RoleMembershipId = roleMembershipId;
			this.PersonId = personId;
			this.RegionId = regionId;
			this.RoleId = roleId;
			this.DateStartCentral = dateStartCentral;
			this.DateEndCentral = dateEndCentral;
		}
		/// <summary>
		/// A null roleMember throws NullReferenceException when its first property is read.
		/// </summary>
		public static UserContextRoleMember FromRoleMember(RoleMember roleMember)
		{
			return new UserContextRoleMember(roleMember.RoleMembershipId, roleMember.PersonId, roleMember.RegionId, roleMember.RoleId, roleMember.DateStartCentral, roleMember.DateEndCentral);
		}
		/// <summary>
		/// Builds a new RoleMember on each call, so changes to the result never reach this
		/// instance.
		/// </summary>
		public RoleMember ToRoleMember()
		{
			return new RoleMember()
			{
				DateEndCentral = this.DateEndCentral,
				DateStartCentral = this.DateStartCentral,
				PersonId = this.PersonId,
				RegionId = this.RegionId,
				RoleId = this.RoleId,
				RoleMembershipId = this.RoleMembershipId
			};
		}
		/// <summary>
		/// The result keeps the input's length and order. A null array throws at Length, and a null
		/// element throws inside FromRoleMember.
		/// </summary>
		public static UserContextRoleMember[] FromRoleMembers(RoleMember[] roleMembers)
		{
			var result = new UserContextRoleMember[roleMembers.Length];
			for (int i = 0; i < roleMembers.Length; ++i)
			{
				result[i] = FromRoleMember(roleMembers[i]);
			}
			return result;
		}
		/// <summary>
		/// The validity window runs ten years either side of the current UTC time: called in year
		/// Y, it spans Y-10 to Y+10. Region -1 and role 9 are passed as literals.
		/// </summary>
		public static UserContextRoleMember CreateFullAccess()
		{
			DateTime utcNow = DateTime.UtcNow;
			return new UserContextRoleMember(FP.UnknownId, FP.UnknownId, -1, 9, utcNow.AddYears(-10), utcNow.AddYears(10));
		}
		/// <summary>
		/// All four ids and both dates come from the UnknownId and UnknownDate constants.
		/// </summary>
		public static UserContextRoleMember CreateUnknown()
		{
			return new UserContextRoleMember(FP.UnknownId, FP.UnknownId, FP.UnknownId, FP.UnknownId, FP.UnknownDate, FP.UnknownDate);
		}
	}
	static class Utilities
	{
		/// <summary>
		/// Null data throws ArgumentNullException first. Data whose InvariantMetadata is not the
		/// given metadata, as compared by !=, throws ArgumentException.
		/// </summary>
		public static void ValidateRecordData(RecordData data, RecordInvariantMetadata invariantMetadata)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			if (data.InvariantMetadata != invariantMetadata)
			{
				throw new ArgumentException("Incompatible record type", "data");
			}
		}
		/// <summary>
		/// A null source stays null, so optional field lists pass through unchanged. Otherwise
		/// Select projects lazily, and the converter runs only when the ORM enumerates the result.
		/// </summary>
		public static System.Collections.Generic.IEnumerable<To> NullableConvertAll<From, To>(this System.Collections.Generic.IEnumerable<From> from, Func<From, To> converter)
		{
			return (from == null) ? null : from.Select(converter);
		}
		/// <summary>
		/// Runs the projection at once into an array. An empty source gives an empty array, and a
		/// null source throws ArgumentNullException from Select.
		/// </summary>
		public static To[] ConvertAll<From, To>(this System.Collections.Generic.IEnumerable<From> from, Func<From, To> converter)
		{
			return from.Select(converter).ToArray();
		}
		public static string WrapBooleanAsString(bool value)
		{
			return value ? "Y" : "N";
		}
		/// <summary>
		/// Only the exact text "N" gives false; null, empty, lower-case "n" and any other text give
		/// true. UnwrapBooleanAsString(null) is true.
		/// </summary>
		public static bool UnwrapBooleanAsString(string value)
		{
			return value != "N";
		}
		/// <summary>
		/// Uses the invariant culture's general format, which drops fractions of a second, so a
		/// round trip through UnwrapDateTimeAsString matches only to the whole second.
		/// </summary>
		public static string WrapDateTimeAsString(DateTime value)
		{
			return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Parses with the invariant culture first, so text from WrapDateTimeAsString succeeds on
		/// the first try. Text that only the current culture's format accepts gets a second try.
		/// Null, empty or unparseable text returns UnknownDate and never throws.
		/// </summary>
		public static DateTime UnwrapDateTimeAsString(string value)
		{
			DateTime result;
			if (!string.IsNullOrEmpty(value) && (DateTime.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result)
				|| DateTime.TryParse(value, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out result)))
			{
				return result;
			}
			return FP.UnknownDate;
		}
	}
}
