/*
 * Provides typed access to stored records held in RecordData objects, plus two plain data holders
 * for a scheduler display. PersonMedicalAlertOrm sends single-item and batch reads and writes for
 * PersonMedicalAlert through an IOrm. Its enum field lists are turned into int lists with
 * CastFieldIndexToInt, and each sync method has an async twin that takes the same path with the
 * awaited IOrm call. Conversation and ConversationHistory each wrap one RecordData and map each
 * property to a fixed column position. SchedulerElement and SchedulerElementGroup only carry
 * values, with groups holding arrays of elements and sortable by name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
	public static class PersonMedicalAlertOrm
	{
		#region Find Functions

		/// <summary>
		/// The shorter overloads pass null for the field list, and IOrm decides what a null list
		/// means.
		/// </summary>
		public static bool Find(this PersonMedicalAlert item, IOrm orm, int personMedicalAlertId, bool mustBeFound)
		{
			return Find(item, orm, personMedicalAlertId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this PersonMedicalAlert item, IOrm orm, int personMedicalAlertId, bool mustBeFound)
		{
			return FindAsync(item, orm, personMedicalAlertId, mustBeFound, null);
		}

		/// <summary>
		/// The current key is saved before the requested id is set, and it is put back only when
		/// Select returns false. A failed lookup therefore leaves the item's key as it was.
		/// Example: the item holds key 5, Find(orm, 9, false, null) finds no row 9, so the key
		/// returns to 5 and false comes back. Only the key is restored; this method does nothing to
		/// the other columns.
		/// </summary>
		public static bool Find(this PersonMedicalAlert item, IOrm orm, int personMedicalAlertId, bool mustBeFound,
			IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			int savedPersonMedicalAlertId;
			item.GetKey(out savedPersonMedicalAlertId);

			item.SetKey(personMedicalAlertId);

			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedPersonMedicalAlertId);

			return false;
		}

		/// <summary>
		/// Follows the same save, set and restore order as Find. The item's key is written before
		/// the await and may be written again after it, so other code should not touch the key
		/// while the task is pending.
		/// </summary>
		public static async Task<bool> FindAsync(this PersonMedicalAlert item, IOrm orm, int personMedicalAlertId, bool mustBeFound,
			IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			int savedPersonMedicalAlertId;
			item.GetKey(out savedPersonMedicalAlertId);

			item.SetKey(personMedicalAlertId);

			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedPersonMedicalAlertId);

			return false;
		}
		
		#endregion

		#region Select Functions

		public static bool Select(this PersonMedicalAlert item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this PersonMedicalAlert item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Find calls this right after SetKey, so it serves as a lookup by the key currently held
		/// in item. The table name is the literal "PersonMedicalAlert" rather than a value taken
		/// from metadata.
		/// </summary>
		public static bool Select(this PersonMedicalAlert item, IOrm orm, bool mustBeFound, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "PersonMedicalAlert", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this PersonMedicalAlert item, IOrm orm, bool mustBeFound, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "PersonMedicalAlert", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region AddNew Functions

		public static void AddNew(this PersonMedicalAlert item, IOrm orm)
		{
			AddNew(item, orm, null);
		}
		
		public static Task AddNewAsync(this PersonMedicalAlert item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Returns nothing. Unlike Update and InsertOrUpdate, there is no bool result for the
		/// caller to check.
		/// </summary>
		public static void AddNew(this PersonMedicalAlert item, IOrm orm, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		public static async Task AddNewAsync(this PersonMedicalAlert item, IOrm orm, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region Update Functions

		public static bool Update(this PersonMedicalAlert item, IOrm orm)
		{
			return Update(item, orm, null);
		}
		
		public static Task<bool> UpdateAsync(this PersonMedicalAlert item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}
		
		/// <summary>
		/// The ORM's bool result is returned unchanged, and the item itself is not altered here.
		/// </summary>
		public static bool Update(this PersonMedicalAlert item, IOrm orm, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this PersonMedicalAlert item, IOrm orm, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region InsertOrUpdate Functions

		public static bool InsertOrUpdate(this PersonMedicalAlert item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}
		
		public static Task<bool> InsertOrUpdateAsync(this PersonMedicalAlert item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}
		
		public static bool InsertOrUpdate(this PersonMedicalAlert item, IOrm orm, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this PersonMedicalAlert item, IOrm orm, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region Delete Functions

		/// <summary>
		/// Delete takes no field list and passes mustSucceed straight to the ORM.
		/// </summary>
		public static bool Delete(this PersonMedicalAlert item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this PersonMedicalAlert item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Builds a new PersonMedicalAlert with only the key set. Every other column of the record
		/// handed to the ORM holds whatever a fresh record starts with, so this overload relies on
		/// the delete being driven by the key.
		/// </summary>
		public static bool Delete(IOrm orm, int personMedicalAlertId, bool mustSucceed)
		{
			var item = new PersonMedicalAlert();
			
			item.SetKey(personMedicalAlertId);
			
			return item.Delete(orm, mustSucceed);
		}

		/// <summary>
		/// The ORM task is returned without awaiting it.
		/// </summary>
		public static Task<bool> DeleteAsync(IOrm orm, int personMedicalAlertId, bool mustSucceed)
		{
			var item = new PersonMedicalAlert();
			
			item.SetKey(personMedicalAlertId);
			
			return item.DeleteAsync(orm, mustSucceed);
		}

		#endregion

		/// <summary>
		/// SetKey and GetKey are the only place here that maps the key to PersonMedicalAlertId.
		/// Find and the id-based Delete both go through them, so a change to the key has to update
		/// the pair together.
		/// </summary>
		public static void SetKey(this PersonMedicalAlert item, int personMedicalAlertId)
		{
			item.PersonMedicalAlertId = personMedicalAlertId;
		}

		public static void GetKey(this PersonMedicalAlert item, out int personMedicalAlertId)
		{
			personMedicalAlertId = item.PersonMedicalAlertId;
		}

		/// <summary>
		/// By default it passes no field list, no condition and no ordering, and topLimitCount of
		/// -1 is passed to the ORM unchanged. distinct is fixed to false. sqlCondition is a raw
		/// string handed to the ORM as is.
		/// </summary>
		public static PersonMedicalAlert[] FindAll(IOrm orm, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes = null,
			string sqlCondition = null, IEnumerable<PersonMedicalAlertFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}


		/// <summary>
		/// Unlike the sync form, this overload has no default values, so callers must supply all
		/// four optional-looking arguments.
		/// </summary>
		public static Task<PersonMedicalAlert[]> FindAllAsync(IOrm orm, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<PersonMedicalAlertFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}


		/// <summary>
		/// Reads through PersonMedicalAlertMetadata.Invariant rather than through an item. Each
		/// returned RecordData is wrapped with PersonMedicalAlert.Create, giving one object per row
		/// in the order the ORM returns them.
		/// </summary>
		public static PersonMedicalAlert[] FindAll(IOrm orm, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<PersonMedicalAlertFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(
				orm.ReadAll(PersonMedicalAlertMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition,
					Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				PersonMedicalAlert.Create);
		}

		public static async Task<PersonMedicalAlert[]> FindAllAsync(IOrm orm, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<PersonMedicalAlertFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(
				await orm.ReadAllAsync(PersonMedicalAlertMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition,
					Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				PersonMedicalAlert.Create);
		}

		/// <summary>
		/// The batch methods map each item to its RecordData with GetRecordData and return the
		/// ORM's int result.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<PersonMedicalAlert> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<PersonMedicalAlert> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		public static int InsertAll(IOrm orm, IList<PersonMedicalAlert> items, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<PersonMedicalAlert> items, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<PersonMedicalAlert> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonMedicalAlert> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<PersonMedicalAlert> items, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonMedicalAlert> items, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<PersonMedicalAlert> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonMedicalAlert> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<PersonMedicalAlert> items, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonMedicalAlert> items, IEnumerable<PersonMedicalAlertFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Like single Delete, the batch delete takes no field list.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<PersonMedicalAlert> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<PersonMedicalAlert> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Casts to the enum's underlying number, so the numeric values of
		/// PersonMedicalAlertFieldIndex are exactly what the ORM receives as field identifiers.
		/// </summary>
		private static int CastFieldIndexToInt(PersonMedicalAlertFieldIndex index) => (int) index;

		/// <summary>
		/// Method group used by ConvertAll to turn a list of items into their RecordData objects.
		/// </summary>
		private static RecordData GetRecordData(PersonMedicalAlert item) => item.RecordData;
	}
}

/// <summary>
/// A single element to be shown as a single session or item in a scheduler
/// </summary>
namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Has no behaviour beyond its constructor, which fills the core values and creates empty
	/// collections.
	/// </summary>
	public sealed class SchedulerElement
	{
		/// <summary>
		/// Describe the item type, and the further data should be set based on this type
		/// </summary>
		public enum SchedulerElementItemType
		{
			/// <summary>
			/// Members take the implicit values 0 to 6 in declaration order. Inserting a member
			/// shifts the numbers of those after it, which matters wherever these values are stored
			/// or passed as ints.
			/// </summary>
			PersonSession,
			ScheduleItem,
			TournamentItem,
			Assessment,
			Other,
			SessionGroup,
			Camp
		}

		#region Public Properties

		public string Name { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		/// <summary>
		/// Kept apart from StartDate and EndDate, and nothing in this class keeps the three
		/// consistent.
		/// </summary>
		public int TimeMinutes { get; set; }
		public string HoverTip { get; set; }
		public string QueryStr { get; set; }
		
		//note that we are using System.Int32 (ColorTranslator.ToWin32) instead of ARGB components because the conditional 
		//test of having color vs no-color (white) can be codded as null instead of ColorWin32 supporting alpha component
		public int? BarColor { get; set; }
		/// <summary>
		/// The constructor does not set this one, so it stays null until assigned.
		/// </summary>
		public int? BarForeColor { get; set; }
		//used when we need MonthView as color scheme
		public int? BarColorAlt { get; set; }
		public int? BarForeColorAlt { get; set; }
		
		/// <summary>
		///  this can be used by scheduler in doing A-B links, and scheduler js reads it always
		/// </summary>
		public string CssClass { get; set; }

		/// <summary>
		/// 2-digit Hex RBG used in Export functions for dynamically created css class in case of PdfExport
		/// </summary>
		public int? CssExportColor { get; set; }
		
		public string CommandArgument { get; set; }

		public bool CommandArgumentAsHyperlink { get; set; }

		/// <summary>
		/// Several CommandArgumentAs flags can be true at once; the class does not choose between
		/// them.
		/// </summary>
		public bool CommandArgumentAsScheduleItemId { get; set; }
		
		public bool CommandArgumentAsSCPersonSessionId { get; set; }
		public bool CommandArgumentAsGroupMemberId { get; set; }

		public DateTime DateUpdated { get; set; }
		public int UpdatedBy { get; set; }

		//this tell what the item id is, based on ItemType is set
		public int AssociatedId { get; set; }

		public Dictionary<string, string> Attributes { get; set; } 
		public SchedulerElementItemType ItemType { get; set; }

		public string Value1 { get; set; }
		public string Value2 { get; set; }

		/// <summary>
		/// Id for a prefix text that server adds to the Text of the SchedulerItem to show why they should be avoided
		/// </summary>
		public int InjuryPrefixCode { get; set; }

		//if set to true, we wont show any overlayTexts on this one
		public bool SuppressOverlayText { get; set; }

		/// <summary>
		/// Html Attributes explained in spec and accessed from js
		/// </summary>
		public Dictionary<string, string> HtmlStyles { get; set; }

		public Dictionary<string, string> HtmlAttributes { get; set; }

		public List<string> HtmlAdditionalClasses { get; set; } 
		
		/// <summary>
		/// The constructor sets InjuryStatus.Unknown explicitly, so the starting value does not
		/// depend on which member is numbered zero.
		/// </summary>
		public InjuryStatus BarInjuryStatus { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Only BarColor is taken as a colour argument. BarForeColor, both Alt colours, QueryStr,
		/// Value1, Value2, InjuryPrefixCode and CommandArgumentAsGroupMemberId keep their type
		/// defaults (null, 0 or false) and must be set afterwards. The collections are created
		/// empty so callers can add to them straight away.
		/// </summary>
		public SchedulerElement(string name, DateTime startDate, DateTime endDate, int timeMinutes, string hoverTip, 
			int? color, string cssClass, int? cssExportColor, string commandArgument, bool commandArgumentAsHyperlink, bool commandArgumentAsScheduleItemId, bool commandArgumentAsSCPersonSessionId,
			DateTime dateUpdated, int updatedBy, int associatedId, SchedulerElementItemType itemType)
		{
			Name = name;
			StartDate = startDate;
			EndDate = endDate;
			TimeMinutes = timeMinutes;
			HoverTip = hoverTip;
			BarColor = color;
			CssClass = cssClass;
			CssExportColor = cssExportColor;
			CommandArgument = commandArgument;
			CommandArgumentAsHyperlink = commandArgumentAsHyperlink;
			CommandArgumentAsScheduleItemId = commandArgumentAsScheduleItemId;
			CommandArgumentAsSCPersonSessionId = commandArgumentAsSCPersonSessionId;
			DateUpdated = dateUpdated;
			UpdatedBy = updatedBy;
			AssociatedId = associatedId;
			Attributes = new Dictionary<string, string>();
			ItemType = itemType;
			SuppressOverlayText = false;
			HtmlStyles = new Dictionary<string, string>();
			HtmlAttributes = new Dictionary<string, string>();
			HtmlAdditionalClasses = new List<string>();
			BarInjuryStatus = InjuryStatus.Unknown;
		}

		#endregion
	}
}

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Groups an array of SchedulerElement rows under a name and a person id, along with its own
	/// command argument settings.
	/// </summary>
	public sealed class SchedulerElementGroup
	{
		public string Name { get; set; }
		
		public int PersonId { get; set; }
		
		public bool AddIfEmpty { get; set; }
		
		/// <summary>
		/// The array passed to the constructor is stored by reference, not copied, and null is
		/// accepted.
		/// </summary>
		public SchedulerElement[] RowElements { get; set; }

		public string CommandArgument { get; set; }

		public bool CommandArgumentAsHyperlink { get; set; }

		public bool IsMajor { get; set; }

		#region Constructors

		public SchedulerElementGroup(string name, int personId, bool addIfEmpty, SchedulerElement[] rowElements, 
			string commandArgument, bool commandArgumentAsHyperlink)
		{                
			Name = name;
			PersonId = personId;
			AddIfEmpty = addIfEmpty;
			RowElements = rowElements;
			CommandArgument = commandArgument;
			CommandArgumentAsHyperlink = commandArgumentAsHyperlink;
			// IsMajor always starts false and can only be changed through its setter.
			IsMajor = false;
		}

		#endregion

		/// <summary>
		/// String.Compare(string, string) is culture-sensitive. Under a culture-aware comparison
		/// "alpha" sorts before "Beta" even though 'B' comes before 'a' in ordinal order. A null
		/// Name sorts before any string, while a null group throws.
		/// </summary>
		public sealed class ComparerByGroupName : IComparer<SchedulerElementGroup>
		{
			public int Compare(SchedulerElementGroup group1, SchedulerElementGroup group2)
			{
				return String.Compare(group1.Name, group2.Name);
			}
		}
	}
}

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// A typed view over one RecordData described by ConversationMetadata.Invariant, with each
	/// property reading or writing a fixed column from 0 to 9.
	/// </summary>
	public sealed class Conversation
	{
		// Note: Unlike the case of the metadata classes, we do *not* expect to be the sole owners of the
		// data, and hence will not allow the user to easily override it.

		#region Constructors

		public Conversation()
		{
			// Starts from a new record built from the conversation metadata.
			_data = new RecordData(ConversationMetadata.Invariant);
		}

		public Conversation(RecordData data)
		{
			// The incoming record is checked against ConversationMetadata.Invariant before it is
			// kept, and the object holds the caller's record itself.
			Utilities.ValidateRecordData(data, ConversationMetadata.Invariant);

			_data = data;
		}

		/// <summary>
		/// Has the shape of a RecordData-to-object converter, the form that FindAll uses with
		/// PersonMedicalAlert.Create.
		/// </summary>
		public static Conversation Create(RecordData data)
		{
			return new Conversation(data);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Hands out the held record itself, so writes through it show up in this object's
		/// properties.
		/// </summary>
		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}
		
		#endregion

		#region Public Functions

		/// <summary>
		/// Goes through Create, so the copied record passes the same validation as one given to the
		/// constructor.
		/// </summary>
		public Conversation Clone()
		{
			return Create(_data.Clone());
		}

		#endregion

		#region Public Fields

/// <summary>
/// Column positions here must match the column order in ConversationMetadata.Invariant. Moving a
/// column there without changing these numbers would read the wrong values.
/// </summary>
public int Id
{
	get
	{
		return _data.GetInt32(0);
	}

	set
	{
		_data.SetInt32(0, value);
	}
}

public int EntityType
{
	get
	{
		return _data.GetInt32(1);
	}

	set
	{
		_data.SetInt32(1, value);
	}
}

public int EntityId
{
	get
	{
		return _data.GetInt32(2);
	}

	set
	{
		_data.SetInt32(2, value);
	}
}

public int Creator
{
	get
	{
		return _data.GetInt32(3);
	}

	set
	{
		_data.SetInt32(3, value);
	}
}

public int ModifiedBy
{
	get
	{
		return _data.GetInt32(4);
	}

	set
	{
		_data.SetInt32(4, value);
	}
}

/// <summary>
/// The setter stores the DateTime as given; nothing here checks that its Kind is UTC.
/// </summary>
public DateTime DateCreatedUtc
{
	get
	{
		return _data.GetDateTime(5);
	}

	set
	{
		_data.SetDateTime(5, value);
	}
}

public DateTime DateModifiedUtc
{
	get
	{
		return _data.GetDateTime(6);
	}

	set
	{
		_data.SetDateTime(6, value);
	}
}

public string Text
{
	get
	{
		return _data.GetString(7);
	}

	set
	{
		_data.SetString(7, value);
	}
}

public int Region
{
	get
	{
		return _data.GetInt32(8);
	}

	set
	{
		_data.SetInt32(8, value);
	}
}

/// <summary>
/// SubEntityId has no counterpart in ConversationHistory.
/// </summary>
public int SubEntityId
{
	get
	{
		return _data.GetInt32(9);
	}

	set
	{
		_data.SetInt32(9, value);
	}
}

		#endregion

		#region Private Fields

		/// <summary>
		/// Readonly, so the record cannot be swapped after construction, though its contents can
		/// still change.
		/// </summary>
		private readonly RecordData _data;

		#endregion
	}
}

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Same wrapper pattern as Conversation, over ConversationHistoryMetadata.Invariant with
	/// columns 0 to 11.
	/// </summary>
	public sealed class ConversationHistory
	{
		// Note: Unlike the case of the metadata classes, we do *not* expect to be the sole owners of the
		// data, and hence will not allow the user to easily override it.

		#region Constructors

		public ConversationHistory()
		{
			_data = new RecordData(ConversationHistoryMetadata.Invariant);
		}

		public ConversationHistory(RecordData data)
		{
			Utilities.ValidateRecordData(data, ConversationHistoryMetadata.Invariant);

			_data = data;
		}

		public static ConversationHistory Create(RecordData data)
		{
			return new ConversationHistory(data);
		}

		#endregion

		#region Public Properties

		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}
		
		#endregion

		#region Public Functions

		public ConversationHistory Clone()
		{
			return Create(_data.Clone());
		}

		#endregion

		#region Public Fields

public int ConversationHistoryId
{
	get
	{
		return _data.GetInt32(0);
	}

	set
	{
		_data.SetInt32(0, value);
	}
}

/// <summary>
/// ConversationId sits at column 1, so every column shared with Conversation is one position higher
/// here. For example, EntityType is column 1 in Conversation and column 2 in this class.
/// </summary>
public int ConversationId
{
	get
	{
		return _data.GetInt32(1);
	}

	set
	{
		_data.SetInt32(1, value);
	}
}

public int EntityType
{
	get
	{
		return _data.GetInt32(2);
	}

	set
	{
		_data.SetInt32(2, value);
	}
}

public int EntityId
{
	get
	{
		return _data.GetInt32(3);
	}

	set
	{
		_data.SetInt32(3, value);
	}
}

public int Creator
{
	get
	{
		return _data.GetInt32(4);
	}

	set
	{
		_data.SetInt32(4, value);
	}
}

public int ModifiedBy
{
	get
	{
		return _data.GetInt32(5);
	}

	set
	{
		_data.SetInt32(5, value);
	}
}

public DateTime DateCreatedUtc
{
	get
	{
		return _data.GetDateTime(6);
	}

	set
	{
		_data.SetDateTime(6, value);
	}
}

public DateTime DateModifiedUtc
{
	get
	{
		return _data.GetDateTime(7);
	}

	set
	{
		_data.SetDateTime(7, value);
	}
}

public string Text
{
	get
	{
		return _data.GetString(8);
	}

	set
	{
		_data.SetString(8, value);
	}
}

public int Region
{
	get
	{
		return _data.GetInt32(9);
	}

	set
	{
		_data.SetInt32(9, value);
	}
}

/// <summary>
/// Columns 10 and 11 exist only in the history record.
/// </summary>
public DateTime DateLastUpdatedUtc
{
	get
	{
		return _data.GetDateTime(10);
	}

	set
	{
		_data.SetDateTime(10, value);
	}
}

public int LastUpdatedById
{
	get
	{
		return _data.GetInt32(11);
	}

	set
	{
		_data.SetInt32(11, value);
	}
}

		#endregion

		#region Private Fields

		/// <summary>
		/// Set only by the constructors and never replaced.
		/// </summary>
		private readonly RecordData _data;

		#endregion
	}
}
