using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	#region JuniorClub

	/// <summary>
	/// Typed wrapper over a RecordData laid out by JuniorClubMetadata. Each property reads or
	/// writes one field by its JuniorClubFieldIndex, so the enum order has to match the field list
	/// in the metadata.
	/// </summary>
	public sealed class JuniorClub
	{
		private readonly RecordData _data;

		public JuniorClub()
		{
			// A new record takes its defaults from the invariant metadata, for example the name
			// "Unknown" and the active flag true.
			_data = new RecordData(JuniorClubMetadata.Invariant);
		}

		public JuniorClub(RecordData data)
		{
			// Rejects data that was not built for this table's layout before it is wrapped.
			Utilities.ValidateRecordData(data, JuniorClubMetadata.Invariant);
			// The given RecordData is kept by reference, so changes made through this wrapper show
			// in the caller's object.
			_data = data;
		}

		public static JuniorClub Create(RecordData data)
		{
			return new JuniorClub(data);
		}

		public RecordData RecordData { get { return _data; } }

		public JuniorClub Clone()
		{
			// The data is cloned, so the copy can be edited without changing this instance; Update
			// uses such a copy as originalItem.
			return Create(_data.Clone());
		}

		public int JuniorClubId
		{
			get { return _data.GetInt32((int)JuniorClubFieldIndex.fldJuniorClub); }
			set { _data.SetInt32((int)JuniorClubFieldIndex.fldJuniorClub, value); }
		}

		public string Name
		{
			get { return _data.GetString((int)JuniorClubFieldIndex.fldName); }
			set { _data.SetString((int)JuniorClubFieldIndex.fldName, value); }
		}

		public string NickName
		{
			get { return _data.GetString((int)JuniorClubFieldIndex.fldNickName); }
			set { _data.SetString((int)JuniorClubFieldIndex.fldNickName, value); }
		}

		public int RepLevelId
		{
			get { return _data.GetInt32((int)JuniorClubFieldIndex.fldRepLevel); }
			set { _data.SetInt32((int)JuniorClubFieldIndex.fldRepLevel, value); }
		}

		public bool ActiveFlag
		{
			get { return _data.GetBoolean((int)JuniorClubFieldIndex.fldActiveFlag); }
			set { _data.SetBoolean((int)JuniorClubFieldIndex.fldActiveFlag, value); }
		}

		public int SortOrder
		{
			get { return _data.GetInt32((int)JuniorClubFieldIndex.fldSortOrder); }
			set { _data.SetInt32((int)JuniorClubFieldIndex.fldSortOrder, value); }
		}

		public bool Default
		{
			get { return _data.GetBoolean((int)JuniorClubFieldIndex.fldDefault); }
			set { _data.SetBoolean((int)JuniorClubFieldIndex.fldDefault, value); }
		}

		#region ExternalId

		/// <summary>
		/// Order here sets the meaning of the index used by the ExternalId accessors: 0 maps to
		/// fldExternalId0 and 1 to fldExternalId1.
		/// </summary>
		private static readonly JuniorClubFieldIndex[] _externalIdFieldIndexes = new JuniorClubFieldIndex[]
			{
				JuniorClubFieldIndex.fldExternalId0,
				JuniorClubFieldIndex.fldExternalId1,
			};

		public static JuniorClubFieldIndex[] GetExternalIdFieldIndexes()
		{
			// A copy is returned so callers cannot reorder the shared static array.
			return Utilities.CloneFieldIndexArray<JuniorClubFieldIndex>(_externalIdFieldIndexes);
		}

		// Allows indexed access to the ExternalId array.
		public void SetExternalIdByIndex(int index, int value)
		{
			// An index outside 0 to 1 throws IndexOutOfRangeException from the array lookup.
			_data.SetInt32((int)_externalIdFieldIndexes[index], value);
		}

		// Allows indexed access to the ExternalId array.
		public int GetExternalIdByIndex(int index)
		{
			int valueToGet;
			valueToGet = _data.GetInt32((int)_externalIdFieldIndexes[index]);
			return valueToGet;
		}

		#endregion //ExternalId

		public DateTime UpdateDateTimeUtc
		{
			get { return _data.GetDateTime((int)JuniorClubFieldIndex.fldUpdateDateTimeUtc); }
			set { _data.SetDateTime((int)JuniorClubFieldIndex.fldUpdateDateTimeUtc, value); }
		}

		public int UpdateLicenceNumber
		{
			get { return _data.GetInt32((int)JuniorClubFieldIndex.fldUpdateLicenceNumber); }
			set { _data.SetInt32((int)JuniorClubFieldIndex.fldUpdateLicenceNumber, value); }
		}
	}

	#endregion //JuniorClub

	#region JuniorClubMetadata

	/// <summary>
	/// Holder of metadata, specific to the JuniorClub record type, that knows how to obtain the invariant part
	/// when requested.
	/// This is a helper class that should not be directly used by most users.
	/// </summary>
	/// <remarks>
	/// While this class doesn't require an instance, we still implement the singleton pattern in order to
	/// obtain an instance that can be passed to some routines.
	/// </remarks>
	public static class JuniorClubMetadata
	{
		public const string TableName = "tblJuniorClub";

		#region Metadata

		/// <summary>
		/// This has to stay declared before _instance, because static initializers run in text
		/// order and _instance reads this field.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance
			= GetInvariantMetadata();
		private static readonly RecordMetadata _instance
			= new RecordMetadata(_invariantInstance, Specific.Instance);

		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		public static RecordMetadata Instance { get { return _instance; } }

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			// A null index list is passed on; GetIndexes always returns null here.
			return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			// The position of each entry is its field index, and it has to match
			// JuniorClubFieldIndex. Text fields carry a default and a maximum length, for example
			// the name is up to 80 characters.
			return new FieldInvariantMetadata[]
				{
					new FieldInvariantMetadata("fldJuniorClub", 0),
					new FieldInvariantMetadata("fldName", "Unknown", 80),
					new FieldInvariantMetadata("fldNickName", "Unknown", 20),
					new FieldInvariantMetadata("fldRepLevel", 1),
					new FieldInvariantMetadata("fldActiveFlag", true),
					new FieldInvariantMetadata("fldSortOrder", 0),
					new FieldInvariantMetadata("fldDefault", false),
					new FieldInvariantMetadata("fldExternalId0", 0),
					new FieldInvariantMetadata("fldExternalId1", 0),
					new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
					new FieldInvariantMetadata("fldUpdateLicenceNumber", 28),
				};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			// The key is defined by the single value 1.
			return new RecordPrimaryKey(
				1);
		}
		#pragma warning disable 162
		private static RecordIndex[] GetIndexes()
		{
			return null;
		}
		#pragma warning restore 162
		private static RecordForeignKey[] GetForeignKeys()
		{
			return new RecordForeignKey[]
				{
					new RecordForeignKey(
						new RecordForeignKeyField(3, "fldRepLevel"),
						"tblRepLevel"),
				};
		}

		#endregion //Metadata

		/// <summary>
		/// Knows the things specific to GameAnalysis.
		/// </summary>
		private sealed class Specific
			: IRecordMetadataGameAnalysis
		{
			#region //Instance

			private static readonly Specific _instance
				= new Specific();
			public static Specific Instance { get { return _instance; } }

			private Specific()
			{
			}

			#endregion //Instance

			/// <summary>
			/// This record type reports that it can be imported across call types.
			/// </summary>
			public bool ImportableAcrossCallTypes { get { return true; } }

			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				switch (exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
					case RecordExportTypeGameAnalysis.Standalone:
						{
							// The cast throws InvalidCastException unless the caller passes an
							// ExportContext_Match for these two export types.
							ExportContext_Match exportContext = (ExportContext_Match)context;

							// Only the match-call filter built from the context is taken here; the
							// null third argument is passed on unchanged.
							string condition = ExtractGameAnalysis.BuildMatchExportSqlCondition(exportContext.MatchCalls, MatchPlayerFieldIndex.fldMatch, null);
							SqlBuilder sqlCondition = ExtractGameAnalysis.CreateDefaultSqlBuilder();
							// The result is a single predicate: clubs whose id appears as the
							// junior club of any player listed in a selected match. Clubs without
							// such a player are left out.
							sqlCondition.AppendName(JuniorClubFieldIndex.fldJuniorClub).Append(" IN ");
								sqlCondition.Append('(');
								sqlCondition.Append(" SELECT ").AppendName(PlayerFieldIndex.fldJuniorClub);
								sqlCondition.Append("   FROM ").AppendName("tblMatchPlayer").Append(", ").AppendName("tblPlayer");
								sqlCondition.Append("  WHERE ").AppendName("tblMatchPlayer", MatchPlayerFieldIndex.fldPlayer).Append('=').AppendName("tblPlayer", PlayerFieldIndex.fldPlayer);
								// With no match filter, the subquery keeps every player joined to
								// a match-player row, so every club with any player in any match
								// qualifies.
								if (!String.IsNullOrEmpty(condition))
								{
									// The condition is appended as given, so it has to be a valid
									// predicate over the two tables named in the FROM list.
									sqlCondition.Append("    AND ").Append(condition);
								}
								// This closes the parenthesis opened before SELECT; the IN list
								// needs both.
								sqlCondition.Append(')');
							return sqlCondition.ToString();
						}

					// Any other export type throws, so each new export type needs its own case
					// here.
					default:
						throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
				}
			} //MakeExportSqlCondition
		}
	} //JuniorClubMetadata

	#endregion //JuniorClubMetadata

	#region JuniorClubOrm

	/// <summary>
	/// Conveniently perform various ORM operations related to metadata for the JuniorClub record type.
	/// </summary>
	public static class JuniorClubOrm
	{
		#region By Key

		/// <summary>
		/// Finds the record in the database with the key fields set from this instance.
		/// If a record is not found, if a record is found, then its data is read into this instance,
		/// otherwise the data of this instance stays unchanged.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="mustBeFound">If true and the entity isn't found, an exception is thrown,
		/// otherwise the search failure is returned as false.</param>
		/// <returns>True if the entity instance is found, false if not found.</returns>
		public static bool Find(this JuniorClub item, IOrm orm, int juniorClubId, bool mustBeFound)
		{
			return Find(item, orm, juniorClubId, mustBeFound, null);
		}

		/// <summary>
		/// Finds the record in the database with the key fields set from this instance.
		/// If a record is not found, if a record is found, then its data is read into this instance,
		/// otherwise the data of this instance stays unchanged.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="mustBeFound">If true and the entity isn't found, an exception is thrown,
		/// otherwise the search failure is returned as false.</param>
		/// <returns>True if the entity instance is found, false if not found.</returns>
		public static Task<bool> FindAsync(this JuniorClub item, IOrm orm, int juniorClubId, bool mustBeFound)
		{
			return FindAsync(item, orm, juniorClubId, mustBeFound, null);
		}

		/// <summary>
		/// Finds the record in the database with the key fields set from this instance.
		/// If a record is not found, if a record is found, then its data is read into this instance,
		/// otherwise the data of this instance stays unchanged.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="mustBeFound">If true and the entity isn't found, an exception is thrown,
		/// otherwise the search failure is returned as false.</param>
		/// <returns>True if the entity instance is found, false if not found.</returns>
		public static bool Find(this JuniorClub item, IOrm orm, int juniorClubId, bool mustBeFound, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			// The current key is saved first so that a failed lookup can put it back; the item
			// then keeps the key it had before the call.
			int savedJuniorClubId;
			item.GetKey(out savedJuniorClubId);

			item.SetKey(juniorClubId);
			// When mustBeFound is true and no row matches, Select throws, and the key is not put
			// back on that path.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;
			// This runs only when nothing was found and no exception was thrown, so the item keeps
			// its old key.
			item.SetKey(savedJuniorClubId);

			return false;
		}

		/// <summary>
		/// Finds the record in the database with the key fields set from this instance.
		/// If a record is not found, if a record is found, then its data is read into this instance,
		/// otherwise the data of this instance stays unchanged.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="mustBeFound">If true and the entity isn't found, an exception is thrown,
		/// otherwise the search failure is returned as false.</param>
		/// <returns>True if the entity instance is found, false if not found.</returns>
		public static async Task<bool> FindAsync(this JuniorClub item, IOrm orm, int juniorClubId, bool mustBeFound, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			// The async version follows the same save and restore rule as Find.
			int savedJuniorClubId;
			item.GetKey(out savedJuniorClubId);

			item.SetKey(juniorClubId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;
			// A faulted SelectAsync skips this line, so the item then keeps the searched key.
			item.SetKey(savedJuniorClubId);

			return false;
		}

		#endregion //By Key

		#region Select

		/// <summary>
		/// Reads the record from the database with the key fields set from this instance.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="mustBeFound">If true, throws when the record is not found.</param>
		public static bool Select(this JuniorClub item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads the record from the database with the key fields set from this instance.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="mustBeFound">If true, throws when the record is not found.</param>
		public static Task<bool> SelectAsync(this JuniorClub item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads the record from the database with the key fields set from this instance.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="mustBeFound">If true, throws when the record is not found.</param>
		public static bool Select(this JuniorClub item, IOrm orm, bool mustBeFound, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			// A null fieldIndexes is passed on as null. The string names the record type for the
			// ORM and has to match the class name.
			return orm.Select(item.RecordData, mustBeFound, "JuniorClub", Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Reads the record from the database with the key fields set from this instance.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="mustBeFound">If true, throws when the record is not found.</param>
		public static Task<bool> SelectAsync(this JuniorClub item, IOrm orm, bool mustBeFound, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "JuniorClub", Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion //Select

		#region Insert

		/// <summary>
		/// Adds a new record to the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static void AddNew(this JuniorClub item, IOrm orm)
		{
			AddNew(item, orm, null, 0);
		}

		/// <summary>
		/// Adds a new record to the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static Task AddNewAsync(this JuniorClub item, IOrm orm)
		{
			return AddNewAsync(item, orm, null, 0);
		}

		/// <summary>
		/// Adds a new record to the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static void AddNew(this JuniorClub item, IOrm orm, int licenceNumber)
		{
			AddNew(item, orm, null, licenceNumber);
		}

		/// <summary>
		/// Adds a new record to the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static Task AddNewAsync(this JuniorClub item, IOrm orm, int licenceNumber)
		{
			return AddNewAsync(item, orm, null, licenceNumber);
		}

		/// <summary>
		/// Adds a new record to the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static void AddNew(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			AddNew(item, orm, fieldIndexes, 0);
		}

		/// <summary>
		/// Adds a new record to the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static Task AddNewAsync(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return AddNewAsync(item, orm, fieldIndexes, 0);
		}

		/// <summary>
		/// Adds a new record to the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static void AddNew(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes, int licenceNumber)
		{
			// Zero or a negative number keeps the licence number already set on the item, which on
			// a new instance is the default from the metadata.
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;

			// The timestamp is taken just before the insert, so each call stamps the item again
			// even when the insert fails.
			item.UpdateDateTimeUtc = DateTime.UtcNow;
			orm.Insert(item.RecordData, Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Adds a new record to the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static async Task AddNewAsync(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes, int licenceNumber)
		{
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;

			item.UpdateDateTimeUtc = DateTime.UtcNow;
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion //Insert

		#region Update

		/// <summary>
		/// Updates a record in the database (selected by its key).
		/// Compares all fields with the originals read from the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <returns>True if and only if any column values were updated.</returns>
		public static bool Update(this JuniorClub item, IOrm orm)
		{
			return Update(item, orm, null, null, 0);
		}

		/// <summary>
		/// Updates a record in the database (selected by its key).
		/// Compares all fields with the originals read from the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <returns>True if and only if any column values were updated.</returns>
		public static Task<bool> UpdateAsync(this JuniorClub item, IOrm orm)
		{
			return UpdateAsync(item, orm, null, null, 0);
		}

		/// <summary>
		/// Updates a record in the database (selected by its key).
		/// Compares all fields with the originals read from the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <returns>True if and only if any column values were updated.</returns>
		public static bool Update(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return Update(item, orm, fieldIndexes, null, 0);
		}

		/// <summary>
		/// Updates a record in the database (selected by its key).
		/// Compares all fields with the originals read from the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <returns>True if and only if any column values were updated.</returns>
		public static Task<bool> UpdateAsync(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return UpdateAsync(item, orm, fieldIndexes, null, 0);
		}

		/// <summary>
		/// Updates a record in the database (selected by its key).
		/// Compares all fields with the originals read from the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="originalItem">A copy of this entity as it was read from the database at some earlier time
		/// when an update might be due.</param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <returns>True an update had to be issued, that is if any column values were
		/// different from the database, otherwise false if no update was needed.</returns>
		public static bool Update(this JuniorClub item, IOrm orm, JuniorClub originalItem, int licenceNumber)
		{
			return Update(item, orm, null, originalItem, licenceNumber);
		}

		/// <summary>
		/// Updates a record in the database (selected by its key).
		/// Compares all fields with the originals read from the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="originalItem">A copy of this entity as it was read from the database at some earlier time
		/// when an update might be due.</param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <returns>True an update had to be issued, that is if any column values were
		/// different from the database, otherwise false if no update was needed.</returns>
		public static Task<bool> UpdateAsync(this JuniorClub item, IOrm orm, JuniorClub originalItem, int licenceNumber)
		{
			return UpdateAsync(item, orm, null, originalItem, licenceNumber);
		}

		/// <summary>
		/// Updates a record in the database (selected by its key).
		/// Compares all fields with the originals read from the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="originalItem">A copy of this entity as it was read from the database at some earlier time
		/// when an update might be due.</param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <returns>True an update had to be issued, that is if any column values were
		/// different from the database, otherwise false if no update was needed.</returns>
		public static bool Update(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes, JuniorClub originalItem, int licenceNumber)
		{
			// The timestamp and licence number change only when an original copy is given and the
			// compared fields differ. With no original copy the record is still sent to the ORM
			// unchanged.
			if (originalItem != null
			&& (new RecordDataComparer(JuniorClubMetadata.Invariant, Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0))
			{
				if (licenceNumber > 0)
					item.UpdateLicenceNumber = licenceNumber;

				item.UpdateDateTimeUtc = DateTime.UtcNow;
			}
			// This runs even when the comparison found no difference; whether anything is written
			// is up to orm.Update.
			return orm.Update(item.RecordData, Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Updates a record in the database (selected by its key).
		/// Compares all fields with the originals read from the database.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="originalItem">A copy of this entity as it was read from the database at some earlier time
		/// when an update might be due.</param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <returns>True an update had to be issued, that is if any column values were
		/// different from the database, otherwise false if no update was needed.</returns>
		public static Task<bool> UpdateAsync(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes, JuniorClub originalItem, int licenceNumber)
		{
			// Same rule as the synchronous Update; the stamp is set before the task is started,
			// not when it finishes.
			if (originalItem != null
			&& (new RecordDataComparer(JuniorClubMetadata.Invariant, Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0))
			{
				if (licenceNumber > 0)
					item.UpdateLicenceNumber = licenceNumber;

				item.UpdateDateTimeUtc = DateTime.UtcNow;
			}
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion //Update

		#region InsertOrUpdate

		/// <summary>
		/// Tries to add a new record to the database as given, but if that fails with
		/// duplicate key constraint, proceeds to "update" instead.
		/// </summary>
		/// <param name="orm"></param>
		/// <returns>True if record is added, false if record was found and updated instead.</returns>
		/// <remarks>
		/// The insert-or-update operation is not guaranteed to be done atomically, for that
		/// it would have to be done within a transaction.
		/// </remarks>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static bool InsertOrUpdate(this JuniorClub item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null, 0);
		}

		/// <summary>
		/// Tries to add a new record to the database as given, but if that fails with
		/// duplicate key constraint, proceeds to "update" instead.
		/// </summary>
		/// <param name="orm"></param>
		/// <returns>True if record is added, false if record was found and updated instead.</returns>
		/// <remarks>
		/// The insert-or-update operation is not guaranteed to be done atomically, for that
		/// it would have to be done within a transaction.
		/// </remarks>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static Task<bool> InsertOrUpdateAsync(this JuniorClub item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null, 0);
		}

		/// <summary>
		/// Tries to add a new record to the database as given, but if that fails with
		/// duplicate key constraint, proceeds to "update" instead.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <returns>True if record is added, false if record was found and updated instead.</returns>
		/// <remarks>
		/// The insert-or-update operation is not guaranteed to be done atomically, for that
		/// it would have to be done within a transaction.
		/// </remarks>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static bool InsertOrUpdate(this JuniorClub item, IOrm orm, int licenceNumber)
		{
			return InsertOrUpdate(item, orm, null, licenceNumber);
		}

		/// <summary>
		/// Tries to add a new record to the database as given, but if that fails with
		/// duplicate key constraint, proceeds to "update" instead.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <returns>True if record is added, false if record was found and updated instead.</returns>
		/// <remarks>
		/// The insert-or-update operation is not guaranteed to be done atomically, for that
		/// it would have to be done within a transaction.
		/// </remarks>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static Task<bool> InsertOrUpdateAsync(this JuniorClub item, IOrm orm, int licenceNumber)
		{
			return InsertOrUpdateAsync(item, orm, null, licenceNumber);
		}

		/// <summary>
		/// Tries to add a new record to the database as given, but if that fails with
		/// duplicate key constraint, proceeds to "update" instead.
		/// </summary>
		/// <param name="orm"></param>
		/// <returns>True if record is added, false if record was found and updated instead.</returns>
		/// <remarks>
		/// The insert-or-update operation is not guaranteed to be done atomically, for that
		/// it would have to be done within a transaction.
		/// </remarks>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static bool InsertOrUpdate(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return InsertOrUpdate(item, orm, fieldIndexes, 0);
		}

		/// <summary>
		/// Tries to add a new record to the database as given, but if that fails with
		/// duplicate key constraint, proceeds to "update" instead.
		/// </summary>
		/// <param name="orm"></param>
		/// <returns>True if record is added, false if record was found and updated instead.</returns>
		/// <remarks>
		/// The insert-or-update operation is not guaranteed to be done atomically, for that
		/// it would have to be done within a transaction.
		/// </remarks>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static Task<bool> InsertOrUpdateAsync(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
		}

		/// <summary>
		/// Tries to add a new record to the database as given, but if that fails with
		/// duplicate key constraint, proceeds to "update" instead.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <returns>True if record is added, false if record was found and updated instead.</returns>
		/// <remarks>
		/// The insert-or-update operation is not guaranteed to be done atomically, for that
		/// it would have to be done within a transaction.
		/// </remarks>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static bool InsertOrUpdate(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes, int licenceNumber)
		{
			// Both the timestamp and the licence number are set before the ORM chooses between
			// insert and update, so they are written in either case.
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;

			item.UpdateDateTimeUtc = DateTime.UtcNow;
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Tries to add a new record to the database as given, but if that fails with
		/// duplicate key constraint, proceeds to "update" instead.
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="licenceNumber">If greater than 0, sets the update-licence-number field
		/// to this value.</param>
		/// <returns>True if record is added, false if record was found and updated instead.</returns>
		/// <remarks>
		/// The insert-or-update operation is not guaranteed to be done atomically, for that
		/// it would have to be done within a transaction.
		/// </remarks>
		/// <remarks>
		/// Sets the 'update date-time' field to now.
		/// </remarks>
		public static Task<bool> InsertOrUpdateAsync(this JuniorClub item, IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes, int licenceNumber)
		{
			if (licenceNumber > 0)
				item.UpdateLicenceNumber = licenceNumber;

			item.UpdateDateTimeUtc = DateTime.UtcNow;
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion //InsertOrUpdate

		#region Delete

		public static bool Delete(this JuniorClub item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this JuniorClub item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		public static bool Delete(IOrm orm, int juniorClubId, bool mustSucceed)
		{
			// A fresh instance carries the metadata defaults, and only the key is set before the
			// delete.
			JuniorClub item = new JuniorClub();
			item.SetKey(juniorClubId);

			return item.Delete(orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int juniorClubId, bool mustSucceed)
		{
			JuniorClub item = new JuniorClub();
			item.SetKey(juniorClubId);

			return item.DeleteAsync(orm, mustSucceed);
		}

		#endregion //Delete

		/// <summary>
		/// Sets the key fields of the entity to the given key.
		/// </summary>
		public static void SetKey(this JuniorClub item, int juniorClubId)
		{
			item.JuniorClubId = juniorClubId;
		}

		/// <summary>
		/// Gets the key fields of the entity to the given key.
		/// </summary>
		public static void GetKey(this JuniorClub item, out int juniorClubId)
		{
			juniorClubId = item.JuniorClubId;
		}

		#region FindAll

		#region By Key

		#endregion //By Key

		#region Non-Static

		public static JuniorClub[] FindAll(IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<JuniorClubFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<JuniorClub[]> FindAllAsync(IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<JuniorClubFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static JuniorClub[] FindAll(IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<JuniorClubFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Every RecordData row the ORM reads is wrapped through Create, which checks it
			// against this table's invariant metadata.
			return Utilities.ConvertAll<RecordData,JuniorClub>(
				orm.ReadAll(JuniorClubMetadata.Invariant, Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition,
						Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				JuniorClub.Create);
		}

		public static async Task<JuniorClub[]> FindAllAsync(IOrm orm, IEnumerable<JuniorClubFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<JuniorClubFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll<RecordData,JuniorClub>(
				await orm.ReadAllAsync(JuniorClubMetadata.Invariant, Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition,
						Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				JuniorClub.Create);
		}

		#endregion //Non-Static

		#endregion //FindAll

		#region *All

		public static int InsertAll(IOrm orm, IList<JuniorClub> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<JuniorClub> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		public static int InsertAll(IOrm orm, IList<JuniorClub> items, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			// Items are turned into their RecordData in list order; the returned count comes from
			// the ORM.
			return orm.InsertAll(Utilities.ConvertAll<JuniorClub, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<JuniorClub> items, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll<JuniorClub, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<JuniorClub> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<JuniorClub> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<JuniorClub> items, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll<JuniorClub, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<JuniorClub> items, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll<JuniorClub, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<JuniorClub> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<JuniorClub> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<JuniorClub> items, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll<JuniorClub, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<JuniorClub> items, IEnumerable<JuniorClubFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<JuniorClub, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<JuniorClubFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static int DeleteAll(IOrm orm, IList<JuniorClub> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll<JuniorClub, RecordData>(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<JuniorClub> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll<JuniorClub, RecordData>(items, GetRecordData));
		}

		#endregion //*All

		/// <summary>
		/// A private helper util to convert its argument.
		/// </summary>
		private static int CastFieldIndexToInt(JuniorClubFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// A private helper util to convert its argument.
		/// </summary>
		private static RecordData GetRecordData(JuniorClub item)
		{
			return item.RecordData;
		}
	}

	#endregion //JuniorClubOrm
}
