/*
 * Reads and writes conversation threads, their comments and role links, legal agreements, stat
 * types, summary seconds and a few lookup lists through the shared `_db` store, each kind under
 * its own numeric key passed to every call. Most getters hand `_db` an optional predicate or key
 * and return its items, building a HashSet from any id list first so each record's membership test
 * is a hash lookup. The InsertUpdate getters read every record and keep those that
 * IsForInsertUpdate accepts for the given user and last sync date. FindAllByConversationIds and
 * GetSummarySecs add their own filtering, role-based access checks and short-circuits on top of
 * these reads.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App
{
	public sealed partial class DbAccessLayer
	{
		/// <summary>
		/// Returns threads the caller's role may see: optional conversation-id filter, then a
		/// creator filter against persons reachable from the role, then ordering by the given field
		/// indexes.
		/// </summary>
		public ConversationThread[] FindAllByConversationIds(UserContextRoleMember roleMember,
															SiteParametersContext store,
															ConversationThreadFieldIndex[] fieldIndexes,
															ICollection<Int32> conversationIds,
															IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes)
		{
			ConversationThread[] ret = GetConversationThreads();

			// A null id collection means no conversation filtering; an empty one leaves no
			// threads.
			if (conversationIds != null)
			{
				ret = ret.Where(x => conversationIds.Contains(x.ConversationId)).ToArray();
			}

			// get accessible person ids from the roleMember's role
			AMSDataAccessDal amsDataAccessDal = new AMSDataAccessDal(this);
			// The asset access cache is passed into the role cache so AllAccessibleRoleIdsSelect
			// can resolve which role ids the member's RoleId reaches.
			AssetAccessCache assetAccessDalCache = AssetAccessManager.GetCache(amsDataAccessDal.Orm);
			Int32[] accessibleRoleIds = RoleManager.GetCache(amsDataAccessDal.Orm).AllAccessibleRoleIdsSelect(assetAccessDalCache, roleMember.RoleId, true);

			// The person query is limited to the accessible role ids with no region, text or
			// gender narrowing, includes the caller, and asks for persons in a current group.
			Person[] personsWithAccessToordered = this.GetCommonPersons(roleMember, store,
				new GetCommonPersonsParams()
				{
					PersonIds = null,
					RoleIds = new HashSet<int>(accessibleRoleIds),
					RegionIds = new HashSet<int>(),
					SearchText = string.Empty,
					Genders = new int[] { -1 },
					CurrentRoleRequired = false,
					CurrentGroupRequired = true,
					HideAthletesInNoGroups = false,
					IncludeSoundEx = false,
					IncludeSelf = true,
					GroupIds = null
				});

			List<int> personIds = personsWithAccessToordered.Select(y => y.PersonId).ToList();

			// A thread is kept when its Creator equals FP.UnknownId or is one of the returned
			// persons; for example, with personIds {4, 9}, threads created by 4 or by FP.UnknownId
			// stay and one created by 12 is dropped.
			ret = ret.Where(x => x.Creator == FP.UnknownId || personIds.Contains(x.Creator)).ToArray();

			// Each field index is cast to its Int32 value so OrderByHelper can sort on the
			// thread's RecordData.
			ret = OrderByHelper.OrderBy(ret, item => item.RecordData, orderByFieldIndexes,
				fieldIndex => (Int32)fieldIndex).ToArray();

			return ret;
		}

		public ConversationThread FindConversationThread(Int32 id)
		{
			return _db.FindItem(65, ConversationThread.Create, id);
		}

		public ConversationThread[] GetConversationThreadsForInsertUpdate(Int32 userId, DateTime lastSyncDate)
		{
			List<ConversationThread> ret = new List<ConversationThread>();

			foreach (ConversationThread orm in GetConversationThreads())
			{
				// Threads pass their Id, DateModifiedUtc and ModifiedBy so IsForInsertUpdate can
				// compare them with the user and lastSyncDate.
				if (IsForInsertUpdate(userId, orm.Id, lastSyncDate, orm.DateModifiedUtc, orm.ModifiedBy))
				{
					ret.Add(orm);
				}
			}

			return ret.ToArray();
		}

		public ConversationThread[] GetConversationThreads(Int32 conversationId)
		{
			return _db.GetItems(65, ConversationThread.Create, x => x.ConversationId == conversationId);
		}

		public ConversationThread[] GetConversationThreads()
		{
			return _db.GetItems(65, ConversationThread.Create, null);
		}

		public ConversationThread[] GetConversationThreadsByConversationThreadIds(IList<Int32> conversationThreadIds)
		{
			// Copying the ids into a HashSet keeps the per-record test a hash lookup; duplicate
			// ids collapse.
			HashSet<Int32> conversationThreadIdsHashSet = new HashSet<Int32>(conversationThreadIds);
			return _db.GetItems(65, ConversationThread.Create, x => conversationThreadIdsHashSet.Contains(x.Id));
		}

		public void AddConversationThread(ConversationThread value)
		{
			_db.AddItem(65, value.RecordData);
		}

		public void DeleteConversationThread(Int32 id)
		{
			_db.DeleteItem(65, id);
		}

		public void UpdateConversationThread(ConversationThread value)
		{
			_db.UpdateItem(65, value.RecordData);
		}

		public ConversationThreadRole[] GetConversationThreadRoles(IList<int> threadIds)
		{
			HashSet<int> threadIdsHashSet = new HashSet<int>(threadIds);
			return _db.GetItems(97, ConversationThreadRole.Create, x => threadIdsHashSet.Contains(x.ThreadId));
		}

		public ConversationThreadRole[] GetConversationThreadRolesByConversationThreadRoleIds(IList<Tuple<Int32, Int32>> keys)
		{
			HashSet<Tuple<Int32, Int32>> threadIdsHashSet = new HashSet<Tuple<Int32, Int32>>(keys);
			// Tuple equality compares component values, so a key built with Tuple.Create(ThreadId,
			// RoleTypeId) matches an equal tuple in the caller's list.
			return _db.GetItems(97, ConversationThreadRole.Create, x => threadIdsHashSet.Contains(Tuple.Create(x.ThreadId, x.RoleTypeId)));
		}

		public ConversationThreadComment FindConversationThreadComment(Int32 id)
		{
			return _db.FindItem(66, ConversationThreadComment.Create, id);
		}

		public ConversationThreadComment[] GetConversationThreadCommentsForInsertUpdate(Int32 userId, DateTime lastSyncDate)
		{
			List<ConversationThreadComment> ret = new List<ConversationThreadComment>();

			foreach (ConversationThreadComment orm in GetConversationThreadComments())
			{
				// Comments are checked with the same Id, DateModifiedUtc and ModifiedBy fields as
				// threads.
				if (IsForInsertUpdate(userId, orm.Id, lastSyncDate, orm.DateModifiedUtc, orm.ModifiedBy))
				{
					ret.Add(orm);
				}
			}

			return ret.ToArray();
		}

		public ConversationThreadComment[] GetConversationThreadComments(IList<int> threadIds)
		{
			HashSet<Int32> threadIdsHashSet = new HashSet<Int32>(threadIds);
			return _db.GetItems(66, ConversationThreadComment.Create, x => threadIdsHashSet.Contains(x.ParentThreadId));
		}

		public ConversationThreadComment[] GetConversationThreadComments()
		{
			return _db.GetItems(66, ConversationThreadComment.Create, null);
		}

		public ConversationThreadComment[] GetConversationThreadCommentsByConversationThreadCommentIds(IList<int> conversationThreadCommentIds)
		{
			HashSet<Int32> conversationThreadCommentIdsHashSet = new HashSet<Int32>(conversationThreadCommentIds);
			return _db.GetItems(66, ConversationThreadComment.Create, x => conversationThreadCommentIdsHashSet.Contains(x.Id));
		}
		
		public void DeleteConversationThreadComment(Int32 id)
		{
			_db.DeleteItem(66, id);
		}

		public void AddConversationThreadComment(ConversationThreadComment value)
		{
			_db.AddItem(66, value.RecordData);
		}

		public void UpdateConversationThreadComment(ConversationThreadComment value)
		{
			_db.UpdateItem(66, value.RecordData);
		}

		public Trx[] GetTrxs(ICollection<Int32> matchIds)
		{
			// Trx records are fetched by their MatchId as a primary key prefix, so one match id
			// can yield several rows.
			return this.GetItemsByPrimaryKeyPrefixIds(matchIds, 67, Trx.Create, trx => trx.MatchId);
		}

		public PersonLegalAgreement[] GetPersonLegalAgreements()
		{
			return _db.GetItems(69, PersonLegalAgreement.Create, null);
		}

		public PersonLegalAgreement[] GetPersonLegalAgreements(ICollection<Int32> personLegalAgreementIds)
		{
			return this.GetItemsByPrimaryKeyIds(personLegalAgreementIds, 69, PersonLegalAgreement.Create, x => x.PersonLegalAgreementId);
		}

		public PersonLegalAgreement[] GetPersonLegalAgreements(Int32 personId, ICollection<Int32> legalAgreementIds)
		{
			HashSet<Int32> legalAgreementIdsHashSet = new HashSet<Int32>(legalAgreementIds);
			return _db.GetItems(69, PersonLegalAgreement.Create, x => x.PersonId == personId && legalAgreementIdsHashSet.Contains(x.LegalAgreementId));
		}

		public PersonLegalAgreement FindByPersonIdAndLegalAgreementId(Int32 personId, Int32 legalAgreementId)
		{
			// Returns the first record for the person and agreement pair, or the type's default
			// when none matches.
			return _db.GetItems(69, PersonLegalAgreement.Create, x => x.PersonId == personId && x.LegalAgreementId == legalAgreementId).FirstOrDefault();
		}

		public PersonLegalAgreement[] GetPersonLegalAgreementsForInsertUpdate(Int32 userId, DateTime lastSyncDate)
		{
			List<PersonLegalAgreement> ret = new List<PersonLegalAgreement>();

			foreach (PersonLegalAgreement orm in GetPersonLegalAgreements())
			{
				// Legal agreements use PersonLegalAgreementId, DateUpdatedUtc and UpdatedById in
				// the roles that Id, DateModifiedUtc and ModifiedBy fill for threads.
				if (IsForInsertUpdate(userId, orm.PersonLegalAgreementId, lastSyncDate, orm.DateUpdatedUtc, orm.UpdatedById))
				{
					ret.Add(orm);
				}
			}

			return ret.ToArray();
		}

		public LegalAgreement[] GetLegalAgreements()
		{
			return _db.GetItems(68, LegalAgreement.Create, null);
		}

		public LegalAgreement[] GetLegalAgreements(ICollection<Int32> legalAgreementIds)
		{
			return this.GetItemsByPrimaryKeyIds(legalAgreementIds, 68, LegalAgreement.Create, x => x.LegalAgreementId);
		}

		public LegalAgreement[] GetLegalAgreementsForClickThrough()
		{
			// Only agreements flagged UseForClickThrough are returned, ordered by
			// ClickThroughSortOrder; LINQ's OrderBy is stable, so ties keep the store's order.
			return _db.GetItems(68, LegalAgreement.Create, x => x.UseForClickThrough).OrderBy(x => x.ClickThroughSortOrder).ToArray();
		}

		public IList<Zone> GetZones()
		{
			return _db.GetItems(71, Zone.Create, null);
		}

		public IList<StatType> GetStatTypes(EventRefKnownStatLevelId statLevelId)
		{
			return _db.GetItems(73, StatType.Create, x =>
			{
				// Inactive stat types are always excluded; for stat levels not named in the
				// switch, every active type is kept.
				Boolean ret = x.ActiveFlag;

				if (ret)
				{
					switch (statLevelId)
					{
						case EventRefKnownStatLevelId.BallInPlayBrief:
							ret = x.Code == "STCY" || x.Code == "ENCY";
							break;
						case EventRefKnownStatLevelId.PossessionCycles:
							// For example, an active type with SummaryLevel 150 passes here, as
							// does code "ENCY" at any level.
							ret = x.SummaryLevel >= 100 || x.Code == "ENCY";
							break;
						case EventRefKnownStatLevelId.BallInPlayExpanded:
							// The same SummaryLevel 150 type passes here unless its code is
							// "ENCY", so this level and PossessionCycles differ only in that code.
							ret = x.SummaryLevel >= 100 && x.Code != "ENCY";
							break;
					}
				}

				return ret;
			}).OrderBy(x => x.Code).ToList();
		}

		public IList<StatType> GetStatTypes()
		{
			return _db.GetItems(73, StatType.Create, null);
		}

		public IList<StatType> GetStatTypes(ICollection<String> statTypes)
		{
			HashSet<String> hashset = new HashSet<String>(statTypes);
			// Selection is by exact Code match; duplicate codes in the input collapse in the set.
			return _db.GetItems(73, StatType.Create, x => hashset.Contains(x.Code));
        }

		public SummarySecs[] GetSummarySecs()
		{
			return _db.GetItems(74, SummarySecs.Create, null);
		}

		public SummarySecs[] GetSummarySecs(ICollection<Int32> matchIds)
		{
			return GetSummarySecs(matchIds, null);
		}

		/// <summary>
		/// A null collection means no filter on that field, while an empty one returns an empty
		/// array at once without touching `_db`.
		/// </summary>
		public SummarySecs[] GetSummarySecs(ICollection<Int32> matchIds, ICollection<SummarySecsType> summarySecsTypes)
		{
			ISet<Int32> matchIdsSet = null;

			if (matchIds != null)
			{
				if (matchIds.Count == 0)
				{
					return new SummarySecs[] { };
				}

				// A caller's ISet is reused as is; any other collection is copied into a HashSet,
				// which also drops duplicates.
				matchIdsSet = matchIds as ISet<Int32> ?? new HashSet<Int32>(matchIds);
			}

			ISet<SummarySecsType> summarySecsTypesSet = null;

			if (summarySecsTypes != null)
			{
				if (summarySecsTypes.Count == 0)
				{
					return new SummarySecs[] { };
				}

				summarySecsTypesSet = summarySecsTypes as ISet<SummarySecsType> ?? new HashSet<SummarySecsType>(summarySecsTypes);
			}

			Predicate<DalneTor.GameAnalysis.Metadata.SummarySecs> filter;

			// With exactly one distinct match id the key-prefix lookup is used instead of
			// scanning; for example, matchIds {7, 7} becomes the set {7} and takes this path.
			if (matchIdsSet != null && matchIdsSet.Count == 1)
			{
				var ret = _db.FindItemsByKeyPrefix(74, SummarySecs.Create, matchIdsSet.First());

				if (summarySecsTypesSet != null)
				{
					// The type filter is applied in memory to the prefix result, since the prefix
					// lookup only narrows by match.
					ret = ret.Where(x => summarySecsTypesSet.Contains(x.SummaryType)).ToArray();
				}

				return ret;
			}

			// Each remaining combination of null and non-null sets gets its own predicate, so a
			// null filter is passed only when neither set was given.
			if (matchIdsSet == null)
			{
				if (summarySecsTypesSet == null)
				{
					filter = null;
				}
				else
				{
					filter = x => summarySecsTypesSet.Contains(x.SummaryType);
				}
			}
			else if (summarySecsTypesSet == null)
			{
				filter = x => matchIdsSet.Contains(x.MatchId);
			}
			else
			{
				filter = x => matchIdsSet.Contains(x.MatchId) && summarySecsTypesSet.Contains(x.SummaryType);
			}

			return _db.GetItems(74, SummarySecs.Create, filter);
		}

		public IList<Period> GetPeriods()
		{
			return _db.GetItems(72, Period.Create, null);
		}

		public SeasonSeries[] GetSeasonSeriess()
		{
			return _db.GetItems(55, SeasonSeries.Create, null);
		}

		public Venue FindVenue(Int32 venueId)
		{
			return _db.FindItem(59, Venue.Create, venueId);
		}

		public Venue[] GetVenues()
		{
			// Passes null as the venue id collection to GetVenuesByVenueIds.
			return GetVenuesByVenueIds(null);
		}
	}
}
