/*
 * Wraps a positional record for the tblPersonAutomaticNotification table in typed properties, each
 * reading or writing one numbered slot of the shared RecordData, with enum properties cast to and
 * from Int32. The metadata class builds the table schema once, when the type is initialized: field
 * names and defaults in slot order, plus the key, index and foreign keys. Every entity is either
 * created from that schema or checked against it. The ORM extension class hands each entity's
 * RecordData, and any optional list of field indexes converted to Int32, to an IOrm, in matching
 * sync and async pairs.
 */
using System;
using DalneTor.Metadata;
using System.Threading.Tasks;
using System.Collections.Generic;
using DalneTor.Core;


namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Holds no state besides _data, so two wrappers over the same RecordData see each other's
	/// writes; use Clone for a separate entity.
	/// </summary>
	public sealed class PersonAutomaticNotification
	{
		private readonly RecordData _data;
		
		public PersonAutomaticNotification()
		{
			// Built straight from the invariant schema, so unlike the other constructor no
			// validation is needed.
			_data = new RecordData(PersonAutomaticNotificationMetadata.Invariant);
		}

		public PersonAutomaticNotification(RecordData data)
		{
			// The supplied record is checked against this type's schema before it is kept, so a
			// record built for another table is stopped here.
			Utilities.ValidateRecordData(data, PersonAutomaticNotificationMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Method-group form of the RecordData constructor, passed to Utilities.ConvertAll in
		/// FindAll to wrap each row read; each row therefore goes through ValidateRecordData.
		/// </summary>
		public static PersonAutomaticNotification Create(RecordData data)
		{
			return new PersonAutomaticNotification(data);
		}
		
		public RecordData RecordData
		{
			get
			{
				// Returns the wrapped record itself, not a copy; the ORM methods pass this object
				// to IOrm, so changes made through it affect this entity.
				return _data;
			}
		}
		
		public PersonAutomaticNotification Clone()
		{
			// Wraps the result of RecordData.Clone in a new entity, so the clone is validated the
			// same way as a fetched row.
			return Create(_data.Clone());
		}
		
		public Int32 Id
		{
			get
			{
				// Slot 0 is fldId, the key that SetKey, GetKey, Find and the static Delete work
				// through.
				return _data.GetInt32(0);
			}
			set
			{
				_data.SetInt32(0, value);
			}
		}
		
		public Int32 PersonId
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
		
		public NotificationType Type
		{
			get
			{
				// Plain cast with no range check: a stored number outside NotificationType's named
				// values comes back unchanged as that raw number.
				return (NotificationType)_data.GetInt32(2);
			}
			set
			{
				_data.SetInt32(2, (Int32)value);
			}
		}
		
		public NotificationCategory Category
		{
			get
			{
				return (NotificationCategory)_data.GetInt32(3);
			}
			set
			{
				_data.SetInt32(3, (Int32)value);
			}
		}
		
		public NotificationContentType ContentType
		{
			get
			{
				return (NotificationContentType)_data.GetInt32(4);
			}
			set
			{
				_data.SetInt32(4, (Int32)value);
			}
		}
		
		public NotificationDestination Destination
		{
			get
			{
				return (NotificationDestination)_data.GetInt32(5);
			}
			set
			{
				_data.SetInt32(5, (Int32)value);
			}
		}
		
		public Int32 Value
		{
			get
			{
				return _data.GetInt32(6);
			}
			set
			{
				_data.SetInt32(6, value);
			}
		}
		
		public Int32 CreatedById
		{
			get
			{
				return _data.GetInt32(7);
			}
			set
			{
				_data.SetInt32(7, value);
			}
		}
		
		public Int32 UpdatedById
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
	}
	
	/// <summary>
	/// Slot numbers used by the entity come from the order of GetFields; a field moved in that
	/// array must also change its property's index, or the property reads another column.
	/// </summary>
	public static class PersonAutomaticNotificationMetadata
	{
		public const String TableName = "tblPersonAutomaticNotification";

		/// <summary>
		/// Static initializers run in declaration order, so _invariantInstance is built before
		/// _instance reads it; swapping these two lines would hand null to RecordMetadata.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}

		public static RecordMetadata Instance
		{
			get { return _instance; }
		}

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			// Runs once, through the static field above; Invariant and Instance then return the
			// same objects on every call.
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			// Entries are in slot order, for example fldNotificationType is third, matching Type's
			// slot 2, and fldUpdatedBy is ninth, matching UpdatedById's slot 8.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldId", FP.UnknownId),
				new FieldInvariantMetadata("fldPerson", FP.UnknownId),
				new FieldInvariantMetadata("fldNotificationType", 0),
				new FieldInvariantMetadata("fldNotificationCategory", 0),
				new FieldInvariantMetadata("fldContentType", false),
				new FieldInvariantMetadata("fldDestinationType", 0),
				new FieldInvariantMetadata("fldValue", 0),
				new FieldInvariantMetadata("fldCreatedBy", FP.UnknownId),
				new FieldInvariantMetadata("fldUpdatedBy", FP.UnknownId)
			};
		}
		
		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		private static RecordIndex[] GetIndexes()
		{
			return new RecordIndex[]
			{
				new RecordIndex(new Int32[] { 1 }, new Int32[] { 2, 3 })
			};
		}
		
		private static RecordForeignKey[] GetForeignKeys()
		{
			// Slots 1, 7 and 8 each reference tblPerson; only the key on slot 8 also carries an
			// array holding FP.UnknownId.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField(1, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(7, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(8, "fldPerson", new Int32[] {FP.UnknownId}), "tblPerson")
			};
		}
	}

	/// <summary>
	/// Overloads without fieldIndexes pass null. NullableConvertAll is an extension method, so
	/// calling it on a null sequence is not itself a null dereference. The enum indexes become
	/// Int32 slot numbers before they reach IOrm.
	/// </summary>
	public static class PersonAutomaticNotificationOrm
	{
		public static Boolean Find(this PersonAutomaticNotification item, IOrm orm, Int32 id, Boolean mustBeFound)
		{
			return Find(item, orm, id, mustBeFound, null);
		}

		public static Task<Boolean> FindAsync(this PersonAutomaticNotification item, IOrm orm, Int32 id, Boolean mustBeFound)
		{
			return FindAsync(item, orm, id, mustBeFound, null);
		}

		public static Boolean Find(this PersonAutomaticNotification item, IOrm orm, Int32 id, Boolean mustBeFound, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			// Keeps the current key so that a miss leaves Id as it was. Example: Id is 5 and
			// Find(orm, 9, false) returns false, so Id goes back to 5; on a hit it stays 9.
			Int32 savedId;
			item.GetKey(out savedId);
			item.SetKey(id);
			// If Select throws, the restore below does not run and Id stays at the requested
			// value.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedId);
			return false;
		}

		public static async Task<Boolean> FindAsync(this PersonAutomaticNotification item, IOrm orm, Int32 id, Boolean mustBeFound, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			Int32 savedId;
			item.GetKey(out savedId);
			item.SetKey(id);
			// Same save-and-restore as Find; if the awaited select throws, Id keeps the requested
			// value.
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedId);
			return false;
		}

		public static Boolean Select(this PersonAutomaticNotification item, IOrm orm, Boolean mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<Boolean> SelectAsync(this PersonAutomaticNotification item, IOrm orm, Boolean mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		public static Boolean Select(this PersonAutomaticNotification item, IOrm orm, Boolean mustBeFound, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			// The entity name is passed as a literal string, so renaming the class does not change
			// what the ORM receives.
			return orm.Select(item.RecordData, mustBeFound, "PersonAutomaticNotification", fieldIndexes.NullableConvertAll(index => (Int32)index));
		}

		public static Task<Boolean> SelectAsync(this PersonAutomaticNotification item, IOrm orm, Boolean mustBeFound, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "PersonAutomaticNotification", fieldIndexes.NullableConvertAll(index => (Int32)index));
		}

		public static void AddNew(this PersonAutomaticNotification item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this PersonAutomaticNotification item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}

		public static void AddNew(this PersonAutomaticNotification item, IOrm orm, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			// The ORM gets this entity's own RecordData, so whatever Insert writes into the record
			// shows on the item.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(index => (Int32)index));
		}

		public static async Task AddNewAsync(this PersonAutomaticNotification item, IOrm orm, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(index => (Int32)index));
		}

		public static Boolean Update(this PersonAutomaticNotification item, IOrm orm)
		{
			return item.Update(orm, null);
		}

		public static Task<Boolean> UpdateAsync(this PersonAutomaticNotification item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}

		public static Boolean Update(this PersonAutomaticNotification item, IOrm orm, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			// Returns the IOrm result unchanged; this method adds nothing to how an update is
			// matched.
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(index => (Int32)index));
		}

		public static Task<Boolean> UpdateAsync(this PersonAutomaticNotification item, IOrm orm, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(index => (Int32)index));
		}

		public static Boolean InsertOrUpdate(this PersonAutomaticNotification item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<Boolean> InsertOrUpdateAsync(this PersonAutomaticNotification item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		public static Boolean InsertOrUpdate(this PersonAutomaticNotification item, IOrm orm, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(index => (Int32)index));
		}

		public static Task<Boolean> InsertOrUpdateAsync(this PersonAutomaticNotification item, IOrm orm, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(index => (Int32)index));
		}

		public static Boolean Delete(this PersonAutomaticNotification item, IOrm orm, Boolean mustSucceed)
		{
			// mustSucceed is passed straight to IOrm; only the record's key slot is set when this
			// is called through the static overload below.
			return orm.Delete(item.RecordData, mustSucceed);
		}
		
		public static Task<Boolean> DeleteAsync(this PersonAutomaticNotification item, IOrm orm, Boolean mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		public static Boolean Delete(IOrm orm, Int32 id, Boolean mustSucceed)
		{
			// A fresh record with only Id set is enough to delete by key; the other slots stay as
			// the schema created them.
			PersonAutomaticNotification item = new PersonAutomaticNotification();
			item.SetKey(id);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<Boolean> DeleteAsync(IOrm orm, Int32 id, Boolean mustSucceed)
		{
			PersonAutomaticNotification item = new PersonAutomaticNotification();
			item.SetKey(id);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// The key is the single Id slot, so this pair is a thin wrapper over the property that
		/// Find and the static Delete use.
		/// </summary>
		public static void SetKey(this PersonAutomaticNotification item, Int32 id)
		{
			item.Id = id;
		}

		public static void GetKey(this PersonAutomaticNotification item, out Int32 id)
		{
			id = item.Id;
		}

		/// <summary>
		/// Only this sync overload has default arguments: -1 for topLimitCount and null for the
		/// lists and the condition. The async form needs every argument.
		/// </summary>
		public static PersonAutomaticNotification[] FindAll(IOrm orm,
			IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes = null, String sqlCondition = null,
			IEnumerable<PersonAutomaticNotificationFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<PersonAutomaticNotification[]> FindAllAsync(IOrm orm,
			IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes, String sqlCondition,
			IEnumerable<PersonAutomaticNotificationFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static PersonAutomaticNotification[] FindAll(IOrm orm,
			IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes, String sqlCondition,
			IEnumerable<PersonAutomaticNotificationFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			// Reads raw rows against the invariant schema, then wraps each in an entity through
			// Create, converting both index lists to slot numbers first.
			return Utilities.ConvertAll(orm.ReadAll(PersonAutomaticNotificationMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct), PersonAutomaticNotification.Create);
		}

		public static async Task<PersonAutomaticNotification[]> FindAllAsync(IOrm orm,
			IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes, String sqlCondition,
			IEnumerable<PersonAutomaticNotificationFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(PersonAutomaticNotificationMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct), PersonAutomaticNotification.Create);
		}

		public static Int32 InsertAll(IOrm orm, IList<PersonAutomaticNotification> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<Int32> InsertAllAsync(IOrm orm, IList<PersonAutomaticNotification> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		public static Int32 InsertAll(IOrm orm, IList<PersonAutomaticNotification> items, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			// Unwraps each item to its own RecordData, not a copy, so the ORM acts on the records
			// the items hold.
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<Int32> InsertAllAsync(IOrm orm, IList<PersonAutomaticNotification> items, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Int32 UpdateAll(IOrm orm, IList<PersonAutomaticNotification> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<PersonAutomaticNotification> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static Int32 UpdateAll(IOrm orm, IList<PersonAutomaticNotification> items, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<PersonAutomaticNotification> items, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<PersonAutomaticNotification> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<PersonAutomaticNotification> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<PersonAutomaticNotification> items, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<PersonAutomaticNotification> items, IEnumerable<PersonAutomaticNotificationFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Int32 DeleteAll(IOrm orm, IList<PersonAutomaticNotification> items)
		{
			// Unlike the other batch operations, DeleteAll takes no field index list.
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<Int32> DeleteAllAsync(IOrm orm, IList<PersonAutomaticNotification> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Named form of the enum-to-Int32 cast used by the batch and FindAll methods; each enum
		/// value must equal the slot it names.
		/// </summary>
		private static Int32 CastFieldIndexToInt(PersonAutomaticNotificationFieldIndex index)
		{
			return (Int32)index;
		}

		private static RecordData GetRecordData(PersonAutomaticNotification item)
		{
			return item.RecordData;
		}
	}
}
