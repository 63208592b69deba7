/*
 * Gives callers one object for reading and writing the application's records, backed by a single
 * DBDatabase and an injected INextNumber source. Most query methods follow the same path. They
 * create a SqlBuilder, append a WHERE fragment of column names and values, and turn it into a
 * string. That string goes to a generated *Orm.FindAll with an optional field list, an optional
 * ordering and a row limit of -1 or 1. The remaining methods forward to static *DB helpers with
 * this instance's Orm or the database itself. Access-filtered lookups first fetch the region, role
 * and asset-access caches from the ORM. The only shared state is the database reference, which
 * Dispose releases and clears, so every data call must happen before Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;

using DalneTor.Core;
using DalneTor.Data;
using DalneTor.Metadata;

using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
	/// <summary>
	/// Data access facade over one DBDatabase. Most methods build a WHERE condition with the
	/// database's SqlBuilder and hand it to the matching generated Orm.FindAll, or forward to a *DB
	/// helper with this instance's Orm. The instance owns the database and disposes it in Dispose.
	/// </summary>
	public class AMSDataAccessDB : IDataAccess, ISupportIOrm, INextNumber, IDisposable
	{
		/// <summary>
		/// The single database handle that every query goes through, either directly or through its
		/// Orm. It is not readonly because Dispose sets it to null. After that, members that read
		/// it fail instead of reaching a disposed database.
		/// </summary>
		private DalneTor.Data.DBDatabase _db; 
		/// <summary>
		/// Number source used only by the two numbering methods. Dispose leaves it untouched, so
		/// its lifetime is managed by whoever passed it in.
		/// </summary>
		private readonly INextNumber _nextNumber;
		
		/// <summary>
		/// Only db is null-checked. nextNumber is stored as given and used only by SetNextNumber
		/// and GetNextNumber.
		/// </summary>
		public AMSDataAccessDB(DalneTor.Data.DBDatabase db, INextNumber nextNumber)
        {
	        // Rejecting null here means the other members can read _db or Orm without their own
	        // null check, as long as Dispose has not run.
	        if (db == null)
            {
	            throw new ArgumentNullException("db");
            }

	        // Dispose later disposes this database, so by passing it in the caller gives up
	        // control of its lifetime to this object.
	        this._db = db;
	        this._nextNumber = nextNumber;
        }
		
		/// <summary>
		/// Reads _db on every access, so after Dispose this throws instead of returning a stale
		/// ORM.
		/// </summary>
		public IOrm Orm { get { return _db.Orm; } }
		
		/// <summary>
		/// Only forwards to the injected source. This class keeps no counter of its own, so the new
		/// value is seen only by that source.
		/// </summary>
		public void SetNextNumber(AutoNumberType nextNumberType, int value)
        {
	        this._nextNumber.SetNextNumber(nextNumberType, value);
        }
 
        /// <summary>
        /// count is passed straight through to the number source. GetSCPersonBatchNextNumber asks
        /// for exactly 1.
        /// </summary>
        public int GetNextNumber(AutoNumberType nextNumberType, int count)
        {
            // The returned value comes straight from the number source. With count above 1, how
            // the reserved block relates to the returned number is decided there, not here.
            return _nextNumber.GetNextNumber(nextNumberType, count);
        }

		/// <summary>
		/// Forwards the caller's region id unchanged. Unlike GetSCPrograms, no widening to other
		/// accessible regions happens before the call.
		/// </summary>
		public Person[] GetSCProgramAuthors(int userRegionId)
		{
			return SCProgramDB.GetAuthors(Orm, userRegionId);
		}
		
		/// <summary>
		/// Apart from the computed region list and the fixed name ordering, every filter argument
		/// is forwarded as given. The two null arguments to GetPrograms are always null, so callers
		/// of this method cannot set them.
		/// </summary>
		public SCProgram[] GetSCPrograms(int userId, int userRegionId, bool restrictToCloneable, int filterTypeId, int filterLevelId, string searchText, int createdById)
		{
			// The region list is widened from the caller's region by the region cache. The two
			// true flags go to AccessibleRegionIds unchanged, so the programs returned are those
			// of every region the cache reports as reachable, not only userRegionId.
			int[] regionIds = RegionManager.GetCache(Orm).AccessibleRegionIds(userRegionId, true, true);
			// Results are ordered by program name.
			return SCProgramDB.GetPrograms(Orm, null, userId, regionIds, restrictToCloneable, filterTypeId, filterLevelId, searchText, createdById, null, new SCProgramFieldIndex[] { SCProgramFieldIndex.fldName });
		}
		
		/// <summary>
		/// Lookup by explicit program ids only. No user, region, cloneable or search filter is
		/// applied, which is the difference from GetSCPrograms.
		/// </summary>
		public SCProgram[] FindSCPrograms(int[] programIds)
		{
			return SCProgramDB.GetPrograms(Orm, null, programIds);
		}
		
		public SCWeek[] GetSCWeeksForProgram(int programId)
		{
			// A one-element enum array holds the enum's default member (value 0), so the weeks are
			// ordered by that field.
			return SCWeekDB.GetWeeks(Orm, null, programId, new SCWeekFieldIndex[1]);
		}
		
		/// <summary>
		/// Three session lookups share SCSessionDB.GetSessions: by session ids here, then by one
		/// week id, then by a list of week ids. The argument count and the int versus int[] type
		/// select which helper overload, and so which filter column, is used.
		/// </summary>
		public SCSession[] FindSCSessions(int[] sessionIds)
		{
			return SCSessionDB.GetSessions(Orm, null, sessionIds);
		}
		
		public SCSession[] GetSCSessionsForWeek(int weekId)
		{
			// The trailing null is forwarded unchanged, just as in the list-of-weeks form below.
			return SCSessionDB.GetSessions(Orm, null, weekId, null);
		}
		
		public SCSession[] GetSCSessionsForWeeks(int[] weekIds)
		{
			return SCSessionDB.GetSessions(Orm, null, weekIds, null);
		}
		
		public SCSessionElement[] GetSCSessionElements(int sessionId)
		{
			// Elements come back in LineOrder, so callers can rely on display order.
			return SCSessionElementDB.GetSessionElements(Orm, null, sessionId, new SCSessionElementFieldIndex[] { SCSessionElementFieldIndex.fldSortOrder });
		}

		public SCPersonProgram[] FindSCPersonPrograms(int[] personProgramIds)
		{
			// A null field list lets FindAll load its default set of columns.
			SCPersonProgramFieldIndex[] fieldIndexes = null;
			// The builder comes from the same Orm that FindAll receives, so the condition text and
			// the query run against one ORM instance.
			var sb = this.Orm.CreateSqlBuilder();
			// Filters on the person program primary key. Each id matches at most one row.
			sb.AppendNameIn(SCPersonProgramFieldIndex.fldPersonProgramId, personProgramIds);
			
			SCPersonProgramFieldIndex[] orderBy = new SCPersonProgramFieldIndex[] { SCPersonProgramFieldIndex.fldProgramId };
			// Across this class -1 is passed wherever no row limit is wanted, and 1 where only the
			// first row of an ordered result is kept.
			int topCountLimit = -1;
			// Ordering by program id keeps person programs of the same program next to each other
			// in the returned array.
			return SCPersonProgramOrm.FindAll(this.Orm, fieldIndexes, sb.ToString(), orderBy, topCountLimit);
		}
		
		public SCPersonWeek[] GetSCPersonWeeksForPersonProgram(int personProgramId)
		{
			return SCPersonWeekDB.GetPersonWeeks(Orm, null, personProgramId);
		}
		
		/// <summary>
		/// The list overload takes a List&lt;int&gt;, not an IList or ICollection, so callers
		/// holding another collection type must convert it first.
		/// </summary>
		public SCPersonWeek[] GetSCPersonWeeksForPersonPrograms(List<int> personProgramIds)
		{
			return SCPersonWeekDB.GetPersonWeeks(Orm, null, personProgramIds);
		}
		
		/// <summary>
		/// Each call asks the number source for a single number of the SCPersonSessionBatch kind.
		/// The value is only returned and is not saved with any record here.
		/// </summary>
		public int GetSCPersonBatchNextNumber()
		{
			return GetNextNumber(AutoNumberType.SCPersonSessionBatch, 1);
		}

		public SCPersonSession[] FindSCPersonSessions(IList<int> personSessionIds)
		{
			// Ascending by DateCommenced. GetSCPersonSessions further down uses the complemented
			// index for the opposite order.
			return SCPersonSessionDB.GetPersonSessionsByPersonSessionIds(Orm, null, personSessionIds, new[] { SCPersonSessionFieldIndex.fldDateSession });
		}

		public SCPersonSession[] GetPersonSessionsForPersonWeek(int personWeekId)
		{
			// The int and List<int> overloads of SCPersonSessionDB.GetPersonSessions filter by
			// person week. Unlike most helpers in this class, no field-list argument is passed.
			return SCPersonSessionDB.GetPersonSessions(Orm, personWeekId);
		}

		public SCPersonSession[] GetPersonSessionsForPersonWeeks(List<int> personWeekIds)
		{
			return SCPersonSessionDB.GetPersonSessions(Orm, personWeekIds);
		}

		public SCPersonSession[] GetPersonSessionsForSessionGroup(int sessionGroupId)
		{
			// Looks up person sessions by session group id, a different key from person week or
			// person session id.
			return SCPersonSessionDB.GetPersonSessionsBySessionGroupId(Orm, null, sessionGroupId);
		}

		/// <summary>
		/// The result has three levels of keys: an int key, then a DateTime, then an int, with
		/// lists of person sessions as leaves. All grouping and filtering, including the date
		/// window and personWeekId, is done by SCPersonSessionDB.
		/// </summary>
		public Dictionary<int, Dictionary<DateTime, Dictionary<int, List<SCPersonSession>>>> GetSCPersonSessionsByPersonDateSCSessionId(int personId, DateTime sessionMinDate, DateTime sessionMaxDate, int[] sessionIds, int personWeekId)
		{
			return SCPersonSessionDB.GetSCPersonSessionsByPersonDateSCSessionId(Orm, personId, sessionMinDate, sessionMaxDate, sessionIds, personWeekId);
		}

		public SCPersonSessionBatch[] FindSCPersonSessionBatches(IList<int> personSessionBatchIds)
		{
			// A one-element array means the default enum member is the ordering field, as in
			// GetSCWeeksForProgram.
			return SCPersonSessionBatchDb.GetPersonSessionBatchesByPersonSessionBatchIds(Orm, null, personSessionBatchIds, new SCPersonSessionBatchFieldIndex[1]);
		}

		/// <summary>
		/// Overload that accepts the caller's ordering. The other GetTournamentsByTournamentIds
		/// calls the same helper with null ordering.
		/// </summary>
		public Tournament[] GetTournamentsByTournamentIds(TournamentFieldIndex[] fieldIndexes, ICollection<int> tournamentIds, IEnumerable<TournamentFieldIndex> orderByFieldIndexes)
		{
			return TournamentDB.FindMultiByTournamentIds(Orm, fieldIndexes, tournamentIds, orderByFieldIndexes);
		}

		/// <summary>
		/// The match string, type id and date bounds are all forwarded unchanged. How they are
		/// combined is decided by TournamentDB.
		/// </summary>
		public Tournament[] GetTournamentList(string matchString, int tournamentTypeId, DateTime startDate, DateTime endDate)
		{
			return TournamentDB.GetTournamentList(Orm, matchString, tournamentTypeId, startDate, endDate);
		}

		public PersonScheduleItem[] FindMultiPersonScheduleItemByPersonTournament(int personId, int tournamentId)
		{
			// Restricts schedule items to one person and one tournament at the same time, not
			// either one alone.
			return PersonScheduleItemDB.FindMultiByPersonTournament(Orm, null, personId, tournamentId);
		}

		public SCPersonOneRM[] GetSCPersonOneRMsByPersonId(int personId)
		{
			return SCPersonOneRMDB.FindAll(Orm, personId, -1);
		}

		/// <summary>
		/// Unlike the single-person overload, this returns a dictionary with an int key and lists
		/// of one-rep-max rows, built by the helper, rather than a flat array.
		/// </summary>
		public Dictionary<int, List<SCPersonOneRM>> GetSCPersonOneRMsByPersonIds(IList<int> personIds)
		{
			return SCPersonOneRMDB.FindAll(Orm, personIds);
		}

		public SCGroupCalendar2RoleMember[] FindSCGroupCalendarsWithEditAccess(int roleMembershipId)
		{
			// The three flags after roleMembershipId are always false, true, true. Only the
			// membership id varies between calls.
			return SCGroupCalendar2RoleMemberDB.FindAllByRoleMembershipId(Orm, null, roleMembershipId, false, true, true);
		}

		public IList<SCEntitySessionExercise> GetSCEntitySessionExercises(int personSessionId)
		{
			// The single-session overload orders by sort order alone, since every row shares the
			// one person session id that was wrapped into the array.
			return SCEntitySessionExerciseDB.GetExercises(Orm, null, new[] { personSessionId }, new SCEntitySessionExerciseFieldIndex[] { SCEntitySessionExerciseFieldIndex.fldSortOrder });
		}

		public IList<SCEntitySessionExercise> GetSCEntitySessionExercises(IList<int> personSessionIds)
		{
			// Ordered by person session first, so each session's exercises are contiguous and in
			// OrderInSession order.
			return SCEntitySessionExerciseDB.GetExercises(Orm, null, personSessionIds, new SCEntitySessionExerciseFieldIndex[] { SCEntitySessionExerciseFieldIndex.fldPersonSessionId, SCEntitySessionExerciseFieldIndex.fldSortOrder });
		}

		public IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFields(int personSessionId)
		{
			return SCEntitySessionExerciseFieldDB.FindAllByPersonSessionIds(Orm, null, new[] { personSessionId }, null);
		}

		public IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFields(IList<int> personSessionIds)
		{
			// Ordered by parent exercise id so fields group under their exercise. The
			// single-session overload passes no ordering.
			return SCEntitySessionExerciseFieldDB.FindAllByPersonSessionIds(Orm, null, personSessionIds, new[] { SCEntitySessionExerciseFieldFieldIndex.fldEntitySessionExerciseId });
		}

		/// <summary>
		/// Each key is a (ConversationThreadId, RoleId) pair. Each pair becomes a parenthesised AND
		/// term, and the terms are joined with OR, e.g. (T=1 AND R=2) OR (T=1 AND R=5).
		/// </summary>
		public ConversationThreadRole[] GetConversationThreadRolesByConversationThreadRoleIds(IList<Tuple<int, int>> keys)
		{
			// The builder is taken from _db directly and the query below uses _db.Orm, so this
			// method depends on the same database field as the Orm property.
			var sb = _db.CreateSqlBuilder();
			if (keys != null)
			{
				// The connector stays empty until the first key is written. Its emptiness
				// afterwards is how the method detects that the key list was empty.
				var connector = string.Empty;

				foreach (var key in keys)
				{
					sb.Append(connector);
					sb.Append('(');
					sb.AppendNameEqualsValue(ConversationThreadRoleFieldIndex.fldThreadId, key.Item1);
					sb.Append(" AND ");
					sb.AppendNameEqualsValue(ConversationThreadRoleFieldIndex.fldRoleTypeId, key.Item2);
					sb.Append(')');

					// Set only after the first term has been written, so the first term gets no
					// prefix and each later term gets " OR ". Setting it earlier would place OR
					// before the first term and produce invalid SQL.
					connector = " OR ";
				}

				// An empty key list would otherwise leave an empty condition, which would match
				// every row. 1=2 makes it match none. A null list skips this block entirely, so
				// the condition stays empty.
				if (string.IsNullOrEmpty(connector))
				{
					sb.Append("1=2");
				}
			}

			SqlBuilder whereCondition = sb;
			IEnumerable<ConversationThreadRoleFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			{
				// A null field list makes FindAll load its default columns. With null ordering the
				// row order is left to the database, and -1 means no row limit.
				return ConversationThreadRoleOrm.FindAll(_db.Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public ConversationThreadRole[] GetConversationThreadRoles(IList<int> threadIds)
		{
			var sb = _db.CreateSqlBuilder();
			// Filters on thread id only, so every role row of each listed thread is returned.
			sb.AppendNameIn(ConversationThreadRoleFieldIndex.fldThreadId, threadIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<ConversationThreadRoleFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			{
				return ConversationThreadRoleOrm.FindAll(_db.Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public SCGroupCalendar[] GetGroupCalendarsByGroupCalendarIds(SCGroupCalendarFieldIndex[] fieldIndexes, ICollection<int> groupCalendarIds)
		{
			var sb = _db.CreateSqlBuilder();
			sb.AppendNameIn(SCGroupCalendarFieldIndex.fldGroupCalendar, groupCalendarIds);
			
			SqlBuilder whereCondition = sb;
			IEnumerable<SCGroupCalendarFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				// The caller's fieldIndexes choose which columns are loaded. The filter itself is
				// always the group calendar id list.
				return SCGroupCalendarOrm.FindAll(_db.Orm, fieldIndexes, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// The person's consultations are filtered through ConsultationDB's access condition, built
		/// from the caller's role membership and the role, region and asset-access caches. Rows the
		/// role member may not see are excluded, not just rows of other people.
		/// </summary>
		public Consultation[] GetAccessibleConsultationsByPersonId(UserContextRoleMember roleMember, int personId, SiteParametersContext store)
		{
			// The three caches are looked up from the ORM on every call and passed to
			// ConsultationDB. None of them is stored on this instance.
			var assetAccessCache = AssetAccessManager.GetCache(_db.Orm);
			var roleCache = RoleManager.GetCache(_db.Orm);
			var regionCache = RegionManager.GetCache(_db.Orm);
			// An empty medical-event list with the person id set means the filter is by person.
			// The flags and type filters are left off, so drafts are not requested.
			var condition = ConsultationDB.GetConsultationSqlCondition(_db, roleMember, store, new[] { personId }, new int[0], false, null, false, null, roleCache, regionCache, assetAccessCache);

			// The condition object goes to the four-argument FindAll with no field list and no
			// ordering, so consultations come back with default columns in database order.
			return ConsultationOrm.FindAll(_db.Orm, null, condition, null);
		}

		public Consultation[] GetAccessibleConsultationsByMedicalEventId(UserContextRoleMember roleMember, int medicalEventId, SiteParametersContext store)
		{
			var assetAccessCache = AssetAccessManager.GetCache(_db.Orm);
			var roleCache = RoleManager.GetCache(_db.Orm);
			var regionCache = RegionManager.GetCache(_db.Orm);
			// Mirrors the person variant: no person ids and one medical event id.
			var condition = ConsultationDB.GetConsultationSqlCondition(_db, roleMember, store, new int[0], new[] { medicalEventId }, false, null, false, null, roleCache, regionCache, assetAccessCache);

			// Same query shape as the by-person variant. Only the condition differs.
			return ConsultationOrm.FindAll(_db.Orm, null, condition, null);
		}

		public ConversationThread[] GetConversationThreadsByConversationThreadIds(IList<int> conversationThreadIds)
		{
			// Thread lookup by ids is delegated to ConversationThreadDB. This overload applies no
			// role-member access filter, unlike FindAllByConversationIds with a role member.
			return ConversationThreadDB.GetThreads(Orm, conversationThreadIds);
		}

		public ConversationThreadComment[] GetConversationThreadCommentsByConversationThreadCommentIds(IList<int> conversationThreadCommentIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(ConversationThreadCommentFieldIndex.fldId, conversationThreadCommentIds);
			// Written inline without the local variables the other methods use, but with the same
			// effect: an IN on the comment id, no field list, no ordering and -1 for no limit.
			return ConversationThreadCommentOrm.FindAll(Orm, null, sb.ToString(), null, -1);
		}

		/// <summary>
		/// For example, entityId 7 with entityType 3 produces fldEntityId = 7 AND fldEntityType =
		/// 3, in the builder's own quoting. A conversation for entity 7 of another type is not
		/// returned.
		/// </summary>
		public IList<Conversation> GetConversations(int entityId, int entityType)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(ConversationFieldIndex.fldEntityId, entityId);
			// Both the entity id and the entity type must match. The same entity id can exist
			// under different entity types.
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(ConversationFieldIndex.fldEntityType, entityType);

			SqlBuilder whereCondition = sb;
			IEnumerable<ConversationFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return ConversationOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Same as the single-type overload, except that the type test is an IN list. Conversations
		/// of this entity under any of the listed types are returned.
		/// </summary>
		public IList<Conversation> GetConversations(int entityId, IList<int> entityTypes)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(ConversationFieldIndex.fldEntityId, entityId);
			sb.Append(" AND ");
			sb.AppendNameIn(ConversationFieldIndex.fldEntityType, entityTypes);

			SqlBuilder whereCondition = sb;
			IEnumerable<ConversationFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return ConversationOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Filters on entity type alone, so conversations of that type for every entity are
		/// returned. The enum goes to AppendNameEqualsValue without an int cast, unlike the folder
		/// and layout lookups further down.
		/// </summary>
		public IList<Conversation> GetConversations(ConversationEntityType entityType)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(ConversationFieldIndex.fldEntityType, entityType);

			SqlBuilder whereCondition = sb;
			IEnumerable<ConversationFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return ConversationOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// These id-based variants pass null ordering, unlike GetSCEntitySessionExercises, which
		/// orders by sort order. Rows therefore come back in whatever order the database returns.
		/// </summary>
		public IList<SCEntitySessionExercise> GetSCEntitySessionExercisesByPersonSessionId(int personSessionId)
		{
			return SCEntitySessionExerciseDB.GetExercises(Orm, null, new[] { personSessionId }, null);
		}

		public IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFieldsByPersonSessionId(int personSessionId)
		{
			return SCEntitySessionExerciseFieldDB.FindAllByPersonSessionIds(Orm, null, new[] { personSessionId }, null);
		}

		public IList<SCEntitySessionExercise> GetSCEntitySessionExercisesByPersonSessionIds(IList<int> personSessionIds)
		{
			// List form with no ordering. Exercises of different sessions can be interleaved, so
			// callers grouping by session must do it themselves.
			return SCEntitySessionExerciseDB.GetExercises(Orm, null, personSessionIds, null);
		}

		public IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFieldsByPersonSessionIds(IList<int> personSessionIds)
		{
			return SCEntitySessionExerciseFieldDB.FindAllByPersonSessionIds(Orm, null, personSessionIds, null);
		}

		/// <summary>
		/// Every notification addressed to the person is returned. There is no read-state filter,
		/// no date filter and no ordering.
		/// </summary>
		public Notification[] GetNotificationsByRecipientId(int personId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(NotificationFieldIndex.fldRecipient, personId);

			SqlBuilder whereCondition = sb;
			IEnumerable<NotificationFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return NotificationOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public StoredFile[] GetStoredFilesForUpload(int userId)
		{
			var sb = Orm.CreateSqlBuilder();
			// Files whose DateUploadedUtc still equals FP.UnknownDate, the sentinel for an unset
			// date, for the given uploader (their creator).
			sb.AppendNameEqualsValue(StoredFileFieldIndex.fldDateUploadedUTC, FP.UnknownDate);
			sb.Append(" AND ");
			// The second equality restricts the result to files created by userId. Together with
			// the date test, this returns only that user's files that still have no upload date.
			sb.AppendNameEqualsValue(StoredFileFieldIndex.fldCreator, userId);

			SqlBuilder whereCondition = sb;
			IEnumerable<StoredFileFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return StoredFileOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public PendingUpload[] GetPendingUploads(string tableName, string pkFieldList)
		{
			var sb = Orm.CreateSqlBuilder();
			// tableName is compared as a value of the fldTable column. It is not used as a table
			// name in the SQL.
			sb.AppendNameEqualsValue(PendingUploadFieldIndex.fldTable, tableName);
			sb.Append(" AND ");
			// PkValues is compared as a whole string, so pkFieldList must be formatted exactly as
			// it was stored.
			sb.AppendNameEqualsValue(PendingUploadFieldIndex.fldPKFieldList, pkFieldList);

			SqlBuilder whereCondition = sb;
			IEnumerable<PendingUploadFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return PendingUploadOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Counts every row in tblPerson with a raw query rather than the ORM.
		/// </summary>
		public int GetPersonsCount()
		{
			var sb = Orm.CreateSqlBuilder();
			// The alias Count must stay identical to the column name read through the indexer
			// below, or that lookup fails.
			sb.Append("SELECT COUNT(*) AS Count"); 
			sb.Append("  FROM ").AppendName("tblPerson");

			// The statement runs directly on the database and returns a DataTable, bypassing the
			// generated ORM classes.
			var table = _db.OpenDataTable(sb.ToString());
			// COUNT(*) without GROUP BY always yields exactly one row, so Rows[0] exists even for
			// an empty table. Convert handles whichever integer type the provider returns.
			var value = Convert.ToInt32(table.Rows[0]["Count"]);

			return value;
		}

		/// <summary>
		/// The helper takes personIds before the field list, the reverse of this method's parameter
		/// order.
		/// </summary>
		public Person[] GetPersonsByPersonIds(PersonFieldIndex[] personFieldIndexes, ICollection<int> personIds)
		{
			return PersonDB.FindMultiByPersonId(Orm, personIds, personFieldIndexes);
		}

		public Assessment[] GetAssessmentsByLayoutId(int layoutId)
		{
			return AssessmentDB.GetAssessmentsByLayoutId(Orm, layoutId);
		}

		public Assessment[] GetAssessmentsByLayoutIdPersonIdDate(int layoutId, int personId, DateTime date)
		{
			return AssessmentDB.GetAssessmentsByLayoutIdPersonIdDate(Orm, layoutId, personId, date);
		}

		public Code[] FindCodesByCodeTypeId(CodeFieldIndex[] fieldIndexes, int codeTypeId)
		{
			// Codes come back in DisplayOrder.
			return CodeDB.FindMulti(Orm, fieldIndexes, codeTypeId, new[] { CodeFieldIndex.fldSortOrder });
		}

		/// <summary>
		/// Inserts one row per notification with no batching. A failure part-way leaves the earlier
		/// rows added.
		/// </summary>
		public void AddNotifications(IList<Notification> notifications)
		{
			// Each notification is inserted with its own AddNew call on the same Orm. Nothing here
			// wraps the loop in a transaction.
			foreach(var item in notifications)
			 NotificationOrm.AddNew(item, Orm);
		}

		public Layout[] GetAssessmentLayoutsWithWizards()
		{
			return LayoutDB.GetAssessmentLayoutsWithWizards(Orm, null, null);
		}

		/// <summary>
		/// Builds the IN condition inline with no ordering and -1 for no limit. The single-id
		/// overload further down goes through LayoutPermissionDB.FindAllByLayoutIds instead.
		/// </summary>
		public LayoutPermission[] GetLayoutPermissionsByLayoutIds(ICollection<int> layoutIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(LayoutPermissionFieldIndex.fldLayout, layoutIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<LayoutPermissionFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return LayoutPermissionOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public LayoutPermission[] GetLayoutPermissionsByLayoutId(int layoutId)
		{
			return LayoutPermissionDB.FindAllByLayoutIds(Orm, new[] { layoutId });
		}

		public GroupMember[] GetGroupMembers(ICollection<int> groupIds)
		{
			// Group members of every listed group, with no date bound. The overload taking
			// fromDate and toDate adds the start and end limits.
			return GroupMemberDB.FindAllByGroupIds(Orm, null, groupIds);
		}

		public GroupMember[] GetGroupMembersByRoleMembershipIds(ICollection<int> roleMembershipIds)
		{
			return GroupMemberDB.FindAllByRoleMembership(Orm, null, roleMembershipIds);
		}

		public RoleMember[] FindAllByPerson(RoleMemberFieldIndex[] fieldIndexes, ICollection<int> personIds, bool currentOnly)
		{
			// currentOnly is forwarded to RoleMemberDB, which decides what counts as current
			// membership.
			return RoleMemberDB.FindAllByPerson(Orm, fieldIndexes, personIds, currentOnly);
		}

		public RoleMember[] GetRoleMembers(ICollection<int> roleMembershipIds)
		{
			return RoleMemberDB.FindAllByRoleMembershipIds(Orm, null, roleMembershipIds);
		}

		public LayoutValidationRule[] GetLayoutValidationRulesByLayoutId(int layoutId)
		{
			return LayoutValidationRuleDB.FindAllByLayout(Orm, layoutId);
		}

		/// <summary>
		/// parameters is dereferenced for every filter with no null check, so it must not be null.
		/// </summary>
		public Person[] GetCommonPersons(UserContextRoleMember roleMember, SiteParametersContext store, GetCommonPersonsParams parameters, PersonFieldIndex[] fieldIndexes, IEnumerable<PersonFieldIndex> orderByFieldIndexes)
		{
			var assetAccessCache = AssetAccessManager.GetCache(_db.Orm);
			var roleCache = RoleManager.GetCache(_db.Orm);
			var regionCache = RegionManager.GetCache(_db.Orm);
			// Both alphabet bounds are fpAlphabet.Unknown, so no first-letter range is applied.
			// All other filters come from parameters.
			var condition = PersonDB.GetCommonPersonsSqlPredicate(_db, roleMember, store, parameters.PersonIds, fpAlphabet.ALL, fpAlphabet.ALL, parameters.RoleIds, parameters.RegionIds, parameters.SearchText, parameters.Genders, parameters.CurrentRoleRequired, parameters.CurrentGroupRequired, parameters.HideAthletesInNoGroups, parameters.IncludeSoundEx, parameters.IncludeSelf, parameters.GroupIds, roleCache, regionCache, assetAccessCache);

			// The predicate is turned into text with ToString and passed with the caller's field
			// list and ordering to the four-argument FindAll.
			return PersonOrm.FindAll(Orm, fieldIndexes, condition.ToString(), orderByFieldIndexes);
		}

		public Group[] GetGroupsByGroupIds(GroupFieldIndex[] fieldIndexes, ICollection<int> groupIds)
		{
			return GroupDB.FindAllByGroupId(Orm, fieldIndexes, groupIds);
		}

		public IList<SCExerciseTag> GetSCExerciseTagsByTagIds(IList<int> tagIds)
		{
			return SCExerciseTagDB.GetTagsByTagIds(Orm, null, tagIds);
		}

		public IList<SCExerciseToExerciseTag> GetSCExerciseToExerciseTags(int exerciseId)
		{
			return SCExerciseToExerciseTagDB.FindAllByExerciseId(Orm, null, exerciseId);
		}

		public IList<SCExerciseType> GetSCExerciseTypesByTypeIds(IList<int> typeIds)
		{
			return SCExerciseTypeDB.GetTypes(Orm, null, typeIds);
		}

		/// <summary>
		/// parameters is unpacked field by field with no null check. This helper receives _db
		/// rather than Orm.
		/// </summary>
		public IList<SCExercise> GetExercises(UserContextRoleMember roleMember, SiteParametersContext store, GetExercisesParams parameters)
		{
			return SCExerciseDB.GetExercises(_db, null, roleMember, store, parameters.SearchText, parameters.CreatedBy, parameters.VideoType, parameters.PersonIds, parameters.OrderByFieldIndexes, parameters.OnlyMeCreatorOrMyPersons, parameters.IncludeItemsForCreatorsICanSee, parameters.RegionIds);
		}

		public SCType[] GetSCTypes(int[] regionIds)
		{
			return SCTypeDB.FindAll(Orm, null, regionIds, null);
		}

		public SCType[] GetSCTypesByIds(ICollection<int> scTypeIds)
		{
			// A non-null empty list returns an empty array without querying. A null list adds no
			// condition and returns every type, ordered by name.
			if(scTypeIds != null && scTypeIds.Count == 0)
			 {
				return new SCType[0];
			}

			var sb = Orm.CreateSqlBuilder();
			if(scTypeIds != null)
			 {
				sb.AppendNameIn(SCTypeFieldIndex.fldTypeId, scTypeIds);
			}

			SqlBuilder whereCondition = sb;
			// Name ordering applies both to the id-filtered result and to the unfiltered result
			// returned for a null list.
			IEnumerable<SCTypeFieldIndex> orderByFieldIndexes = new[] { SCTypeFieldIndex.fldName };
			int topCountLimit = -1;
			try
            {
				return SCTypeOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public PersonFolder[] FindRootByFolderType(PersonFolderFieldIndex[] fieldIndexes, int personOrGroupId, FPFolderType folderType)
		{
			return PersonFolderDB.FindRootByFolderType(Orm, fieldIndexes, personOrGroupId, folderType);
		}

		public StoredFile[] GetStoredFiles(FPFolderType folderTypeId)
		{
			// The one-element field array loads only the default field, which is enough to collect
			// folder ids.
			var personFolders = PersonFolderDB.FindAllByFolderType(Orm, new PersonFolderFieldIndex[1], folderTypeId);
			// An empty folder list yields an empty id list, which is then handed to AppendNameIn.
			var folderIds = Array.ConvertAll<PersonFolder, int>(personFolders, (personFolder) => personFolder.PersonFolderId);
			
			var sb = Orm.CreateSqlBuilder();
			// The IN is on fldFolder, the folder each file sits in, using the ids collected from
			// PersonFolderDB just above.
			sb.AppendNameIn(StoredFileFieldIndex.fldFolder, folderIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<StoredFileFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return StoredFileOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Same StoredFile IN pattern as the folder-type overload, but keyed on the file id itself
		/// rather than its folder.
		/// </summary>
		public StoredFile[] GetStoredFiles(ICollection<int> storedFileIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(StoredFileFieldIndex.fldFile, storedFileIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<StoredFileFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return StoredFileOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public LayoutField[] GetLayoutFieldsByMedicalFieldType(MedicalField medicalField)
		{
			var sb = Orm.CreateSqlBuilder();
			// Written with explicit "=" and AppendValue rather than AppendNameEqualsValue. The
			// resulting condition has the same shape.
			sb.AppendName(LayoutFieldFieldIndex.fldMedicalFieldType).Append("=").AppendValue(medicalField);

			SqlBuilder whereCondition = sb;
			IEnumerable<LayoutFieldFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return LayoutFieldOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// The two GetLayoutFieldsByLayoutId overloads take either one layout id or a collection.
		/// Both call LayoutFieldDB with a null field list.
		/// </summary>
		public LayoutField[] GetLayoutFieldsByLayoutId(int layoutId)
		{
			return LayoutFieldDB.FindAllByLayoutId(Orm, null, layoutId);
		}

		public LayoutField[] GetLayoutFieldsByLayoutId(ICollection<int> layoutIds)
		{
			return LayoutFieldDB.FindAllByLayoutIds(Orm, null, layoutIds);
		}

		public Assessment[] GetAssessmentsByPersonIds(ICollection<int> personIds) 
		{
			var sb = Orm.CreateSqlBuilder();
			// Assessments link to people through tblAssessmentFieldPerson. An assessment is
			// returned if any of its field-person rows names one of the given people, and at most
			// once because of the IN.
			sb.AppendName(AssessmentFieldIndex.fldTest).Append(" IN ");
			sb.Append("(");
			sb.Append(" SELECT ").AppendName(AssessmentFieldPersonFieldIndex.fldAssessment);
			sb.Append("   FROM ").AppendName("tblAssessmentFieldPerson");
			sb.Append("  WHERE ").AppendNameIn(AssessmentFieldPersonFieldIndex.fldPerson, personIds);
			sb.Append(")");

			SqlBuilder whereCondition = sb;
			IEnumerable<AssessmentFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return AssessmentOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);	
			}
			finally { }
		}

		/// <summary>
		/// The single-id form goes through AssessmentFieldDB, while the list form below builds an
		/// IN on fldTest inline with no ordering.
		/// </summary>
		public AssessmentField[] FindAssessmentFieldsByAssessmentId(int assessmentId)
		{
			return AssessmentFieldDB.FindMulti(Orm, null, assessmentId);
		}

		public AssessmentField[] FindAssessmentFieldsByAssessmentIds(ICollection<int> assessmentIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(AssessmentFieldFieldIndex.fldTest, assessmentIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<AssessmentFieldFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return AssessmentFieldOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public IList<PersonPreference> GetPersonPreferences(int personId)
		{
			return PersonPreferenceDB.FindAllByPerson(Orm, null, personId);
		}

		public IList<RolePreference> GetRolePreference(int roleId)
		{
			return RolePreferenceDB.FindAllByRoleId(Orm, roleId);
		}

		public Code[] FindCodesByCodeTypeIds(CodeFieldIndex[] fieldIndexes, ICollection<int> codeTypeIds)
		{
			// No ordering argument is passed here, unlike FindCodesByCodeTypeId, which orders by
			// sort order.
			return CodeDB.FindMulti(Orm, fieldIndexes, codeTypeIds);
		}

		public IList<ReportLayout> GetReportLayouts(IList<int> reportLayoutIds)
		{
			return ReportLayoutDB.FindMultiByReportLayoutId(Orm, null, reportLayoutIds, null);
		}

		public Tournament[] GetTournamentsByTournamentIds(TournamentFieldIndex[] fieldIndexes, ICollection<int> tournamentIds)
		{
			return TournamentDB.FindMultiByTournamentIds(Orm, fieldIndexes, tournamentIds, null);
		}

		public CodeType[] GetCodeTypesByCodeTypeIds(CodeTypeFieldIndex[] fieldIndexes, ICollection<int> codeTypeIds)
		{
			return CodeTypeDB.FindByCodeTypeIds(Orm, codeTypeIds, fieldIndexes);
		}

		/// <summary>
		/// Matches assessments whose template is any of the layout ids. No person link is checked,
		/// unlike GetAssessmentsByLayoutIdsPersonId.
		/// </summary>
		public Assessment[] GetAssessmentsByLayoutIds(ICollection<int> layoutIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(AssessmentFieldIndex.fldTestTemplate, layoutIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<AssessmentFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return AssessmentOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public RoleMember[] GetRoleMembersByRoleIdsDates(ICollection<int> roleIds, DateTime startDate, DateTime endDate)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(RoleMemberFieldIndex.fldRole, roleIds);

			// FP.UnknownDate means no lower bound. Both bounds are optional and independent.
			if (startDate != FP.UnknownDate)
                {
			    sb.Append(" AND ");
			    // The range is applied to the membership's own dates: started on or after
			    // startDate and stopped on or before endDate. Memberships overlapping the range
			    // without lying inside it are excluded.
			    sb.AppendName(RoleMemberFieldIndex.fldDateStart).Append(">=").AppendValue(startDate);
			}

			// Worked example with a range from day 10 to day 20: a membership from day 12 to day
			// 18 passes, but one from day 5 to day 15 fails the start test. With endDate left as
			// FP.UnknownDate, only the start test is written.
			if (endDate != FP.UnknownDate)
                {
			    sb.Append(" AND ");
			    sb.AppendName(RoleMemberFieldIndex.fldDateEnd).Append("<=").AppendValue(endDate);
			}

			SqlBuilder whereCondition = sb;
			IEnumerable<RoleMemberFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return RoleMemberOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// No date bound is applied at all, so every membership row of the listed roles is
		/// returned, current or not.
		/// </summary>
		public RoleMember[] GetRoleMembersByRoleIds(ICollection<int> roleIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(RoleMemberFieldIndex.fldRole, roleIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<RoleMemberFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return RoleMemberOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Benchmark[] GetBenchmarksByBenchmarkSetIds(ICollection<int> benchmarkSetIds)
		{
			var sb = Orm.CreateSqlBuilder();
			// Benchmarks belonging to any of the listed sets, with default columns and no
			// ordering.
			sb.AppendNameIn(BenchmarkFieldIndex.fldBenchmarkSet, benchmarkSetIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<BenchmarkFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return BenchmarkOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public GroupMember[] GetGroupMembers(ICollection<int> groupIds, DateTime fromDate, DateTime toDate)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(GroupMemberFieldIndex.fldGroup, groupIds);

			// Same bounding rule as GetRoleMembersByRoleIdsDates: FP.UnknownDate disables a bound,
			// and membership must start and stop inside the range.
			if (fromDate != FP.UnknownDate)
                {
			    sb.Append(" AND ");
			    sb.AppendName(GroupMemberFieldIndex.fldDateStart).Append(">=").AppendValue(fromDate);
			}

			if (toDate != FP.UnknownDate)
                {
			    sb.Append(" AND ");
			    sb.AppendName(GroupMemberFieldIndex.fldDateEnd).Append("<=").AppendValue(toDate);
			}

			SqlBuilder whereCondition = sb;
			IEnumerable<GroupMemberFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return GroupMemberOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Layout[] GetLayoutsByLayoutIds(ICollection<int> layoutIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(LayoutFieldIndex.fldLayout, layoutIds);

			var whereCondition = sb;
			// Layouts come back in DisplayOrder, and no row limit is passed here.
			IEnumerable<LayoutFieldIndex> orderByFieldIndexes = new[] { LayoutFieldIndex.fldSortOrder };
			try
            {
				return LayoutDB.FindMulti(Orm, null, whereCondition.ToString(), orderByFieldIndexes);
			}
			finally { }
		}

		/// <summary>
		/// A row must belong to one of the layouts and carry exactly this role id. Permissions for
		/// other roles on the same layouts are excluded.
		/// </summary>
		public LayoutFieldRolePermission[] GetLayoutFieldRolePermissions(ICollection<int> layoutIds, int roleId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(LayoutFieldRolePermissionFieldIndex.fldLayout, layoutIds);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(LayoutFieldRolePermissionFieldIndex.fldRole, roleId);

			SqlBuilder whereCondition = sb;
			IEnumerable<LayoutFieldRolePermissionFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return LayoutFieldRolePermissionOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Field-list overload. The shorter GetRoleMembersByPersonIds below delegates here with a
		/// null list.
		/// </summary>
		public RoleMember[] GetRoleMembersByPersonIds(RoleMemberFieldIndex[] fieldIndexes, ICollection<int> personIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(RoleMemberFieldIndex.fldPerson, personIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<RoleMemberFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return RoleMemberOrm.FindAll(Orm, fieldIndexes, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public RoleMember[] GetRoleMembersByPersonIds(ICollection<int> personIds)
		{
			// A null field list loads the ORM's default columns.
			return GetRoleMembersByPersonIds(null, personIds);
		}

		public RoleMember[] GetRoleMembersByPersonIdsRoleMembershipIds(ICollection<int> personIds, ICollection<int> roleMembershipIds)
		{
			var sb = Orm.CreateSqlBuilder();
			// Both lists are required to match, so a row must belong to one of the people and have
			// one of the membership ids.
			sb.AppendNameIn(RoleMemberFieldIndex.fldPerson, personIds);
			sb.Append(" AND ");
			sb.AppendNameIn(RoleMemberFieldIndex.fldId, roleMembershipIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<RoleMemberFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return RoleMemberOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Works in two steps. First it loads folders of the given types whose fldPersonOrGroupId
		/// is in layoutIds, with only the default field. Then it loads the files in those folders.
		/// The ids named layoutIds are matched against the folder owner column, not a layout
		/// column.
		/// </summary>
		public StoredFile[] GetStoredFilesByLayoutIdsFolderTypes(ICollection<int> layoutIds, ICollection<FPFolderType> folderTypes)
		{
			var personFolders = GetPersonFoldersByFolderTypes(new PersonFolderFieldIndex[1], folderTypes, layoutIds);
			var folderIds = Array.ConvertAll<PersonFolder, int>(personFolders, (pf) => pf.PersonFolderId);
			
			// Passing string.Empty turns the name test into a match-all, so only the folder list
			// narrows the result, ordered by file name.
			return GetStoredFiles(folderIds, string.Empty);
		}

		/// <summary>
		/// Three GetPersonFolders overloads differ by parameter type: one folder type, a collection
		/// of folder types, or a collection of folder ids. Overload resolution on
		/// ICollection&lt;FPFolderType&gt; versus ICollection&lt;int&gt; picks the filter column.
		/// </summary>
		public PersonFolder[] GetPersonFolders(FPFolderType folderType)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldFolderType, folderType);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return PersonFolderOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

	 public PersonFolder[] GetChildren(PersonFolderFieldIndex[] fieldIndexes, int parentFolderId, IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes)
	 {
		 // The caller controls both the loaded columns and the ordering of the children.
		 return PersonFolderDB.GetChildren(Orm, fieldIndexes, parentFolderId, orderByFieldIndexes);
	 }

		public PersonFolder[] GetPersonFolders(ICollection<FPFolderType> folderTypes)
		{
			var sb = Orm.CreateSqlBuilder();
			// The generic overload takes the enum values directly.
			sb.AppendNameIn<FPFolderType>(PersonFolderFieldIndex.fldFolderType, folderTypes);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return PersonFolderOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public PersonFolder[] GetPersonFolders(ICollection<int> personFolderIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(PersonFolderFieldIndex.fldPersonFolder, personFolderIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return PersonFolderOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public SCExerciseComment[] GetExerciseComments(ICollection<int> exerciseCommentIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(SCExerciseCommentFieldIndex.fldExerciseCommentId, exerciseCommentIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCExerciseCommentFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return SCExerciseCommentOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Private helper called only by GetStoredFilesByLayoutIdsFolderTypes. Both IN conditions
		/// must hold, so a folder must have one of the types and one of the owners.
		/// </summary>
		private PersonFolder[] GetPersonFoldersByFolderTypes(PersonFolderFieldIndex[] fieldIndexes, ICollection<FPFolderType> folderTypes, ICollection<int> personOrGroupIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn<FPFolderType>(PersonFolderFieldIndex.fldFolderType, folderTypes);
			sb.Append(" AND ");
			sb.AppendNameIn(PersonFolderFieldIndex.fldPersonOrGroupId, personOrGroupIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return PersonFolderOrm.FindAll(Orm, fieldIndexes, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}
		
        public StoredFile[] GetKnownTacticalStoredFiles(SiteParametersContext store, StoredFileFieldIndex[] fieldIndexes, bool mustBeEncoded, IList<int> includeRegionIdsInOrder)
        {
            // The prefix whitelist is parsed from the site parameters on every call and then
            // passed with the other filters to StoredFileDB.
            var fileNamePrefixWhiteList = StoredFileDB.ParseFileNamePrefixWhiteList(store);
            return StoredFileDB.GetKnownTacticalStoredFiles(Orm, fieldIndexes, mustBeEncoded, fileNamePrefixWhiteList, includeRegionIdsInOrder);
        }

		/// <summary>
		/// Uses a subquery, so the folder ids are resolved inside the database in one statement.
		/// GetStoredFiles(FPFolderType) instead loads the folders first and then queries the files.
		/// </summary>
		public StoredFile[] GetStoredFilesByFolderTypes(ICollection<FPFolderType> folderTypes)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendName(StoredFileFieldIndex.fldFolder).Append(" IN ");
			sb.Append("(");
			sb.Append(" SELECT ").AppendName(PersonFolderFieldIndex.fldPersonFolder);
			sb.Append("   FROM ").AppendName("tblPersonFolder");
			// Folder types are cast to int for the IN list, and the subquery selects matching
			// folder ids from tblPersonFolder.
			sb.Append("  WHERE ").AppendNameIn(PersonFolderFieldIndex.fldFolderType, folderTypes.Select(x => (int)x));
			sb.Append(")");

			SqlBuilder whereCondition = sb;
			IEnumerable<StoredFileFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return StoredFileOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}
		
		public StoredFile[] GetStoredFilesByFolderTypesStoredFileIds(ICollection<FPFolderType> folderTypes, ICollection<int> storedFileIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendName(StoredFileFieldIndex.fldFolder).Append(" IN ");
			sb.Append("(");
			sb.Append(" SELECT ").AppendName(PersonFolderFieldIndex.fldPersonFolder);
			sb.Append("   FROM ").AppendName("tblPersonFolder");
			sb.Append("  WHERE ").AppendNameIn(PersonFolderFieldIndex.fldFolderType, folderTypes.Select(x => (int)x));
			sb.Append(")");
			// Both conditions apply: the file must be in a folder of one of the types and have one
			// of the listed ids.
			sb.Append(" AND ").AppendNameIn(StoredFileFieldIndex.fldFile, storedFileIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<StoredFileFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return StoredFileOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Assessment GetLatestAssessmentByLayoutIdPersonId(int layoutId, int personId)
		{
			// Returns the most recently updated assessment of the layout that is linked to the
			// person through tblAssessmentFieldPerson.
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(AssessmentFieldIndex.fldTestTemplate, layoutId);
			sb.Append(" AND ");
			sb.AppendName(AssessmentFieldIndex.fldTest).Append(" IN ");
			sb.Append('(');
			sb.Append(" SELECT ").AppendName(AssessmentFieldPersonFieldIndex.fldAssessment);
			sb.Append("   FROM ").AppendName("tblAssessmentFieldPerson");
			sb.Append("  WHERE ").AppendNameEqualsValue(AssessmentFieldPersonFieldIndex.fldPerson, personId);
			sb.Append(')');

			var whereCondition = sb;
			// The complemented field index asks the ORM for descending order. With the limit of 1
			// this keeps the newest row, and FirstOrDefault returns null when nothing matches.
			IEnumerable<AssessmentFieldIndex> orderByFieldIndexes = new[] { ~AssessmentFieldIndex.fldDateModifiedUTC };
			int topCountLimit = 1;
			try
			 {
				return AssessmentOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit).FirstOrDefault();
			}
			finally { }
		}

		/// <summary>
		/// Same as GetLatestAssessmentByLayoutIdPersonId with an extra creator equality. It returns
		/// the newest assessment of that layout by that creator that is linked to the person, or
		/// null.
		/// </summary>
		public Assessment GetLatestAssessmentByLayoutIdPersonIdCreatorId(int layoutId, int personId, int creatorId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(AssessmentFieldIndex.fldTestTemplate, layoutId);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(AssessmentFieldIndex.fldCreator, creatorId);
			sb.Append(" AND ");
			sb.AppendName(AssessmentFieldIndex.fldTest).Append(" IN ");
			sb.Append('(');
			sb.Append(" SELECT ").AppendName(AssessmentFieldPersonFieldIndex.fldAssessment);
			sb.Append("   FROM ").AppendName("tblAssessmentFieldPerson");
			sb.Append("  WHERE ").AppendNameEqualsValue(AssessmentFieldPersonFieldIndex.fldPerson, personId);
			sb.Append(')');

			SqlBuilder whereCondition = sb;
			IEnumerable<AssessmentFieldIndex> orderByFieldIndexes = new[] { ~AssessmentFieldIndex.fldDateModifiedUTC };
			int topCountLimit = 1;
			try
            {
				return AssessmentOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit).FirstOrDefault();
			}
			finally { }
		}

		/// <summary>
		/// Filters on fldPerson only, so items of every entity type with those ids are returned.
		/// GetPersonScheduleItemsByEntityIds adds an entity-type equality on the same column.
		/// </summary>
		public PersonScheduleItem[] GetPersonScheduleItemsByPersonIds(ICollection<int> personIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(PersonScheduleItemFieldIndex.fldPerson, personIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonScheduleItemFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return PersonScheduleItemOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Only files directly in this folder are returned. Files in child folders are not
		/// searched, because the test is a plain equality on the folder id.
		/// </summary>
		public StoredFile[] GetStoredFiles(int folderId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(StoredFileFieldIndex.fldFolder, folderId);

			SqlBuilder whereCondition = sb;
			IEnumerable<StoredFileFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return StoredFileOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public StoredFile[] FindAllByFolderIdFileName(StoredFileFieldIndex[] fieldIndexes, int folderId, string fileName, int topLimitCount)
		{
			var sb = Orm.CreateSqlBuilder();
			// Folder and file name must both match exactly. Names differing only in the
			// search-style wildcard sense do not match here, unlike GetStoredFiles with
			// searchText.
			sb.AppendNameEqualsValue(StoredFileFieldIndex.fldFolder, folderId);
			// AppendAnd is used here instead of appending " AND " directly.
			sb.AppendAnd();
			sb.AppendNameEqualsValue(StoredFileFieldIndex.fldFilename, fileName);

			SqlBuilder whereCondition = sb;
			IEnumerable<StoredFileFieldIndex> orderByFieldIndexes = null;
			try
			 {
				// The caller's topLimitCount is passed through, so -1 returns all files with that
				// name in the folder.
				return StoredFileOrm.FindAll(Orm, fieldIndexes, whereCondition.ToString(), orderByFieldIndexes, topLimitCount);
			}
			finally { }
		}

		public PersonFolder GetPersonPublicRootFolder(int userId)
		{
			var sb = Orm.CreateSqlBuilder();
			// The enum is cast to int before comparison. The three root-folder lookups differ only
			// in folder type and in whether an owner id is required.
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldFolderType, (int) FPFolderType.PersonPublic);
			sb.Append(" AND ");
			// A root folder is recognised by its parent column holding FP.UnknownId. The same test
			// appears in GetGlobalRootFolder and GetPersonPrivateRootFolder.
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldParentFolder, FP.UnknownId);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldPersonOrGroupId, userId);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				// Only the first match is returned. No ordering is given, so if several rows
				// match, which one comes first is up to the database.
				return PersonFolderOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit).FirstOrDefault();
			}
			finally { }
		}

		/// <summary>
		/// The global root has no owner condition, so only the folder type and the root-parent test
		/// are checked.
		/// </summary>
		public PersonFolder GetGlobalRootFolder()
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldFolderType, (int) FPFolderType.Global);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldParentFolder, FP.UnknownId);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return PersonFolderOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit).FirstOrDefault();
			}
			finally { }
		}

		/// <summary>
		/// Same shape as GetPersonPublicRootFolder, with the PersonPrivate folder type. Without
		/// ordering, a duplicate root is resolved by whichever row the database returns first.
		/// </summary>
		public PersonFolder GetPersonPrivateRootFolder(int userId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldFolderType, (int) FPFolderType.PersonPrivate);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldParentFolder, FP.UnknownId);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldPersonOrGroupId, userId);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return PersonFolderOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit).FirstOrDefault();
			}
			finally { }
		}

		/// <summary>
		/// Filters on fldPersonId only, with no entity-type condition.
		/// GetSCPersonSessionsByEntityIds adds one on the same column.
		/// </summary>
		public IList<SCPersonSession> GetSCPersonSessionsByPersonIds(IList<int> personIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(SCPersonSessionFieldIndex.fldPersonId, personIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCPersonSessionFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return SCPersonSessionOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public IList<SCPersonSession> GetSCPersonSessions(IList<int> personSessionIds)
		{
			// The complemented index returns sessions newest DateCommenced first, the reverse of
			// FindSCPersonSessions.
			return SCPersonSessionDB.GetPersonSessionsByPersonSessionIds(Orm, null, personSessionIds, new[] { ~SCPersonSessionFieldIndex.fldDateSession });
		}

		/// <summary>
		/// Folder type, direct parent and owner must all match, so only immediate children of
		/// folderId are returned, not deeper descendants.
		/// </summary>
		public PersonFolder[] GetChildPersonFolders(FPFolderType folderType, int folderId, int personOrGroupId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldFolderType, (int)folderType);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldParentFolder, folderId);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldPersonOrGroupId, personOrGroupId);

			SqlBuilder whereCondition = sb;
			// Child folders are returned sorted by name.
			IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes = new[] { PersonFolderFieldIndex.fldName };
			int topCountLimit = -1;
			try
            {
				return PersonFolderOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}
		
		public StoredFile[] GetStoredFiles(ICollection<int> folderIds, string searchText)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(StoredFileFieldIndex.fldFolder, folderIds);
			sb.Append(" AND ");
			// The search text is wrapped as %text%, so it matches anywhere in the name, and an
			// empty string matches every file. The value goes through AppendValue rather than
			// being spliced into the SQL.
			sb.AppendName(StoredFileFieldIndex.fldFilename).Append(" LIKE ").AppendValue("%" + searchText + "%");

			SqlBuilder whereCondition = sb;
			// Files are ordered by name in the result.
			IEnumerable<StoredFileFieldIndex> orderByFieldIndexes = new[] { StoredFileFieldIndex.fldFilename };
			int topCountLimit = -1;
			try
            {
				return StoredFileOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}
		
        /// <summary>
        /// Enum values are projected to a List&lt;int&gt; before AppendNameIn, while
        /// GetLayoutsWithWizards passes the enums to the generic AppendNameIn&lt;LayoutType&gt;.
        /// </summary>
        public Layout[] GetLayoutsByLayoutTypes(ICollection<LayoutType> layoutTypes)
        {
            var sb = Orm.CreateSqlBuilder();
            // Layout types are converted to ints before building the IN list.
            sb.AppendNameIn(LayoutFieldIndex.fldLayoutType, layoutTypes.Select(x => (int) x).ToList());

            var whereCondition = sb;
            var orderByFieldIndexes = new[] { LayoutFieldIndex.fldName };
            try
            {
                return LayoutOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, -1);
            }
            finally
            { }


        }

		/// <summary>
		/// Single-type counterpart of GetLayoutsByLayoutTypes, also ordered by name and without a
		/// row limit.
		/// </summary>
		public Layout[] GetLayoutsByLayoutType(LayoutType layoutType)
        {
            var sb = Orm.CreateSqlBuilder();
            sb.AppendNameEqualsValue(LayoutFieldIndex.fldLayoutType, (int) layoutType);

            var whereCondition = sb;
            var orderByFieldIndexes = new[] { LayoutFieldIndex.fldName };
            try
            {
                return LayoutOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, -1);
            }
            finally
            { }


        }
								
        public Layout[] FindMultiLayouts(ICollection<LayoutType> layoutTypes, bool mustBeActive, bool mustBeVisibleOnProfile, bool mustBeVisibleOnMedical, LayoutFieldIndex[] fieldIndexes)
        {
            // The visibility and active flags are forwarded to LayoutDB unchanged. The final
            // argument is always null.
            return LayoutDB.FindMulti(Orm, layoutTypes, mustBeActive, mustBeVisibleOnProfile, mustBeVisibleOnMedical, fieldIndexes, null);
        }

		/// <summary>
		/// The ids are compared with the fldPerson column, combined with an equality on entity
		/// type, so the same column is read together with the entity type to select rows.
		/// </summary>
		public PersonScheduleItem[] GetPersonScheduleItemsByEntityIds(ICollection<int> entityIds, SCPersonSessionEntityType entityType)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(PersonScheduleItemFieldIndex.fldEntityType, (int)entityType);
			sb.Append(" AND ");
			sb.AppendNameIn(PersonScheduleItemFieldIndex.fldPerson, entityIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonScheduleItemFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return PersonScheduleItemOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Same pattern as GetPersonScheduleItemsByEntityIds. An entity-type equality is ANDed with
		/// an IN on fldPersonId.
		/// </summary>
		public IList<SCPersonSession> GetSCPersonSessionsByEntityIds(IList<int> entityIds, SCPersonSessionEntityType type)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(SCPersonSessionFieldIndex.fldEntityType, (int) type);
			sb.Append(" AND ");
			sb.AppendNameIn(SCPersonSessionFieldIndex.fldPersonId, entityIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCPersonSessionFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return SCPersonSessionOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Four lookups on the assessment-to-person link rows: by person or by assessment, each
		/// taking either a list or a single id. The single-id overloads share these names but use
		/// an equality instead of IN.
		/// </summary>
		public IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByPersonIds(IList<int> personIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(AssessmentFieldPersonFieldIndex.fldPerson, personIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<AssessmentFieldPersonFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return AssessmentFieldPersonOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByAssessmentIds(IList<int> assessmentIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(AssessmentFieldPersonFieldIndex.fldAssessment, assessmentIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<AssessmentFieldPersonFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return AssessmentFieldPersonOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Despite the plural name, this takes a single person id and matches it exactly.
		/// </summary>
		public IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByPersonIds(int personId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(AssessmentFieldPersonFieldIndex.fldPerson, personId);

			SqlBuilder whereCondition = sb;
			IEnumerable<AssessmentFieldPersonFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return AssessmentFieldPersonOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Despite the plural name, this takes a single assessment id.
		/// </summary>
		public IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByAssessmentIds(int assessmentId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(AssessmentFieldPersonFieldIndex.fldAssessment, assessmentId);

			SqlBuilder whereCondition = sb;
			IEnumerable<AssessmentFieldPersonFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return AssessmentFieldPersonOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public IList<SCGroupCalendar2Person> GetGroupCalendar2Persons(int groupCalendarId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(SCGroupCalendar2PersonFieldIndex.fldGroupCalendar, groupCalendarId);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCGroupCalendar2PersonFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return SCGroupCalendar2PersonOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// All calendar links of one person across every group calendar, with no ordering.
		/// </summary>
		public IList<SCGroupCalendar2Person> GetGroupCalendar2PersonByPersonId(int personId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(SCGroupCalendar2PersonFieldIndex.fldPerson, personId);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCGroupCalendar2PersonFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return SCGroupCalendar2PersonOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Builds the same condition on fldGroupCalendar as GetGroupCalendar2Persons, so the two
		/// methods return the same rows.
		/// </summary>
		public IList<SCGroupCalendar2Person> GetGroupCalendar2PersonByGroupCalendarId(int groupCalendarId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(SCGroupCalendar2PersonFieldIndex.fldGroupCalendar, groupCalendarId);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCGroupCalendar2PersonFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return SCGroupCalendar2PersonOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}
		
		/// <summary>
		/// Returns layout id mapped to the number of its assessments in tblTest. Layouts with no
		/// assessments are absent from the dictionary rather than mapped to 0.
		/// </summary>
		public Dictionary<int, int> GetLayoutIdToAssessmentCountDictionary(ICollection<int> layoutIds)
		{
			var result = new Dictionary<int, int>();
	 
			var sb = Orm.CreateSqlBuilder();
			// The template id is read back through the enum member's name below, so the selected
			// column must come back under that name for the indexer to find it.
			sb.Append("SELECT ").AppendName(AssessmentFieldIndex.fldTestTemplate).Append(", COUNT(*) AS COUNT");
			sb.Append("  FROM ").AppendName("tblTest");
			sb.Append(" WHERE ").AppendNameIn(AssessmentFieldIndex.fldTestTemplate, layoutIds);
			// GROUP BY gives one row per layout, so result.Add never meets a duplicate key.
			sb.Append(" GROUP BY ").AppendName(AssessmentFieldIndex.fldTestTemplate);
			var dataTable = _db.OpenDataTable(sb.ToString());
			// For example, with layouts 4 and 9, where 4 has three assessments and 9 has none, the
			// query yields the single row (4, 3) and the dictionary becomes {4: 3}.
			foreach (DataRow dr in dataTable.Rows)
			 result.Add(Convert.ToInt32(dr[AssessmentFieldIndex.fldTestTemplate.ToString()]), Convert.ToInt32(dr["COUNT"]));

			// The table is closed only on the normal path. An exception while reading skips this
			// call.
			_db.CloseDataTable(dataTable);
			return result;
		}
								
		public Consultation[] GetConsultations(UserContextRoleMember userContextRoleMember, SiteParametersContext store, IList<int> personIds, 
            int[] specificMedicalEventIds, 
            bool initialOnly, ICollection<ConsultationMedicalType> consultationMedicalTypes,
			ConsultationFieldIndex[] orderBy, ConsultationFieldIndex[] fieldIndexes, bool showDrafts, int[] groupIds)
		{
			var assetAccessCache = AssetAccessManager.GetCache(_db.Orm);
			var roleCache = RoleManager.GetCache(_db.Orm);
			var regionCache = RegionManager.GetCache(_db.Orm);
			// All filters are passed through to ConsultationDB, so the role member's access rules
			// apply on top of them.
			var condition = ConsultationDB.GetConsultationSqlCondition(_db, userContextRoleMember, store, personIds, specificMedicalEventIds, initialOnly, consultationMedicalTypes, showDrafts, groupIds, roleCache, regionCache, assetAccessCache);

			// Unlike the by-person and by-event access methods, this passes the condition through
			// ToString and applies the caller's field list and ordering.
			return ConsultationOrm.FindAll(_db.Orm, fieldIndexes, condition.ToString(), orderBy);
		}

		public Consultation[] GetConsultationsByPersonId(SiteParametersContext store, int personId)
		{
			// This and GetConsultationsByMedicalEventId call ConsultationDB helpers that take
			// store but no role member. No per-user access condition is built here, unlike
			// GetAccessibleConsultationsByPersonId.
			return ConsultationDB.GetConsultationsByConsultationIdsPersonIds(Orm, null, new[]{personId}, store);
		}
		
		public Consultation[] GetConsultationsByMedicalEventId(SiteParametersContext store, int medicalEventId)
		{
			return ConsultationDB.FindAllByMedicalEventInOrder(Orm, null, medicalEventId, store);
		}

		public ConsultationField[] GetConsultationFieldsByConsultationIds(ConsultationFieldFieldIndex[] fieldIndexes, ICollection<int> consultationIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(ConsultationFieldFieldIndex.fldConsultationId, consultationIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<ConsultationFieldFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return ConsultationFieldOrm.FindAll(Orm, fieldIndexes, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public MedicalEvent[] GetMedicalEventsByPersonId(int personId)
		{
			// The single person id is wrapped in an array for the list-based helper.
			return MedicalEventDB.FindAllByPersonIds(Orm, null, new[]{personId});
		}

		public MedicalEvent[] GetMedicalEvents(ICollection<int> medicalEventIds)
		{
			return MedicalEventDB.FindAllByMedicalEvents(Orm, null, medicalEventIds);
		}
		
		public MedicalEvent[] GetCommonMedicalEvents(UserContextRoleMember roleMember, SiteParametersContext store, ICollection<int> medicalEventIds)
		{
			// _db, the role member and the store go to MedicalEventDB, which builds its own
			// condition for the ids.
			return MedicalEventDB.GetCommonMedicalEvents(_db, roleMember, store, medicalEventIds);
		}

		public InjuryCode[] GetInjuryCodes(InjuryCodeFieldIndex[] fieldIndexes)
		{
			return InjuryCodeDB.FindAll(_db, fieldIndexes, null, null);
		}
		
 public Dictionary<int, InjuryCode> GetAllInjuryCodesIntoDictionary(InjuryCodeFieldIndex[] fieldIndexes)
		{
			// Like GetInjuryCodes, this passes _db rather than Orm. The dictionary form lets
			// callers look codes up by an int key without scanning an array.
			return InjuryCodeDB.FindAllIntoDictionary(_db, fieldIndexes);
		}

		public MedicalEventField[] GetMedicalEventFieldsByMedicalEventIds(MedicalEventFieldFieldIndex[] fieldIndexes, ICollection<int> medicalEventIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(MedicalEventFieldFieldIndex.fldMedicalEventId, medicalEventIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<MedicalEventFieldFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return MedicalEventFieldOrm.FindAll(Orm, fieldIndexes, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public int GetUnreadPushNotificationCount(int personId)
		{
			// The helper's result is indexed by personId directly, with no fallback if the helper
			// returns no entry for that id.
			return NotificationDB.GetUnreadPushNotificationCountByPersonIds(_db, new[] {personId})[personId];
		}

		/// <summary>
		/// Loads every health data point and deletes them one at a time, one call per row. The
		/// third Delete argument is false for every call.
		/// </summary>
		public void DeleteHealthDataPoints()
		{
			foreach(var item in HealthDataPointOrm.FindAll(Orm))
		 {
			 HealthDataPointOrm.Delete(item, Orm, false);
			}
		}

		public void AddHealthDataPoints(IList<HealthDataPoint> items)
		{
			// One insert per item. Items already added stay in place if a later insert throws.
			foreach(var item in items)
			 HealthDataPointOrm.AddNew(item, Orm);
		}

        /// <summary>
        /// The condition is converted to a string before FindAll, which then gets no field list, no
        /// ordering and -1 for no limit.
        /// </summary>
        public IList<HealthDataField> GetHealthDataFields(IList<int> healthDataPointIds)
        {
            var sb = Orm.CreateSqlBuilder();
            sb.AppendNameIn(HealthDataFieldFieldIndex.fldHealthDataPointId, healthDataPointIds);

            var whereCondition = sb.ToString();

            return HealthDataFieldOrm.FindAll(Orm, null, whereCondition, null, -1);
        }

		/// <summary>
		/// Same whole-table, row-by-row delete as DeleteHealthDataPoints.
		/// </summary>
		public void DeleteHealthDataFields()
		{
			foreach(var item in HealthDataFieldOrm.FindAll(Orm))
		 {
			 HealthDataFieldOrm.Delete(item, Orm, false);
			}
		}

		/// <summary>
		/// Each field row is inserted with its own AddNew call, in list order, as in
		/// AddHealthDataPoints.
		/// </summary>
		public void AddHealthDataFields(IList<HealthDataField> items)
		{
			foreach(var item in items)
			 HealthDataFieldOrm.AddNew(item, Orm);
		}

		/// <summary>
		/// Direct children of one parent layout, returned in database order with default columns.
		/// </summary>
		public Layout[] GetLayoutsByParentLayoutId(int parentLayoutId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(LayoutFieldIndex.fldParentLayoutId, parentLayoutId);

			SqlBuilder whereCondition = sb;
			IEnumerable<LayoutFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return LayoutOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Layout[] GetLayoutsWithWizards(ICollection<LayoutType> layoutTypes)
		{
			var sb = Orm.CreateSqlBuilder();
			// Selects layouts that some row in tblLayout names as its ParentLayoutId, excluding
			// rows whose ParentLayoutId is 28, and whose type is among the given types.
			sb.AppendName(LayoutFieldIndex.fldLayout).Append(" IN ");
			sb.Append("(");
			sb.Append(" SELECT ").AppendName(LayoutFieldIndex.fldParentLayoutId);
			sb.Append("   FROM ").AppendName("tblLayout");
			// The subquery keeps only parent ids that are set, not FP.UnknownId. A layout is
			// selected only when at least one row names it as its parent and its type is among
			// layoutTypes.
			sb.Append("  WHERE ").AppendNameNotEqualsValue(LayoutFieldIndex.fldParentLayoutId, FP.UnknownId);
			sb.Append(")");
			sb.Append(" AND ");
			sb.AppendNameIn<LayoutType>(LayoutFieldIndex.fldLayoutType, layoutTypes);

			SqlBuilder whereCondition = sb;
			IEnumerable<LayoutFieldIndex> orderByFieldIndexes = new[] { LayoutFieldIndex.fldName };
			int topCountLimit = -1;
			try
            {
				return LayoutOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Assessment[] GetAssessmentsByLayoutIdsPersonId(ICollection<int> layoutIds, int personId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(AssessmentFieldIndex.fldTestTemplate, layoutIds);
			sb.Append(" AND ");
			sb.AppendName(AssessmentFieldIndex.fldTest).Append(" IN ");
			sb.Append('(');
			sb.Append(" SELECT ").AppendName(AssessmentFieldPersonFieldIndex.fldAssessment);
			sb.Append("   FROM ").AppendName("tblAssessmentFieldPerson");
			sb.Append("  WHERE ").AppendNameEqualsValue(AssessmentFieldPersonFieldIndex.fldPerson, personId);
			// The subquery links assessments to the single person. Any of the given layouts may
			// match.
			sb.Append(" ) ");

			SqlBuilder whereCondition = sb;
			IEnumerable<AssessmentFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return AssessmentOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Assessment GetLatestAssessmentByLayoutIdCreatorId(int layoutId, int creatorId)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(AssessmentFieldIndex.fldTestTemplate, layoutId);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(AssessmentFieldIndex.fldCreator, creatorId);

			SqlBuilder whereCondition = sb;
			// Newest by DateUpdated first, and only one row is kept. Null is returned if the
			// creator has none for the layout.
			IEnumerable<AssessmentFieldIndex> orderByFieldIndexes = new[] { ~AssessmentFieldIndex.fldDateModifiedUTC };
			int topCountLimit = 1;
			try
			 {
				return AssessmentOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit).FirstOrDefault();
			}
			finally { }
		}

        /// <summary>
        /// The three access lookups take one or several layouts and a source role. The overload
        /// without accessType leaves the access-type choice to LayoutRole2RoleAccessDB.
        /// </summary>
        public LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdsFromRoleId(ICollection<int> layoutIds, int fromRoleId, LayoutRole2RoleAccessType accessType)
        {
            return LayoutRole2RoleAccessDB.FindAllToRoleIdsByLayoutIdsFromRoleId(Orm, layoutIds, fromRoleId, accessType);
        }

        public LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdFromRoleId(int layoutId, int fromRoleId, LayoutRole2RoleAccessType accessType)
		{
			return LayoutRole2RoleAccessDB.FindAllToRoleIdsByLayoutIdFromRoleId(Orm, layoutId, fromRoleId, accessType);
		}

		public LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdFromRoleId(int layoutId, int fromRoleId)
		{
			return LayoutRole2RoleAccessDB.FindAllToRoleIdsByLayoutIdFromRoleId(Orm, layoutId, fromRoleId);
		}

		/// <summary>
		/// The enum is cast to int for the equality. Every exercise of that video type is returned,
		/// with no other filter.
		/// </summary>
		public IList<SCExercise> GetSCExercises(VideoType videoType)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameEqualsValue(SCExerciseFieldIndex.fldVideoType, (int) videoType);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCExerciseFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return SCExerciseOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public IList<SCExerciseToPerson> GetSCExerciseToPersons(int exerciseId)
		{
			return SCExerciseToPersonDB.FindAllByExerciseId(Orm, null, exerciseId);
		}

		/// <summary>
		/// The list form builds an IN inline. The single-exercise GetSCExerciseToExerciseTags goes
		/// through SCExerciseToExerciseTagDB instead.
		/// </summary>
		public IList<SCExerciseToExerciseTag> GetSCExerciseToExerciseTags(IList<int> exerciseIds)
		{
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(SCExerciseToExerciseTagFieldIndex.fldExerciseId, exerciseIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCExerciseToExerciseTagFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return SCExerciseToExerciseTagOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Conversation[] GetConversationsByConversationIds(IList<int> conversationIds)
		{
			return ConversationDB.FindAllByConversationIds(this.Orm, conversationIds);
		}

		/// <summary>
		/// parameters supplies every filter flag and must not be null. The helper takes regionCache
		/// before roleCache, while the consultation and person helpers take roleCache first.
		/// </summary>
		public RoleMember[] GetCommonRoleMembers(UserContextRoleMember roleMember, SiteParametersContext store, GetCommonRoleMembersParams parameters)
		{
			var assetAccessCache = AssetAccessManager.GetCache(_db.Orm);
			var roleCache = RoleManager.GetCache(_db.Orm);
			var regionCache = RegionManager.GetCache(_db.Orm);
			var condition = RoleMemberDB.GetCommonRoleMemberSqlPredicate(_db, roleMember, store, parameters.PersonIds, parameters.RoleMembershipIds, parameters.RoleIds, parameters.RegionIds, parameters.CurrentRoleRequired, parameters.CurrentGroupRequired, parameters.HideAthletesInNoGroups, parameters.IncludeSelf, parameters.GroupIds, parameters.SelectPersonSeeUnassignedPersons, parameters.GroupCanSeeAllWithinRegionWithoutMembership, parameters.GroupCanSelectSensitive, parameters.GroupCanSelectSensitiveIfGroupMember, parameters.CanCreateVisibleOnlyToMembers, regionCache, roleCache, assetAccessCache);

			return RoleMemberOrm.FindAll(Orm, null, condition, null);
		}

		public IList<ConversationThread> GetConversationThreads(int conversationId)
		{
			// The single conversation id is wrapped in an array, and the trailing null is
			// forwarded to the helper unchanged.
			return ConversationThreadDB.FindAllByConversationIds(Orm, null, new[] { conversationId }, null);
		}

		public IList<ConversationThreadComment> GetConversationThreadComments(IList<int> threadIds)
		{
			return ConversationThreadCommentDB.FindAllByThreadIds(Orm, null, threadIds);
		}

		public PersonLegalAgreement[] GetPersonLegalAgreements(int personId, ICollection<int> legalAgreementIds)
		{
			// Rows for one person limited to the given agreement ids. The single-pair lookup below
			// returns one object instead of an array.
			return PersonLegalAgreementDB.FindByPersonIdLegalAgreementIds(Orm, null, personId, legalAgreementIds);
		}

		public PersonLegalAgreement FindByPersonIdAndLegalAgreementId(int personId, int legalAgreementId)
		{
			return PersonLegalAgreementDB.FindByPersonIdAndLegalAgreementId(Orm, null, personId, legalAgreementId);
		}

		public LegalAgreement[] GetLegalAgreements(ICollection<int> legalAgreementIds)
		{
			var sb = Orm.CreateSqlBuilder();
			// A null list adds no condition.
			if (legalAgreementIds != null)
				sb.AppendNameIn(LegalAgreementFieldIndex.fldLegalAgreementId, legalAgreementIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<LegalAgreementFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return LegalAgreementOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Conversation[] GetConversations(ConversationFieldIndex[] fieldIndexes, IList<int> conversationLayoutIds, IList<int> matchIds)
		{
			// The field list, layout ids and match ids are all forwarded. How they combine is
			// decided by ConversationDB.
			return ConversationDB.GetConversations(Orm, fieldIndexes, conversationLayoutIds, matchIds);
		}

		public Audit[] GetAudits(ICollection<int> auditIds)
		{
			var sb = Orm.CreateSqlBuilder();
			// A null id list adds no condition and returns every audit. The ID-list getters below
			// follow the same rule.
			if(auditIds != null)
			 sb.AppendNameIn(AuditFieldIndex.fldAudit, auditIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<AuditFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return AuditOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public PersonLegalAgreement[] GetPersonLegalAgreements(ICollection<int> personLegalAgreementIds)
		{
			var sb = Orm.CreateSqlBuilder();
			if(personLegalAgreementIds != null)
			 sb.AppendNameIn(PersonLegalAgreementFieldIndex.fldPersonLegalAgreementId, personLegalAgreementIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonLegalAgreementFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return PersonLegalAgreementOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public PersonScheduleItem[] GetPersonScheduleItems(ICollection<int> personScheduleItemIds)
		{
			var sb = Orm.CreateSqlBuilder();
			if(personScheduleItemIds != null)
			 sb.AppendNameIn(PersonScheduleItemFieldIndex.fldPersonScheduleItem, personScheduleItemIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonScheduleItemFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return PersonScheduleItemOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Consultation[] GetConsultations(ICollection<int> consultationIds)
		{
			var sb = Orm.CreateSqlBuilder();
			if(consultationIds != null)
			 sb.AppendNameIn(ConsultationFieldIndex.fldConsultation, consultationIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<ConsultationFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return ConsultationOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Assessment[] GetAssessments(ICollection<int> assessmentIds)
		{
			var sb = Orm.CreateSqlBuilder();
			if(assessmentIds != null)
			 sb.AppendNameIn(AssessmentFieldIndex.fldTest, assessmentIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<AssessmentFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return AssessmentOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Notification[] GetNotifications(ICollection<int> notificationIds)
		{
			var sb = Orm.CreateSqlBuilder();
			if(notificationIds != null)
			 sb.AppendNameIn(NotificationFieldIndex.fldNotification, notificationIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<NotificationFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return NotificationOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public IList<SCEntitySessionExercise> GetSCEntitySessionExercisesByIds(ICollection<int> entitySessionExerciseIds)
		{
			var sb = Orm.CreateSqlBuilder();
			if(entitySessionExerciseIds != null)
			 sb.AppendNameIn(SCEntitySessionExerciseFieldIndex.fldEntitySessionExerciseId, entitySessionExerciseIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCEntitySessionExerciseFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return SCEntitySessionExerciseOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public IList<SCPersonSessionHistory> GetSCPersonSessionHistoriesByPersonSessionIds(SCPersonSessionHistoryFieldIndex[] fieldIndexes, ICollection<int> personSessionIds)
		{
			var sb = Orm.CreateSqlBuilder();
			// There is no null guard on this list, unlike the id getters above it, so the IN is
			// always appended.
			sb.AppendNameIn(SCPersonSessionHistoryFieldIndex.fldPersonSessionId, personSessionIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCPersonSessionHistoryFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return SCPersonSessionHistoryOrm.FindAll(Orm, fieldIndexes, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Composite key lookup: Item1 is the history id and Item2 the person session id. Pairs are
		/// OR-ed, as in GetConversationThreadRolesByConversationThreadRoleIds.
		/// </summary>
		public IList<SCPersonSessionHistory> GetSCPersonSessionHistories(ICollection<Tuple<int, int>> primaryKeys)
		{
			var sb = Orm.CreateSqlBuilder();
			if(primaryKeys != null)
			{
			 var connector = string.Empty;
			 foreach (var key in primaryKeys)
				{
					sb.Append(connector);
					sb.Append('(');
					sb.AppendNameEqualsValue(SCPersonSessionHistoryFieldIndex.fldHistoryId, key.Item1);
					sb.Append(" AND ");
					sb.AppendNameEqualsValue(SCPersonSessionHistoryFieldIndex.fldPersonSessionId, key.Item2);
					sb.Append(')');

					// For example, keys (5, 10) and (6, 10) produce (history = 5 AND session = 10)
					// OR (history = 6 AND session = 10).
					connector = " OR ";
				}

				// An empty, non-null key list becomes 1=2 and returns nothing. A null list leaves
				// the condition empty.
				if(string.IsNullOrEmpty(connector))
				 sb.Append("1=2");
			}

			SqlBuilder whereCondition = sb;
			IEnumerable<SCPersonSessionHistoryFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return SCPersonSessionHistoryOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// Three-part key: PersonId, RoleMembershipId and PreferenceId must all match within each
		/// OR-ed term.
		/// </summary>
		public IList<PersonPreference> GetPersonPreferences(ICollection<Tuple<int, int, int>> primaryKeys)
		{
			var sb = Orm.CreateSqlBuilder();
			if(primaryKeys != null)
			{
			 var connector = string.Empty;
			 foreach (var key in primaryKeys)
				{
					sb.Append(connector);
					sb.Append('(');
					sb.AppendNameEqualsValue(PersonPreferenceFieldIndex.fldPerson, key.Item1);
					sb.Append(" AND ");
					sb.AppendNameEqualsValue(PersonPreferenceFieldIndex.fldRoleMembership, key.Item2);
					sb.Append(" AND ");
					// For example, a single key (1, 2, 3) produces (person = 1 AND membership = 2
					// AND preference = 3). Adding a second key adds an OR-ed term of the same
					// shape.
					sb.AppendNameEqualsValue(PersonPreferenceFieldIndex.fldPreference, key.Item3);
					sb.Append(')');

					connector = " OR ";
				}

				// Same empty-versus-null rule as the other composite-key lookups.
				if(string.IsNullOrEmpty(connector))
				 sb.Append("1=2");
			}

			SqlBuilder whereCondition = sb;
			IEnumerable<PersonPreferenceFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return PersonPreferenceOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public DeleteQueue[] GetDeleteQueues(ICollection<int> deleteQueueIds)
		{
			var sb = Orm.CreateSqlBuilder();
			if(deleteQueueIds != null)
			 sb.AppendNameIn(DeleteQueueFieldIndex.fldDeleteQueueId, deleteQueueIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<DeleteQueueFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return DeleteQueueOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public SCExercise[] GetSCExercises(ICollection<int> scExerciseIds)
		{
			var sb = Orm.CreateSqlBuilder();
			if(scExerciseIds != null)
			 sb.AppendNameIn(SCExerciseFieldIndex.fldExerciseId, scExerciseIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<SCExerciseFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
			 {
				return SCExerciseOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

        public HealthDataPoint[] GetHealthDataPoints(ICollection<int> healthDataPointIds)
        {
            var sb = Orm.CreateSqlBuilder();
            if (healthDataPointIds != null)
                sb.AppendNameIn(HealthDataPointFieldIndex.fldHealthDataPointId, healthDataPointIds);

            var whereCondition = sb;
            IEnumerable<HealthDataPointFieldIndex> orderByFieldIndexes = null;
            var topCountLimit = -1;
            try
            {
                return HealthDataPointOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
            }
            finally { }
        }

        public LegalAgreement[] GetLegalAgreementsForClickThrough()
        {
            // The array passed is the field list to load: id and priority only.
            return LegalAgreementDB.FindAllClickThrough(Orm, new[] {LegalAgreementFieldIndex.fldLegalAgreementId, LegalAgreementFieldIndex.fldClickThroughSortOrder});
        }

		public Audit[] GetAudits(int personId, int roleId, int regionId, int keyValue1, AuditType auditType, AuditAction auditAction)
		{
			var sb = Orm.CreateSqlBuilder();
			// Every filter is an equality, so each argument must be the exact stored value. No
			// parameter acts as a wildcard.
			sb.AppendNameEqualsValue(AuditFieldIndex.fldPerson, personId);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(AuditFieldIndex.fldRole, roleId);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(AuditFieldIndex.fldRegion, regionId);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(AuditFieldIndex.fldKeyValue1, keyValue1);
			sb.Append(" AND ");
			// auditType and auditAction are passed as enums without an int cast, unlike the folder
			// and layout lookups, which cast first.
			sb.AppendNameEqualsValue(AuditFieldIndex.fldAuditItem, auditType);
			sb.Append(" AND ");
			sb.AppendNameEqualsValue(AuditFieldIndex.fldAction, auditAction);

			SqlBuilder whereCondition = sb;
			IEnumerable<AuditFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return AuditOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		/// <summary>
		/// The two FindMultiByLayoutId overloads differ only in activeOnly, which the shorter one
		/// does not pass.
		/// </summary>
		public Layout[] FindMultiByLayoutId(ICollection<int> layoutIds, bool activeOnly, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
		{
			return LayoutDB.FindMultiByLayoutId(Orm, layoutIds, activeOnly, fieldIndexes, orderByFieldIndexes);
		}

		public Layout[] FindMultiByLayoutId(ICollection<int> layoutIds, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
		{
			return LayoutDB.FindMultiByLayoutId(Orm, layoutIds, fieldIndexes, orderByFieldIndexes);
		}

		public PersonFolder[] GetFolders(string tableCondition, List<FPFolderType> folderTypes)
		{
			// tableCondition is a ready-made condition string that is handed to PersonFolderDB as
			// given. It is not built with this class's SqlBuilder.
			return PersonFolderDB.GetFolders(Orm, tableCondition, folderTypes);
		}

		public Layout[] GetLayouts(int regionId, bool includeAncestors, bool includeDescendants, ICollection<int> permittedLayoutIds, bool includeActiveOnly, bool isSetup, IList<LayoutType> layoutTypes, bool mustBeVisibleOnMedical, bool mustBeVisibleOnOppositionAnalysis, bool mustBeVisibleOnAssessmentsMenu, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
		{
			// Only the region cache is needed for the layout predicate, which handles ancestor and
			// descendant regions.
			var regionCache = RegionManager.GetCache(_db.Orm);
			
            string condition = LayoutDB.GetLayoutsSqlPredicate(_db, regionId, includeAncestors, includeDescendants, permittedLayoutIds, includeActiveOnly, isSetup, layoutTypes, mustBeVisibleOnMedical, mustBeVisibleOnOppositionAnalysis, mustBeVisibleOnAssessmentsMenu, regionCache);

			// The predicate arrives as a string and goes with the caller's field list and ordering
			// to the four-argument FindAll.
			return LayoutOrm.FindAll(Orm, fieldIndexes, condition, orderByFieldIndexes);
		}

		public LayoutField[] GetLayoutFieldsByLayoutIdsControlTypes(ICollection<int> layoutIds, ICollection<FPControlType> controlTypes)
		{
			// A field must belong to one of the layouts and have one of the control types. The
			// generic AppendNameIn takes the enum values directly.
			var sb = Orm.CreateSqlBuilder();
			sb.AppendNameIn(LayoutFieldFieldIndex.fldLayoutId, layoutIds);
			sb.Append(" AND ");
			sb.AppendNameIn<FPControlType>(LayoutFieldFieldIndex.fldControlType, controlTypes);

			SqlBuilder whereCondition = sb;
			IEnumerable<LayoutFieldFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return LayoutFieldOrm.FindAll(Orm, null, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public int[] FindSourceLayoutIdsByReportLayout(int reportLayoutId)
		{
			// Returns only the source layout ids, not full rows, for the given report layout.
			return ReportLayoutAssessmentLayoutDB.FindSourceLayoutIdsByReportLayout(Orm, reportLayoutId);
		}

		public ReportLayoutField[] FindAllByReportLayout(ReportLayoutFieldFieldIndex[] fieldIndexes, int reportLayoutId, ReportLayoutFieldSourceType sourceType)
		{
			return ReportLayoutFieldDB.FindAllByReportLayout(Orm, fieldIndexes, reportLayoutId, sourceType);
		}

		public IList<ReportLayoutAssessmentLayout> GetReportLayoutAssessmentLayoutByAssessmentIds(ReportLayoutAssessmentLayoutFieldIndex[] fieldIndexes, ICollection<int> assessmentLayoutIds)
		{
			var sb = Orm.CreateSqlBuilder();
			// Report links for any of the given assessment layouts, loading the caller's chosen
			// columns.
			sb.AppendNameIn(ReportLayoutAssessmentLayoutFieldIndex.fldAssessmentLayout, assessmentLayoutIds);

			SqlBuilder whereCondition = sb;
			IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> orderByFieldIndexes = null;
			int topCountLimit = -1;
			try
            {
				return ReportLayoutAssessmentLayoutOrm.FindAll(Orm, fieldIndexes, whereCondition.ToString(), orderByFieldIndexes, topCountLimit);
			}
			finally { }
		}

		public Group[] GetCommonGroups(UserContextRoleMember roleMember, SiteParametersContext store, GroupFieldIndex[] fieldIndexes, GetCommonGroupsParams parameters)
		{
			// This value comes from RegionManager and is the only cache passed to GroupDB.
			// roleMember is dereferenced for RegionId and RoleMembershipId just below, so it must
			// not be null.
			var roleCache = RegionManager.GetCache(_db.Orm);
			// Alphabet filtering is off, and region and membership come from the caller's role
			// member.
			var condition = GroupDB.GetCommonGroupsSqlPredicate(Orm, fpAlphabet.ALL, parameters, null, store, roleMember.RegionId, roleMember.RoleMembershipId, roleCache);

			return GroupOrm.FindAll(Orm, fieldIndexes, condition);
		}

		/// <summary>
		/// Four FindAllByPersonRoleRegion overloads forward to RoleMemberDB: one person or many,
		/// one group or a list of groups, and with or without the three boolean flags.
		/// </summary>
		public RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes, int personId, int roleId, int regionId, int groupId, bool membershipMustBeCurrent, bool includeOpponentsAndMedicalConsultants, bool checkRoleCanLogon, SiteParametersContext store)
		{
			return RoleMemberDB.FindAllByPersonRoleRegion(Orm, fieldIndexes, personId, roleId, regionId, groupId, membershipMustBeCurrent, includeOpponentsAndMedicalConsultants, checkRoleCanLogon, store);
		}

		public RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes, int personId, int roleId, int regionId, int groupId, SiteParametersContext store)
		{
			return RoleMemberDB.FindAllByPersonRoleRegion(Orm, fieldIndexes, personId, roleId, regionId, groupId, store);
		}

		public RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes, int[] personIds, int roleId, int regionId, int groupId, bool membershipMustBeCurrent, bool includeOpponentsAndMedicalConsultants, bool checkRoleCanLogon, SiteParametersContext store)
		{
			return RoleMemberDB.FindAllByPersonRoleRegion(Orm, fieldIndexes, personIds, roleId, regionId, groupId, membershipMustBeCurrent, includeOpponentsAndMedicalConsultants, checkRoleCanLogon, store);
		}

		public ConversationThread[] FindAllByConversationIds(UserContextRoleMember roleMember, SiteParametersContext store, ConversationThreadFieldIndex[] fieldIndexes, ICollection<int> conversationIds, IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes)
		{
			// The three caches feed ConversationThreadDB's access filtering for the role member.
			var regionCache = RegionManager.GetCache(Orm);
			var assetAccessCache = AssetAccessManager.GetCache(Orm);
			var roleCache = RoleManager.GetCache(Orm);
			return ConversationThreadDB.FindAllByConversationIds(_db, roleMember, store, fieldIndexes, conversationIds, orderByFieldIndexes, roleCache, regionCache, assetAccessCache);
		}

		public RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes, int[] personIds, int roleId, int regionId, IList<int> groupIds, bool membershipMustBeCurrent, bool includeOpponentsAndMedicalConsultants, bool checkRoleCanLogon, SiteParametersContext store)
		{
			return RoleMemberDB.FindAllByPersonRoleRegion(Orm, fieldIndexes, personIds, roleId, regionId, groupIds, membershipMustBeCurrent, includeOpponentsAndMedicalConsultants, checkRoleCanLogon, store);
		}

		public ConversationLayout[] GetConversationLayouts(SiteParametersContext store)
		{
			// Passes _db and the store. Any filtering of layouts is done inside
			// ConversationLayoutDB.
			return ConversationLayoutDB.GetConversationLayouts(_db, store);
		}

		public Conversation[] FindAllByConversationIds(SiteParametersContext store, ConversationFieldIndex[] fieldIndexes, ICollection<int> conversationIds, ICollection<ConversationEntityType> conversationEntityTypes)
		{
			// _db.Orm is the same value the Orm property returns. The final null is forwarded to
			// ConversationDB unchanged.
			return ConversationDB.FindAllByConversationIds(_db.Orm, store, fieldIndexes, conversationIds, conversationEntityTypes, null);
		}

		/// <summary>
		/// Safe to call more than once because _db is cleared after disposal. Any later member that
		/// reaches _db or Orm throws.
		/// </summary>
		public void Dispose()
        {
	        if (this._db != null)
            {
	            this._db.Dispose();
	            this._db = null;
	        }
        }
		
		/// <summary>
		/// Returns every entity-session field of one person session, with no ordering and no row
		/// limit.
		/// </summary>
		public IList<SCEntitySessionField> GetSCEntitySessionFields(int personSessionId)
        {
            var sb = _db.CreateSqlBuilder();
            sb.AppendNameEqualsValue(SCEntitySessionFieldFieldIndex.fldPersonSessionId, personSessionId);
            
            var whereCondition = sb.ToString();
            
            return SCEntitySessionFieldOrm.FindAll(_db.Orm, null, whereCondition, null, -1);
        }
        
        /// <summary>
        /// List form of GetSCEntitySessionFields. Like the single-id form, it passes no ordering
        /// and -1, so rows of different sessions can be interleaved.
        /// </summary>
        public IList<SCEntitySessionField> GetSCEntitySessionFields(IList<int> personSessionIds)
        {
            var sb = _db.CreateSqlBuilder();
            // A null list adds no condition and returns every row.
            if (personSessionIds != null)
            {
                sb.AppendNameIn(SCEntitySessionFieldFieldIndex.fldPersonSessionId, personSessionIds);
            }
            
            var whereCondition = sb.ToString();
            
            return SCEntitySessionFieldOrm.FindAll(_db.Orm, null, whereCondition, null, -1);
        }
	}
}
