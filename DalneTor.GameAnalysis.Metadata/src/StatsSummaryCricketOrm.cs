using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// Provides methods for performing Object-Relational Mapping for the StatsSummaryCricket type.
	/// </summary>
	public static class StatsSummaryCricketOrm
	{
		/// <summary>
		/// Attempts to locate a data record with a key that matches the specified item's key and retrieves its field values.
		/// If a match is found, updates the current item with the retrieved field values and returns <c>true</c>.
		/// Otherwise; if no match is found; returns <c>false</c>.
		/// This function does not modify the underlying database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="mustBeFound">True to raise an exception is no matching record is found</param>
		/// <returns>True if a match was found</returns>
		/// <exception cref="DataNotFoundException">mustBeFound is True and no matching record was found</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		public static bool Find
		(
			this StatsSummaryCricket item,
			IOrm orm,
			int matchId,
			int clubId,
			int playerId,
			int partnerId,
			int inning,
			int spell,
			int opponentId,
			int powerPlay,
			StatsSummaryCricketType type,
			bool mustBeFound
		)
		{
			// The field-less overload passes null for fieldIndexes. The other field-less overloads
			// in this class do the same, so each pair must agree on what null means.
			return item.Find(orm, matchId, clubId, playerId, partnerId, inning, spell, opponentId, powerPlay, type, mustBeFound, null);
		}

		/// <summary>
		/// Asynchronously attempts to locate a data record with a key that matches the specified item's key and retrieves its field values.
		/// If a match is found, updates the current item with the retrieved field values and returns <c>true</c>.
		/// Otherwise; if no match is found; returns <c>false</c>.
		/// This function does not modify the underlying database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="mustBeFound">True to raise an exception is no matching record is found</param>
		/// <returns>A task that right away produces True if a match was found</returns>
		/// <exception cref="DataNotFoundException">mustBeFound is True and no matching record was found</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		public static Task<bool> FindAsync
		(
			this StatsSummaryCricket item,
			IOrm orm,
			int matchId,
			int clubId,
			int playerId,
			int partnerId,
			int inning,
			int spell,
			int opponentId,
			int powerPlay,
			StatsSummaryCricketType type,
			bool mustBeFound
		)
		{
			return FindAsync(item, orm, matchId, clubId, playerId, partnerId, inning, spell, opponentId, powerPlay, type, mustBeFound, null);
		}

		/// <summary>
		/// Attempts to locate a data record with a key that matches the key that is specified in the current item, using the specified fields within that record only.
		/// If a match is found, updates the current item with the retrieved field values and returns <c>true</c>.
		/// Otherwise; if no match is found; returns <c>false</c>.
		/// 
		/// This function does not modify the underlying database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be read from the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <param name="mustBeFound">True to raise an exception is no matching record is found</param>
		/// <returns>True if a match was found</returns>
		/// <exception cref="DataNotFoundException">mustBeFound is True and no matching record was found</exception>
		/// <exception cref="MissingKeyException">The current item's key is incomplete</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static bool Find
		(
			this StatsSummaryCricket item,
			IOrm orm,
			int matchId,
			int clubId,
			int playerId,
			int partnerId,
			int inning,
			int spell,
			int opponentId,
			int powerPlay,
			StatsSummaryCricketType type,
			bool mustBeFound,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// The current key is saved first so that a failed lookup can put it back and leave the
			// item's key as it was before the call.
			int savedMatchId, savedClubId, savedPlayerId, savedPartnerId, savedInning, savedSpell, savedOpponentId, savedPowerPlay;
			StatsSummaryCricketType savedType;

			item.GetKey(out savedMatchId, out savedClubId, out savedPlayerId, out savedPartnerId, out savedInning, out savedSpell, out savedOpponentId, out savedPowerPlay, out savedType);
			// The key must be written into the item before Select runs, because Select finds the
			// record by the item's own key fields and takes no key arguments.
			item.SetKey(matchId, clubId, playerId, partnerId, inning, spell, opponentId, powerPlay, type);

			// On a match the item keeps the requested key, and the selected fields are overwritten
			// with the stored values.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			// The key is restored only when Select returns false. If Select throws, for example
			// DataNotFoundException when mustBeFound is true, this line is skipped and the item
			// keeps the requested key.
			item.SetKey(savedMatchId, savedClubId, savedPlayerId, savedPartnerId, savedInning, savedSpell, savedOpponentId, savedPowerPlay, savedType);
			return false;
		}

		/// <summary>
		/// Asynchronously attempts to locate a data record with a key that matches the key that is specified in the current item, using the specified fields within that record only.
		/// If a match is found, updates the current item with the retrieved field values and returns <c>true</c>.
		/// Otherwise; if no match is found; returns <c>false</c>.
		/// 
		/// This function does not modify the underlying database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be read from the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <param name="mustBeFound">True to raise an exception is no matching record is found</param>
		/// <returns>A task that right away produces True if a match was found</returns>
		/// <exception cref="DataNotFoundException">mustBeFound is True and no matching record was found</exception>
		/// <exception cref="MissingKeyException">The current item's key is incomplete</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static async Task<bool> FindAsync
		(
			this StatsSummaryCricket item,
			IOrm orm,
			int matchId,
			int clubId,
			int playerId,
			int partnerId,
			int inning,
			int spell,
			int opponentId,
			int powerPlay,
			StatsSummaryCricketType type,
			bool mustBeFound,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// This works like the synchronous Find with a field list, but the item holds the
			// requested key for the whole time the select is awaited. Other code that reads the
			// same item during that time sees the new key.
			int savedMatchId, savedClubId, savedPlayerId, savedPartnerId, savedInning, savedSpell, savedOpponentId, savedPowerPlay;
			StatsSummaryCricketType savedType;

			item.GetKey(out savedMatchId, out savedClubId, out savedPlayerId, out savedPartnerId, out savedInning, out savedSpell, out savedOpponentId, out savedPowerPlay, out savedType);
			item.SetKey(matchId, clubId, playerId, partnerId, inning, spell, opponentId, powerPlay, type);

			// On a match the item keeps the requested key and the selected fields are overwritten.
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			// The key is restored only on a false result. An exception from SelectAsync skips this
			// line, so the item keeps the requested key.
			item.SetKey(savedMatchId, savedClubId, savedPlayerId, savedPartnerId, savedInning, savedSpell, savedOpponentId, savedPowerPlay, savedType);
			return false;
		}

		/// <summary>
		/// Attempts to locate a data record with a key that matches the key that is specified in the current item, using the specified fields within that record only.
		/// If a match is found, updates the current item with the retrieved field values and returns <c>true</c>.
		/// Otherwise; if no match is found; returns <c>false</c>.
		/// 
		/// This function does not modify the underlying database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="mustBeFound">True to raise an exception is no matching record is found</param>
		/// <returns>True if a match was found</returns>
		/// <exception cref="DataNotFoundException">mustBeFound is True and no matching record was found</exception>
		/// <exception cref="MissingKeyException">The current item's key is incomplete</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static bool Select
		(
			this StatsSummaryCricket item,
			IOrm orm,
			bool mustBeFound
		)
		{
			return item.Select(orm, mustBeFound, null);
		}

		/// <summary>
		/// Asynchronously attempts to locate a data record with a key that matches the key that is specified in the current item, using the specified fields within that record only.
		/// If a match is found, updates the current item with the retrieved field values and returns <c>true</c>.
		/// Otherwise; if no match is found; returns <c>false</c>.
		/// 
		/// This function does not modify the underlying database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="mustBeFound">True to raise an exception is no matching record is found</param>
		/// <returns>A task that right away produces True if a match was found</returns>
		/// <exception cref="DataNotFoundException">Raised when mustBeFound is true, if no matching record was found</exception>
		/// <exception cref="MissingKeyException">The current item's key is incomplete</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static Task<bool> SelectAsync
		(
			this StatsSummaryCricket item,
			IOrm orm,
			bool mustBeFound
		)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Attempts to locate a data record with a key that matches the key that is specified in the current item, using the specified fields within that record only.
		/// If a match is found, updates the current item with the retrieved field values and returns <c>true</c>.
		/// Otherwise; if no match is found; returns <c>false</c>.
		/// 
		/// This function does not modify the underlying database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="mustBeFound">True to raise an exception is no matching record is found</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be read from the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>True if a match was found</returns>
		/// <exception cref="DataNotFoundException">mustBeFound is True and no matching record was found</exception>
		/// <exception cref="MissingKeyException">The current item's key is incomplete</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static bool Select
		(
			this StatsSummaryCricket item,
			IOrm orm,
			bool mustBeFound,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// The enum values are cast to plain ints for the IOrm call, so each
			// StatsSummaryCricketFieldIndex value is taken as a field position. The table name is
			// passed as a literal and is not taken from a metadata class.
			return orm.Select(item.RecordData, mustBeFound, "StatsSummaryCricket", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously attempts to locate a data record with a key that matches the key that is specified in the current item, using the specified fields within that record only.
		/// If a match is found, updates the current item with the retrieved field values and returns <c>true</c>.
		/// Otherwise; if no match is found; returns <c>false</c>.
		/// 
		/// This function does not modify the underlying database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="mustBeFound">True to raise an exception is no matching record is found</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be read from the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>A task that right away produces True if a match was found</returns>
		/// <exception cref="DataNotFoundException">mustBeFound is True and no matching record was found</exception>
		/// <exception cref="MissingKeyException">The current item's key is incomplete</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static Task<bool> SelectAsync
		(
			this StatsSummaryCricket item,
			IOrm orm,
			bool mustBeFound,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// This uses the same int conversion and table literal as the synchronous Select. The
			// returned task is passed straight through, so exceptions thrown inside the IOrm
			// surface when it is awaited.
			return orm.SelectAsync(item.RecordData, mustBeFound, "StatsSummaryCricket", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Inserts this item into the database as a new record.
		/// 
		/// This function assumes an autoincrementing database-engine-calculated value is to be used as the item's first key field.
		/// The new value is allocated during this call, and assigned to the first key field in the current item.
		/// If a specific value is to be used instead, it must be assigned to the key field before this function is called.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		public static void AddNew
		(
			this StatsSummaryCricket item,
			IOrm orm
		)
		{
			item.AddNew(orm, null);
		}

		/// <summary>
		/// Asynchronously inserts this item into the database as a new record.
		/// 
		/// This function assumes an autoincrementing database-engine-calculated value is to be used as the item's first key field.
		/// The new value is allocated during this call, and assigned to the first key field in the current item.
		/// If a specific value is to be used instead, it must be assigned to the key field before this function is called.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		public static Task AddNewAsync
		(
			this StatsSummaryCricket item,
			IOrm orm
		)
		{
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Inserts this item into the database as a new record.
		/// 
		/// This function assumes an autoincrementing database-engine-calculated value is to be used as the item's first key field.
		/// The new value is allocated during this call, and assigned to the first key field in the current item.
		/// If a specific value is to be used instead, it must be assigned to the key field before this function is called.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static void AddNew
		(
			this StatsSummaryCricket item,
			IOrm orm,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// The item's RecordData is passed to Insert by reference. Any value the IOrm writes
			// into it, such as an allocated key, becomes visible through the item.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously inserts this item into the database as a new record.
		/// 
		/// This function assumes an autoincrementing database-engine-calculated value is to be used as the item's first key field.
		/// The new value is allocated during this call, and assigned to the first key field in the current item.
		/// If a specific value is to be used instead, it must be assigned to the key field before this function is called.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static async Task AddNewAsync
		(
			this StatsSummaryCricket item,
			IOrm orm,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// The await only forwards completion. No work follows it, and exceptions surface to
			// the caller's await.
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Update fields in the current item into its corresponding record in the database.
		/// For fields which are empty references, no updates are made to the database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <returns>False if item's key is not complete, so the update could not go through.</returns>
		public static bool Update
		(
			this StatsSummaryCricket item,
			IOrm orm
		)
		{
			return item.Update(orm, null);
		}

		/// <summary>
		/// Asynchronously update fields in the current item into its corresponding record in the database.
		/// For fields which are empty references, no updates are made to the database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <returns>A task that will produce False if item's key is not complete, so the update could not go through.</returns>
		public static Task<bool> UpdateAsync
		(
			this StatsSummaryCricket item,
			IOrm orm
		)
		{
			return item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// Update fields in the current item into its corresponding record in the database.
		/// For fields which are empty references, no updates are made to the database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>False if item's key is not complete, so the update could not go through.</returns>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static bool Update
		(
			this StatsSummaryCricket item,
			IOrm orm,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// The bool result comes straight from IOrm.Update, and this method adds no key check
			// of its own.
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously update fields in the current item into its corresponding record in the database.
		/// For fields which are empty references, no updates are made to the database.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>A task that will produce False if item's key is not complete, so the update could not go through.</returns>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static Task<bool> UpdateAsync
		(
			this StatsSummaryCricket item,
			IOrm orm,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// InsertOrUpdate fields in the current item into the database.
		/// Inserts if there is no pre-existing match, updates if there is.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <returns>False if an update was performed, but failed due to the item's key being incomplete.</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		public static bool InsertOrUpdate
		(
			this StatsSummaryCricket item,
			IOrm orm
		)
		{
			return item.InsertOrUpdate(orm, null);
		}

		/// <summary>
		/// Asynchronously InsertOrUpdate fields in the current item into the database.
		/// Inserts if there is no pre-existing match, updates if there is.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <returns>A task that right away produces False if an update was performed, but failed due to the item's key being incomplete.</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		public static Task<bool> InsertOrUpdateAsync
		(
			this StatsSummaryCricket item,
			IOrm orm
		)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// InsertOrUpdate fields in the current item into the database.
		/// Inserts if there is no pre-existing match, updates if there is.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>False if an update was performed, but failed due to the item's key being incomplete.</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static bool InsertOrUpdate
		(
			this StatsSummaryCricket item,
			IOrm orm,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// The choice between insert and update is left to IOrm.InsertOrUpdate, and the result
			// is passed through unchanged.
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously InsertOrUpdate fields in the current item into the database.
		/// Inserts if there is no pre-existing match, updates if there is.
		/// </summary>
		/// <param name="item">The current item</param>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>A task that right away produces False if an update was performed, but failed due to the item's key being incomplete.</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>item</c> is null or<c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static Task<bool> InsertOrUpdateAsync
		(
			this StatsSummaryCricket item,
			IOrm orm,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes the record associated with this item from the database
		/// </summary>
		/// <param name="item">The current item. The current state of this object is unchanged when the operation completes.</param>
		/// <param name="orm">The database connection</param>
		/// <param name="mustSucceed">True to raise an exception if the delete operation fails (no record deleted). </param>
		/// <returns>True if a record was deleted.</returns>
		public static bool Delete
		(
			this StatsSummaryCricket item,
			IOrm orm,
			bool mustSucceed
		)
		{
			// Only the RecordData is passed, so the IOrm decides which of its fields identify the
			// record to delete.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Asynchronously deletes the record associated with this item from the database
		/// </summary>
		/// <param name="item">The current item. The current state of this object is unchanged when the operation completes.</param>
		/// <param name="orm">The database connection</param>
		/// <param name="mustSucceed">True to raise an exception if the delete operation fails (no record deleted). </param>
		/// <returns>A task that will produce True if a record was deleted.</returns>
		public static Task<bool> DeleteAsync
		(
			this StatsSummaryCricket item,
			IOrm orm,
			bool mustSucceed
		)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes the record associated with the key supplied (but containing NULLs for all other fields) from the database
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="mustSucceed">True to raise an exception if the delete operation fails (no record deleted). </param>
		/// <returns>True if a record was deleted.</returns>
		public static bool Delete
		(
			IOrm orm,
			int matchId,
			int clubId,
			int playerId,
			int partnerId,
			int inning,
			int spell,
			int opponentId,
			int powerPlay,
			StatsSummaryCricketType type,
			bool mustSucceed
		)
		{
			// A fresh item is built so that only the nine key fields carry caller values. Every
			// other field keeps its default from construction.
			StatsSummaryCricket item = new StatsSummaryCricket();
			item.SetKey(matchId, clubId, playerId, partnerId, inning, spell, opponentId, powerPlay, type);
			// This goes through the extension Delete, so the key-only overload and the item
			// overload behave the same way.
			return item.Delete(orm, mustSucceed);
		}

		/// <summary>
		/// Asynchronously deletes the record associated with the key supplied (but containing NULLs for all other fields) from the database
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="mustSucceed">True to raise an exception if the delete operation fails (no record deleted). </param>
		/// <returns>A task that will produce True if a record was deleted.</returns>
		public static Task<bool> DeleteAsync
		(
			IOrm orm,
			int matchId,
			int clubId,
			int playerId,
			int partnerId,
			int inning,
			int spell,
			int opponentId,
			int powerPlay,
			StatsSummaryCricketType type,
			bool mustSucceed
		)
		{
			// A fresh key-only item, as in the synchronous Delete, is used so that no other field
			// values are sent with the request.
			StatsSummaryCricket item = new StatsSummaryCricket();
			item.SetKey(matchId, clubId, playerId, partnerId, inning, spell, opponentId, powerPlay, type);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// Sets/replaces the values of this item's key fields
		/// </summary>
		/// <param name="item">The current item.</param>
		public static void SetKey
		(
			this StatsSummaryCricket item,
			int matchId,
			int clubId,
			int playerId,
			int partnerId,
			int inning,
			int spell,
			int opponentId,
			int powerPlay,
			StatsSummaryCricketType type
		)
		{
			// Field order here matches GetKey. Find depends on the two methods round-tripping all
			// nine key fields, so a key field added to one must be added to the other.
			item.MatchId = matchId;
			item.ClubId = clubId;
			item.PlayerId = playerId;
			item.PartnerId = partnerId;
			item.Inning = inning;
			item.Spell = spell;
			item.OpponentId = opponentId;
			item.PowerPlay = powerPlay;
			item.Type = type;
		}

		/// <summary>
		/// Gets the values of this item's key fields
		/// </summary>
		/// <param name="item">The current item.</param>
		public static void GetKey
		(
			this StatsSummaryCricket item,
			out int matchId,
			out int clubId,
			out int playerId,
			out int partnerId,
			out int inning,
			out int spell,
			out int opponentId,
			out int powerPlay,
			out StatsSummaryCricketType type
		)
		{
			// These are copied out field by field. The out values are plain ints and an enum, so
			// later changes to the item do not affect them.
			matchId = item.MatchId;
			clubId = item.ClubId;
			playerId = item.PlayerId;
			partnerId = item.PartnerId;
			inning = item.Inning;
			spell = item.Spell;
			opponentId = item.OpponentId;
			powerPlay = item.PowerPlay;
			type = item.Type;
		}

		/// <summary>
		/// Selects the specified field values of all records from the database, and constructs data transfer objects for them.
		/// The rows are sorted as specified.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be read from the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <param name="sqlCondition">A SQL boolean condition to filter the rows</param>
		/// <param name="orderByFieldIndexes">The indexes of the fields to order the results by, in sequence</param>
		/// <param name="topLimitCount">An optional maximum number of records to return (0 for no limit).</param>
		/// <returns>The items retrieved.</returns>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> or <c>orderByFieldIndexes</c> is not valid for this type.</exception>
		public static StatsSummaryCricket[] FindAll
		(
			IOrm orm,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes = null,
			string sqlCondition = null,
			IEnumerable<StatsSummaryCricketFieldIndex> orderByFieldIndexes = null,
			int topLimitCount = -1
		)
		{
			// The overload without distinct always asks for non-distinct rows.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}


		/// <summary>
		/// Asynchronously selects the specified field values of all records from the database, and constructs data transfer objects for them.
		/// The rows are sorted as specified.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be read from the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <param name="sqlCondition">A SQL boolean condition to filter the rows</param>
		/// <param name="orderByFieldIndexes">The indexes of the fields to order the results by, in sequence</param>
		/// <param name="topLimitCount">An optional maximum number of records to return (0 for no limit).</param>
		/// <returns>A task that right away produces the items retrieved.</returns>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> or <c>orderByFieldIndexes</c> is not valid for this type.</exception>
		public static Task<StatsSummaryCricket[]> FindAllAsync
		(
			IOrm orm,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<StatsSummaryCricketFieldIndex> orderByFieldIndexes,
			int topLimitCount
		)
		{
			// This is the same as the synchronous FindAll: distinct is false.
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Selects the specified field values of all records from the database, and constructs data transfer objects for them.
		/// The rows are sorted as specified.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be read from the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <param name="sqlCondition">A SQL boolean condition to filter the rows</param>
		/// <param name="orderByFieldIndexes">The indexes of the fields to order the results by, in sequence</param>
		/// <param name="topLimitCount">An optional maximum number of records to return (0 for no limit).</param>
		/// <param name="distinct">True to return only distinct records</param>
		/// <returns>The items retrieved.</returns>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> or <c>orderByFieldIndexes</c> is not valid for this type.</exception>
		public static StatsSummaryCricket[] FindAll
		(
			IOrm orm,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<StatsSummaryCricketFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct
		)
		{
			// StatsSummaryCricketMetadata.Invariant names the table and fields for the read. Each
			// returned RecordData is wrapped by StatsSummaryCricket.Create, so the result array
			// keeps the order returned by the IOrm.
			return orm.ReadAll(StatsSummaryCricketMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(StatsSummaryCricket.Create);
		}

		/// <summary>
		/// Asynchronously selects the specified field values of all records from the database, and constructs data transfer objects for them.
		/// The rows are sorted as specified.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be read from the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <param name="sqlCondition">A SQL boolean condition to filter the rows</param>
		/// <param name="orderByFieldIndexes">The indexes of the fields to order the results by, in sequence</param>
		/// <param name="topLimitCount">An optional maximum number of records to return (0 for no limit).</param>
		/// <param name="distinct">True to return only distinct records</param>
		/// <returns>A task that right away produces the items retrieved.</returns>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> or <c>orderByFieldIndexes</c> is not valid for this type.</exception>
		public static async Task<StatsSummaryCricket[]> FindAllAsync
		(
			IOrm orm,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<StatsSummaryCricketFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct
		)
		{
			// The parentheses are needed so that ConvertAll runs on the awaited rows and not on
			// the Task.
			return (await orm.ReadAllAsync(StatsSummaryCricketMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(StatsSummaryCricket.Create);
		}

		/// <summary>
		/// Inserts a number of StatsSummaryCricket items into the database as new records.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <returns>The number of written to the database</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		public static int InsertAll
		(
			IOrm orm,
			IList<StatsSummaryCricket> items
		)
		{
			// The field-less bulk overloads pass null for fieldIndexes, the same as the
			// single-item overloads.
			return InsertAll(orm, items, null);
		}

		/// <summary>
		/// Asynchronously inserts a number of StatsSummaryCricket items into the database as new records.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <returns>A task that right away produces the number of written to the database</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		public static Task<int> InsertAllAsync
		(
			IOrm orm,
			IList<StatsSummaryCricket> items
		)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Inserts a number of StatsSummaryCricket items into the database as new records.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>The number of records written to the database</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static int InsertAll
		(
			IOrm orm,
			IList<StatsSummaryCricket> items,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// The items are mapped to their RecordData in list order before the call. A null entry
			// makes GetRecordData throw NullReferenceException before anything is sent to the
			// database.
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously inserts a number of StatsSummaryCricket items into the database as new records.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>A task that right away produces the number of records written to the database</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static Task<int> InsertAllAsync
		(
			IOrm orm,
			IList<StatsSummaryCricket> items,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// The RecordData list is built synchronously, so a null entry throws before a task is
			// returned.
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Updates fields in all StatsSummaryCricket items into their corresponding records in the database.
		/// For fields which are empty references, no updates are made to the database.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <returns>The number of records affected</returns>
		public static int UpdateAll
		(
			IOrm orm,
			IList<StatsSummaryCricket> items
		)
		{
			return UpdateAll(orm, items, null);
		}

		/// <summary>
		/// Asynchronously updates fields in all StatsSummaryCricket items into their corresponding records in the database.
		/// For fields which are empty references, no updates are made to the database.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <returns>A task that right away produces the number of records affected</returns>
		public static Task<int> UpdateAllAsync
		(
			IOrm orm,
			IList<StatsSummaryCricket> items
		)
		{
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Updates fields in all StatsSummaryCricket items into their corresponding records in the database.
		/// For fields which are empty references, no updates are made to the database.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>The number of records affected</returns>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static int UpdateAll
		(
			IOrm orm,
			IList<StatsSummaryCricket> items,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// The same list conversion as InsertAll is used here. The count returned comes
			// straight from IOrm.UpdateAll.
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously updates fields in all StatsSummaryCricket items into their corresponding records in the database.
		/// For fields which are empty references, no updates are made to the database.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>A task that right away produces the number of records affected</returns>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static Task<int> UpdateAllAsync
		(
			IOrm orm,
			IList<StatsSummaryCricket> items,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Inserts or updates fields in all StatsSummaryCricket items into their corresponding records in the database.
		/// Inserts if there is no prexisting match, updates if there is.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <returns>The number of records written to the database</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		public static int InsertOrUpdateAll
		(
			IOrm orm,
			IList<StatsSummaryCricket> items
		)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		/// <summary>
		/// Asynchronously inserts or updates fields in all StatsSummaryCricket items into their corresponding records in the database.
		/// Inserts if there is no prexisting match, updates if there is.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <returns>A task that right away produces the number of records written to the database</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		public static Task<int> InsertOrUpdateAllAsync
		(
			IOrm orm,
			IList<StatsSummaryCricket> items
		)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Inserts or updates fields in all StatsSummaryCricket items into their corresponding records in the database.
		/// Inserts if there is no prexisting match, updates if there is.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>The number of records written to the database</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static int InsertOrUpdateAll
		(
			IOrm orm,
			IList<StatsSummaryCricket> items,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			// Each item's RecordData is passed by reference, so values the IOrm writes back are
			// visible through the original items.
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously inserts or updates fields in all StatsSummaryCricket items into their corresponding records in the database.
		/// Inserts if there is no prexisting match, updates if there is.
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <param name="fieldIndexes">The indexes of the fields that are to be written to the database. Call GetFieldIndex to determine the index of a given field.</param>
		/// <returns>A task that right away produces the number of records written to the database</returns>
		/// <exception cref="ResourceConstraintException">The primary key or a unique index key within this item already exists in the database.</exception>
		/// <exception cref="ArgumentNullException"><c>orm</c> is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">An index in <c>fieldIndexes</c> is not valid for this type.</exception>
		public static Task<int> InsertOrUpdateAllAsync
		(
			IOrm orm,
			IList<StatsSummaryCricket> items,
			IEnumerable<StatsSummaryCricketFieldIndex> fieldIndexes
		)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		/// <summary>
		/// Deletes all StatsSummaryCricket items from the database
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <returns>The number of records deleted</returns>
		public static int DeleteAll
		(
			IOrm orm,
			IList<StatsSummaryCricket> items
		)
		{
			// Each item's RecordData is passed whole, and the IOrm picks out the key fields. An
			// empty list yields an empty RecordData list.
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// Asynchronously deletes all StatsSummaryCricket items from the database
		/// </summary>
		/// <param name="orm">The database connection</param>
		/// <param name="items">The items to insert</param>
		/// <returns>A task that right away produces the number of records deleted</returns>
		public static Task<int> DeleteAllAsync
		(
			IOrm orm,
			IList<StatsSummaryCricket> items
		)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}



		/// <summary>
		/// This is a named method and not a lambda so that every overload shares one converter
		/// delegate target. The cast keeps the enum's numeric value unchanged.
		/// </summary>
		private static int CastFieldIndexToInt(StatsSummaryCricketFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// A null item throws NullReferenceException here, which aborts the whole bulk call.
		/// </summary>
		private static RecordData GetRecordData(StatsSummaryCricket item)
		{
			return item.RecordData;
		}
	}
}
