/*
 * Resolves report field keys against conversation thread roles, conversation threads, thread
 * comments, preloaded person and medical event entities, and layouts. It also builds the
 * catalogues of bindable keys that mirror those resolvers. Each resolver takes a key already split
 * into a first token and a remainder. It answers direct fields when the remainder is empty.
 * Otherwise it hops to a related entity or code through StoreLevel lookups, splits the remainder
 * again with SplitField, and hands it to the next resolver. Each result is a
 * ReportResolverValueType tag with the value in an out parameter. When a lookup finds nothing, the
 * value is null and the tag is None. The catalogue builders prefix child items and prepend a
 * parent reference, so each generated key matches a hop the resolvers can follow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;


using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace FenlaNor.AMS.ReportEngine
{
	public sealed partial class ReportResolver : IReportResolver
	{
		#region ConversationThread


		#region ResolveValue_ConversationThreadRole

		/// <summary>
		/// Resolves one key path against a thread role. With no remainder it answers three scalar
		/// ids. "Person" hops to the person by PersonId. "RoleType" decodes RoleTypeId as a code
		/// using the owning thread's code type. "ConversationThread" hops to the owning thread. Any
		/// unmatched token or failed lookup ends in None with a null value.
		/// </summary>
		private static ReportResolverValueType ResolveValue_ConversationThreadRole (string keyFieldToken0, string keyFieldRemainder, ConversationThreadRole conversationThreadRole, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel)
		{
			// benchmarkInfo is cleared first because only the delegated resolvers fill it; every
			// path that does not delegate returns it as null.
			benchmarkInfo = null;
			
			// Scalar fields match only when nothing follows the token. A token like "ThreadId"
			// with a remainder matches none of the later switches either, so it ends in None.
			if (String.IsNullOrEmpty (keyFieldRemainder)) {
				switch (keyFieldToken0) {
					case "ThreadId":
						value = conversationThreadRole.ThreadId;
						return ReportResolverValueType.Int32;
					case "RoleTypeId":
						value = conversationThreadRole.RoleTypeId;
						return ReportResolverValueType.Int32;
					case "PersonId":
						value = conversationThreadRole.PersonId;
						return ReportResolverValueType.Int32;
				}
			}
			
			// Infer (subentity)
			bool inferFound = false;
			int inferId = -1;
			
			// Only "Person" counts as a person-valued sub-entity here; for any other token inferId
			// keeps -1 and is never read.
			switch (keyFieldToken0) {
				case "Person":
					inferFound = true;
					inferId = conversationThreadRole.PersonId;
					break;
			}
			
			if (inferFound) {
				Person person;
				InjurySummaryData injurySummary;
				InjuryStatusData injuryStatus;
				// A person id that the underlying store cannot find ends resolution with None, so
				// ResolveValue_Person never receives a missing person.
				if (!storeLevel.Person_FindInUnderlyingStore (inferId, out person, out injurySummary, out injuryStatus)) {
					value = null;
					return ReportResolverValueType.None;
				}
				string keyFieldToken0_1;
				string keyFieldRemainder_1;
				// The rest of the path is split into the person's own first token and remainder,
				// the same two-part shape this method received.
				SplitField (keyFieldRemainder, null, out keyFieldToken0_1, out keyFieldRemainder_1);
				// The date range comes from the store environment. The trailing nulls mean no
				// parent assessment, medical event, consultation, audit or other context is
				// supplied for this hop.
				ReportResolverValueType resolverValueType = ResolveValue_Person (keyFieldToken0_1, keyFieldRemainder_1, out value, out benchmarkInfo, storeLevel, person, injurySummary, injuryStatus, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, null, null, null, null, null, null);
				return resolverValueType;
			} else {
				ConversationThread conversationThread;
				int roleTypeId;
				switch (keyFieldToken0) {
					case "RoleType":
						conversationThread = storeLevel.FindAllConversationThread (conversationThreadRole.ThreadId);
						// The code type lives on the thread. Without the thread, or with an
						// Unknown code type, the role type id cannot be decoded, so the result is
						// None.
						if (conversationThread == null || conversationThread.RoleCodeTypeId == FP.UnknownId) {
							value = null;
							return ReportResolverValueType.None;
						}
						roleTypeId = conversationThreadRole.RoleTypeId;
						string keyFieldToken0_2;
						string keyFieldRemainder_2;
						SplitField (keyFieldRemainder, "Value", out keyFieldToken0_2, out keyFieldRemainder_2);
						// The code type comes from the thread, while the code key is the role's
						// own RoleTypeId. The final argument is true here; the rating and trigger
						// branches of the thread resolver pass false.
						ReportResolverValueType resolverValueType_2 = ResolveValue_Code(conversationThread.RoleCodeTypeId, roleTypeId, keyFieldToken0_2, keyFieldRemainder_2, out value, out benchmarkInfo, storeLevel, true);
						return resolverValueType_2;
				}
				
				// refId only records that the token named the thread. The lookup below reads
				// ThreadId directly.
				int refId = FP.UnknownId;
				switch (keyFieldToken0) {
					case "ConversationThread":
						refId = conversationThreadRole.ThreadId;
						break;
				}
				if (refId != FP.UnknownId) {
					conversationThread = storeLevel.FindAllConversationThread (conversationThreadRole.ThreadId);
					// A ThreadId with no matching thread falls through to the None at the end.
					if (conversationThread != null) {
						string keyFieldToken0_3;
						string keyFieldRemainder_3;
						SplitField (keyFieldRemainder, "ConversationThreadId", out keyFieldToken0_3, out keyFieldRemainder_3);
						ReportResolverValueType resolverValueType_3 = ResolveValue_ConversationThread (keyFieldToken0_3, keyFieldRemainder_3, conversationThread, out value, out benchmarkInfo, storeLevel);
						return resolverValueType_3;
					}
				}
			}

			value = null;
			return ReportResolverValueType.None;
		}

		#endregion ResolveValue_ConversationThreadRole

		/// <summary>
		/// Builds the bindable key catalogue for a thread and returns a new array on each call.
		/// Every id item added here is followed by its prefixed child items, and each prefix
		/// matches a token that ResolveValue_ConversationThread follows as a hop.
		/// </summary>
		public static ReportBindingItem[] GetDataBindingItems_ConversationThread(SiteParametersContext siteParams, Sport sport)
		{
			// The static base items go in first, so they stay ahead of the generated ones.
			List<ReportBindingItem> list = new List<ReportBindingItem>(_dataBindingItems_ConversationThread);
			ReportBindingItem[] dataBindingItems_Person = GetDataBindingItems_Person(siteParams, sport);
			ReportBindingItem[] dataBindingItems_Code = GetDataBindingItems_Code();
			ReportBindingItem[] dataBindingItems_Trx = GetDataBindingItems_Trx(siteParams, sport);
			ReportBindingItem[] dataBindingItems_Conversation = GetDataBindingItems_Conversation(siteParams, sport);

			// Creator
			list.Add(new ReportBindingItem("CreatorId", "CreatorId", FPValueType.Integer, 0, (int) FPCodeTypeId.Unknown,
				new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldCreator)));
			// Each person child becomes "Creator." plus its key, with "Creator " before its text,
			// and carries the Creator field reference ahead of its own references. The resolver
			// follows the "Creator" token to the same person.
			AppendChildDataBindingItems(list, dataBindingItems_Person, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldCreator));

			// ModifiedBy
			list.Add(new ReportBindingItem("ModifiedById", "ModifiedById", FPValueType.Integer, 0, (int) FPCodeTypeId.Unknown,
				new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldModifiedBy)));
			AppendChildDataBindingItems(list, dataBindingItems_Person, "ModifiedBy.", "Modified By ", new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldModifiedBy));

			// Rating
			list.Add(new ReportBindingItem("Rating", "Rating", FPValueType.Integer, 0, (int) FPCodeTypeId.Unknown,
				new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldRating)));
			// Rating children reuse the generic code catalogue. At resolve time the code type for
			// a rating comes from the parent conversation's layout, not from the thread.
			AppendChildDataBindingItems(list, dataBindingItems_Code, "Rating.", "Rating ", new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldRating));
			
			// Rating2
			list.Add(new ReportBindingItem("Rating2", "Rating 2", FPValueType.Integer, 0, (int) FPCodeTypeId.Unknown,
				new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldRating2)));
			AppendChildDataBindingItems(list, dataBindingItems_Code, "Rating2.", "Rating 2 ", new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldRating2));

			// TriggerAreaId
			list.Add(new ReportBindingItem("TriggerAreaId", "TriggerAreaId", FPValueType.Integer, 0, (int) FPCodeTypeId.Unknown,
				new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldTriggerAreaId)));
			// Trigger area children also use the code catalogue, but resolution takes their code
			// type from the thread itself.
			AppendChildDataBindingItems(list, dataBindingItems_Code, "TriggerAreaId.", "TriggerAreaId ", new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldTriggerAreaId));
			
			// TriggerAreaId2
			list.Add(new ReportBindingItem("TriggerAreaId2", "TriggerAreaId2", FPValueType.Integer, 0, (int) FPCodeTypeId.Unknown,
				new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldTriggerAreaId2)));
			AppendChildDataBindingItems(list, dataBindingItems_Code, "TriggerAreaId2.", "TriggerAreaId2 ", new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldTriggerAreaId2));

			// Trx
			list.Add(new ReportBindingItem("Trx", "Trx", FPValueType.Integer, 0, (int) FPCodeTypeId.Unknown,
				new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldTrxId)));
			AppendChildDataBindingItems(list, dataBindingItems_Trx, "Trx.", "Trx ", new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldTrxId));
			
			// Long qualifier fields
			ReportBindingItem[] dataBindingItems_QualifierValue = GetDataBindingItems_QualifierValue (siteParams, sport);
			
			// Raw Long1 to Long9 integer items come first. Qualifier children follow only for
			// Long2 to Long9, which is the same 2..9 range the resolver decodes when a Long token
			// has a remainder, so Long1 gets no qualifier sub-keys.
			ReportBindingItem[] conversationThread_DataBindingItems_Longs = GetConversationThread_DataBindingItems_Longs();
			list.AddRange (conversationThread_DataBindingItems_Longs);
			for (int number = 2; number <= 9; number++) {
				ConversationThreadFieldIndex fieldIndex = ConversationThreadMetadata.GetLongFieldIndexByNumber(number);
				// For number 3 this adds items keyed "Long3." plus each qualifier value key, with
				// text "Long 3 " plus its text, all referencing the field index that
				// GetLongFieldIndexByNumber(3) returns.
				AppendChildDataBindingItems(list, dataBindingItems_QualifierValue, "Long" + number.ToString (CultureInfo.InvariantCulture) + ".", "Long " + number.ToString (CultureInfo.InvariantCulture) + " ", new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) fieldIndex));
			}
			
			// Conversation
			AppendChildDataBindingItems(list, dataBindingItems_Conversation, "Conversation.", "Conversation ", new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) ConversationThreadFieldIndex.fldConversationId));
			
			return list.ToArray();
		}

		/// <summary>
		/// Returns exactly nine items, where slot i-1 holds Long i, bound to the thread field that
		/// GetLongFieldIndexByNumber returns for that number.
		/// </summary>
		private static ReportBindingItem[] GetConversationThread_DataBindingItems_Longs()
		{
			ReportBindingItem[] items = new ReportBindingItem[9];
			for (int i = 1; i <= 9; i++) {
				ConversationThreadFieldIndex fieldIndex = ConversationThreadMetadata.GetLongFieldIndexByNumber(i);
				items[i - 1] = new ReportBindingItem("Long" + i.ToString (CultureInfo.InvariantCulture), "Long " + i.ToString(), FPValueType.Integer, 0, (int) FPCodeTypeId.Unknown,
					new ReportBindingReference(ReportBreakdownType.ConversationThread, (int) fieldIndex));
			}
			return items;
		}
		
		/// <summary>
		/// Index-based entry point: it fetches the thread from the store by position and resolves
		/// the key against it.
		/// </summary>
		private static ReportResolverValueType ResolveValue_ConversationThread (string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int index)
		{
			ConversationThread conversationThread = storeLevel.GetConversationThreadByIndex (index);
			return ResolveValue_ConversationThread(keyFieldToken0, keyFieldRemainder, conversationThread, out value, out benchmarkInfo, storeLevel);
		}
		
		/// <summary>
		/// Tries branches in a fixed order: direct fields with an empty remainder, then
		/// Creator/ModifiedBy person hops, then rating and trigger codes, then qualifier-decoded
		/// Long2 to Long9, then the Trx hop and the Conversation hop. A matched branch whose lookup
		/// fails returns None at once and does not try the later branches.
		/// </summary>
		private static ReportResolverValueType ResolveValue_ConversationThread (string keyFieldToken0, string keyFieldRemainder, ConversationThread conversationThread, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel)
		{
			benchmarkInfo = null;
			
			if (String.IsNullOrEmpty (keyFieldRemainder)) {
				switch (keyFieldToken0) {
					case "ConversationThreadId":
						value = conversationThread.Id;
						return ReportResolverValueType.Int32;
					case "Text":
						value = conversationThread.Text;
						return ReportResolverValueType.String;
					case "ConversationId":
						value = conversationThread.ConversationId;
						return ReportResolverValueType.Int32;
					case "DateCreatedUtc":
						value = conversationThread.DateCreatedUtc;
						return ReportResolverValueType.DateTime;
					case "DateModifiedUtc":
						value = conversationThread.DateModifiedUtc;
						return ReportResolverValueType.DateTime;
					// The direct keys are "RatingId" and "RatingId2". The bare tokens "Rating" and
					// "Rating2" are handled further down as decoded codes.
					case "RatingId":
						value = conversationThread.Rating;
						return ReportResolverValueType.Int32;
					case "RatingId2":
						value = conversationThread.Rating2;
						return ReportResolverValueType.Int32;
					case "MatchId":
						value = conversationThread.MatchId;
						return ReportResolverValueType.Int32;
					case "CallNumber":
						value = conversationThread.CallNumber;
						return ReportResolverValueType.Int32;
					case "TeamBattingId":
						value = conversationThread.TeamBatting;
						return ReportResolverValueType.Int32;
					case "InningId":
						value = conversationThread.Inning;
						return ReportResolverValueType.Int32;
					case "TrxId":
						value = conversationThread.TrxId;
						return ReportResolverValueType.Int32;
					case "TrxType":
						value = conversationThread.TrxType;
						return ReportResolverValueType.String;
					case "Period":
						value = conversationThread.Period;
						return ReportResolverValueType.Int32;
					case "MarkInMillisecs":
						value = conversationThread.MarkInMillisecs;
						return ReportResolverValueType.Int32;
					case "MarkMillisecs":
						value = conversationThread.MarkMillisecs;
						return ReportResolverValueType.Int32;
					case "MarkOutMillisecs":
						value = conversationThread.MarkOutMillisecs;
						return ReportResolverValueType.Int32;
					case "MarkRawMillisecs":
						value = conversationThread.MarkRawMillisecs;
						return ReportResolverValueType.Int32;
					case "Angle":
						value = conversationThread.Angle;
						return ReportResolverValueType.Int32;
					case "CreatorId":
						value = conversationThread.Creator;
						return ReportResolverValueType.Int32;
					case "ModifiedById":
						value = conversationThread.ModifiedBy;
						return ReportResolverValueType.Int32;
					case "TriggerAreaId":
						value = conversationThread.TriggerAreaId;
						return ReportResolverValueType.Int32;
					case "TriggerAreaId2":
						value = conversationThread.TriggerAreaId2;
						return ReportResolverValueType.Int32;
					default:
						// With no remainder, a "Long" token followed by a number from 1 to 9
						// returns the raw stored integer. For example, "Long7" parses 7 and reads
						// GetLongByNumber(7). "Long0", "Long10" and "LongX" fail this check, also
						// fail the 2..9 check below, and end in None.
						if (keyFieldToken0.StartsWith("Long", StringComparison.Ordinal)) {
							int longNumber;
							if (Int32.TryParse (keyFieldToken0.Substring ("Long".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out longNumber) && longNumber > 0 && longNumber <= 9) {
								value = conversationThread.GetLongByNumber (longNumber);
								return ReportResolverValueType.Int32;
							}
						}
						break;
				}
			}
			
			// Infer (subentity)
			bool inferFound = false;
			int inferId = -1;

			// "Creator" and "ModifiedBy" both hop to a person by the stored person id. The lookup
			// runs even when the remainder is empty.
			switch (keyFieldToken0) {
				case "Creator":
					inferFound = true;
					inferId = conversationThread.Creator;
					break;
				case "ModifiedBy":
					inferFound = true;
					inferId = conversationThread.ModifiedBy;
					break;
			}
			
			if (inferFound) {
				Person person;
				InjurySummaryData injurySummary;
				InjuryStatusData injuryStatus;
				if (!storeLevel.Person_FindInUnderlyingStore (inferId, out person, out injurySummary, out injuryStatus)) {
					value = null;
					return ReportResolverValueType.None;
				}
				string keyFieldToken0_1;
				string keyFieldRemainder_1;
				SplitField (keyFieldRemainder, null, out keyFieldToken0_1, out keyFieldRemainder_1);
				ReportResolverValueType resolverValueType = ResolveValue_Person (keyFieldToken0_1, keyFieldRemainder_1, out value, out benchmarkInfo, storeLevel, person, injurySummary, injuryStatus, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, null, null, null, null, null, null);
				return resolverValueType;
			} else {
				FPCodeTypeId codeId = FPCodeTypeId.Unknown;
				int ratingIndex;
				Conversation parentConversation;
				int codeKeyId;
				
				switch (keyFieldToken0) {
					case "Rating":
					case "Rating2":
						// "Rating" maps to index 0 and "Rating2" to index 1. The same index
						// selects the layout's code type and the thread's stored rating value.
						ratingIndex = (keyFieldToken0 == "Rating") ? 0 : 1;
						// The rating code type is reached through the parent conversation. Its
						// SubEntityId selects a conversation layout, whose
						// GetRatingCodeTypeIdByIndex gives the type; "Rating2", for example, goes
						// thread → conversation → layout → index 1. A missing conversation or
						// layout leaves codeId Unknown, and the result is None.
						parentConversation = storeLevel.FindAllConversation (conversationThread.ConversationId);
						if (parentConversation != null) {
							ConversationLayout conversationLayout = storeLevel.FindAllConversationLayout (parentConversation.SubEntityId);
							if (conversationLayout != null) {
								codeId = (FPCodeTypeId) conversationLayout.GetRatingCodeTypeIdByIndex (ratingIndex);
							}
						}
						if (codeId == FPCodeTypeId.Unknown) {
							value = null;
							return ReportResolverValueType.None;
						}
						codeKeyId = conversationThread.GetRatingByIndex (ratingIndex);
						string keyFieldToken0_2;
						string keyFieldRemainder_2;
						SplitField (keyFieldRemainder, "Value", out keyFieldToken0_2, out keyFieldRemainder_2);
						return ResolveValue_Code ((int) codeId, codeKeyId, keyFieldToken0_2, keyFieldRemainder_2, out value, out benchmarkInfo, storeLevel, false);

					case "TriggerAreaId":
					case "TriggerAreaId2":
						ratingIndex = (keyFieldToken0 == "TriggerAreaId") ? 0 : 1;
						// Trigger area code types are stored on the thread itself, so no layout
						// lookup is needed. An Unknown type gives None before the stored area id
						// is read.
						if (conversationThread.GetTriggerCodeTypeIdByIndex (ratingIndex) == (int) FPCodeTypeId.Unknown) {
							value = null;
							return ReportResolverValueType.None;
						}
						codeKeyId = conversationThread.GetTriggerAreaIdByIndex (ratingIndex);
						codeId = (FPCodeTypeId) conversationThread.GetTriggerCodeTypeIdByIndex (ratingIndex);
						string keyFieldToken0_3;
						string keyFieldRemainder_3;
						SplitField (keyFieldRemainder, "Value", out keyFieldToken0_3, out keyFieldRemainder_3);
						return ResolveValue_Code ((int) codeId, codeKeyId, keyFieldToken0_3, keyFieldRemainder_3, out value, out benchmarkInfo, storeLevel, false);
					
				default:
						// When a remainder is present, Long2 to Long9 are decoded as qualifier
						// values. The thread's TrxType selects a stat type. The stat type's
						// qualifier for that number, together with the thread's stored long for
						// the same number, identifies the qualifier value; "Long4", for example,
						// uses statType.GetQualifier(4) and GetLongByNumber(4). A missing stat
						// type or qualifier value gives None.
						if (keyFieldToken0.StartsWith("Long", StringComparison.Ordinal)) {
							int longNumber;
							if (Int32.TryParse (keyFieldToken0.Substring ("Long".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out longNumber) && longNumber >= 2 && longNumber <= 9) {
								StatType statType = storeLevel.FindAllStatType (conversationThread.TrxType);
								if (statType == null) {
									value = null;
									return ReportResolverValueType.None;
								}
								QualifierValue qualifierValue = storeLevel.FindAllQualifierValue(statType.GetQualifier (longNumber), conversationThread.GetLongByNumber (longNumber));
								if (qualifierValue == null) {
									value = null;
									return ReportResolverValueType.None;
								}
								string keyFieldToken0_4;
								string keyFieldRemainder_4;
								// Unlike the person hops, which pass null, this split passes
								// string.Empty as SplitField's second argument before handing off
								// to the qualifier value resolver.
								SplitField (keyFieldRemainder, string.Empty, out keyFieldToken0_4, out keyFieldRemainder_4);
								return ResolveValue_QualifierValue (keyFieldToken0_4, keyFieldRemainder_4, out value, qualifierValue, storeLevel);
							}
						}
						break;
				}

				// Try Trx
				int refTrxId = FP.UnknownId;
				int refTrxMatchId = FP.UnknownId;
				int refTrxNumber = 28;
				switch (keyFieldToken0) {
					case "Trx":
						refTrxId = conversationThread.TrxId;
						refTrxMatchId = conversationThread.MatchId;
						refTrxNumber = conversationThread.CallNumber;
						break;
				}

				// The remainder goes to ResolveValue_Trx whole, not split. A thread whose TrxId
				// equals FP.UnknownId skips this hop and, with no other match, ends in None.
				if (refTrxId != FP.UnknownId) {
					return ResolveValue_Trx (refTrxMatchId, refTrxNumber, refTrxId, keyFieldRemainder, out value, storeLevel);
				}

				// Try Conversation
				int refId = FP.UnknownId;
				switch (keyFieldToken0) {
					case "Conversation":
						refId = conversationThread.ConversationId;
						break;
				}
				// A ConversationId with no stored conversation falls through to the None at the
				// end, as do tokens that no branch matched.
				if (refId != FP.UnknownId) {
					Conversation conversation = storeLevel.FindAllConversation (conversationThread.ConversationId);
					if (conversation != null) {
						string keyFieldToken0_5;
						string keyFieldRemainder_5;
						SplitField (keyFieldRemainder, "ConversationId", out keyFieldToken0_5, out keyFieldRemainder_5);
						return ResolveValue_Conversation (keyFieldToken0_5, keyFieldRemainder_5, conversation, out value, out benchmarkInfo, storeLevel);
					}
				}
			}

			value = null;
			return ReportResolverValueType.None;
		}
		
		#endregion ConversationThread

		#region ConversationThreadComment


		/// <summary>
		/// Builds the comment catalogue: the static base items, the Creator and ModifiedBy person
		/// children, and the whole thread catalogue nested under "ConversationThread.". The thread
		/// items already carry thread references, so a nested item ends up with the comment
		/// reference, then the thread reference, then its own references.
		/// </summary>
		public static ReportBindingItem[] GetDataBindingItems_ConversationThreadComment(SiteParametersContext siteParams, Sport sport)
		{
			// Building the thread catalogue also rebuilds the person, code, trx, qualifier and
			// conversation catalogues, so each call here repeats all of that work.
			ReportBindingItem[] dataBindingItems_ConversationThread = GetDataBindingItems_ConversationThread (siteParams, sport);
			List<ReportBindingItem> list = new List<ReportBindingItem>(_dataBindingItems_ConversationThreadComment);
			ReportBindingItem[] dataBindingItems_Person = GetDataBindingItems_Person(siteParams, sport);
	
			// Creator
			list.Add(new ReportBindingItem("CreatorId", "CreatorId", FPValueType.Integer, 0, (int) FPCodeTypeId.Unknown,
				new ReportBindingReference(ReportBreakdownType.ConversationThreadComment, (int) ConversationThreadCommentBreakdownType.Creator)));
			AppendChildDataBindingItems(list, dataBindingItems_Person, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.ConversationThreadComment, (int) ConversationThreadCommentBreakdownType.Creator));

			// ModifiedBy
			list.Add(new ReportBindingItem("ModifiedById", "ModifiedById", FPValueType.Integer, 0, (int) FPCodeTypeId.Unknown,
				new ReportBindingReference(ReportBreakdownType.ConversationThreadComment, (int) ConversationThreadCommentBreakdownType.ModifiedBy)));
			AppendChildDataBindingItems(list, dataBindingItems_Person, "ModifiedBy.", "Modified By ", new ReportBindingReference(ReportBreakdownType.ConversationThreadComment, (int) ConversationThreadCommentBreakdownType.ModifiedBy));

			// ConversationThread
			AppendChildDataBindingItems(list, dataBindingItems_ConversationThread, "ConversationThread.", "Conversation Thread ", new ReportBindingReference(ReportBreakdownType.ConversationThreadComment, (int) ConversationThreadCommentBreakdownType.ConversationThreadId));

			return list.ToArray();
		}

		/// <summary>
		/// Index-based entry point: it fetches the comment by position from the store and resolves
		/// the key against it.
		/// </summary>
		private static ReportResolverValueType ResolveValue_ConversationThreadComment(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int index)
		{
			ConversationThreadComment conversationThreadComment = storeLevel.GetConversationThreadCommentByIndex(index);
			return ResolveValue_ConversationThreadComment(keyFieldToken0, keyFieldRemainder, conversationThreadComment, out value, out benchmarkInfo, storeLevel);
		}

		/// <summary>
		/// Resolves a comment key in three stages: direct fields when the remainder is empty, then
		/// person hops for Creator and ModifiedBy, then a hop to the parent thread. Anything else
		/// gives None.
		/// </summary>
		private static ReportResolverValueType ResolveValue_ConversationThreadComment(string keyFieldToken0, string keyFieldRemainder, ConversationThreadComment conversationThreadComment, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel)
		{
			benchmarkInfo = null;

			if (String.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "ConversationThreadCommentId":
						value = conversationThreadComment.Id;
						return ReportResolverValueType.Int32;

					case "Text":
						value = conversationThreadComment.Text;
						return ReportResolverValueType.String;

					// The "ConversationThreadId" key returns the comment's ParentThreadId.
					case "ConversationThreadId":
						value = conversationThreadComment.ParentThreadId;
						return ReportResolverValueType.Int32;

					case "DateCreatedUtc":
						value = conversationThreadComment.DateCreatedUtc;
						return ReportResolverValueType.DateTime;

					case "DateModifiedUtc":
						value = conversationThreadComment.DateModifiedUtc;
						return ReportResolverValueType.DateTime;

					case "CreatorId":
						value = conversationThreadComment.Creator;
						return ReportResolverValueType.Int32;

					case "ModifiedById":
						value = conversationThreadComment.ModifiedBy;
						return ReportResolverValueType.Int32;
				}
			}

			// Infer (subentity)
			bool inferFound = false;
			int inferId = -1;

			switch (keyFieldToken0) {
				case "Creator":
					inferFound = true;
					inferId = conversationThreadComment.Creator;
					break;
				case "ModifiedBy":
					inferFound = true;
					inferId = conversationThreadComment.ModifiedBy;
					break;
			}

			
			if (inferFound) {
				Person person;
				InjurySummaryData injurySummary;
				InjuryStatusData injuryStatus;
				if (!storeLevel.Person_FindInUnderlyingStore (inferId, out person, out injurySummary, out injuryStatus)) {
					value = null;
					return ReportResolverValueType.None;
				}
				string keyFieldToken0_1;
				string keyFieldRemainder_1;
				SplitField (keyFieldRemainder, null, out keyFieldToken0_1, out keyFieldRemainder_1);
				ReportResolverValueType resolverValueType = ResolveValue_Person (keyFieldToken0_1, keyFieldRemainder_1, out value, out benchmarkInfo, storeLevel, person, injurySummary, injuryStatus, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, null, null, null, null, null, null);
				return resolverValueType;
			} else {
				int refId = FP.UnknownId;
				switch (keyFieldToken0) {
				case "ConversationThread":
					refId = conversationThreadComment.ParentThreadId;
					break;
				}
				if (refId != FP.UnknownId) {
					// The parent thread is resolved with the full thread resolver. A comment key
					// can therefore chain through the thread into its Creator, rating, Trx or
					// Conversation branches.
					ConversationThread conversationThread = storeLevel.FindAllConversationThread (conversationThreadComment.ParentThreadId);
					if (conversationThread != null) {
						string keyFieldToken0_2;
						string keyFieldRemainder_2;
						SplitField (keyFieldRemainder, "ConversationThreadId", out keyFieldToken0_2, out keyFieldRemainder_2);
						ReportResolverValueType resolverValueType_2 = ResolveValue_ConversationThread (keyFieldToken0_2, keyFieldRemainder_2, conversationThread, out value, out benchmarkInfo, storeLevel);
						return resolverValueType_2;
					}
				}
			}

			value = null;
			return ReportResolverValueType.None;
		}

		#endregion ConversationThreadComment

		#region PersonEntity

		/// <summary>
		/// Resolves a key against a person taken from the preloaded PersonEntities map, not through
		/// Person_FindInUnderlyingStore. The injury summary is left null and a fresh injury status
		/// is built for the person's id, while the parent context objects pass through to
		/// ResolveValue_Person. An unknown id returns None with both out values null.
		/// </summary>
		private static ReportResolverValueType ResolveValue_PersonEntity(string keyFieldToken0, string keyFieldRemainder, int personId, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, Assessment parentAssessment, MedicalEvent parentMedicalEvent, Consultation parentConsultation, Audit parentAudit, Assessment parentSupplement, PersonScheduleItem parentScheduleItem, SCPersonSession parentSCPersonSession, RoleMember parentRoleMembership, StoredFile parentStoredFile, DalneTor.GameAnalysis.Metadata.Match parentMatch)
		{
			Person person;
			if (storeLevel.PersonEntities.TryGetValue(personId, out person))
			{
				InjurySummaryData injurySummary = null;
				InjuryStatusData injuryStatus = new InjuryStatusData(person.PersonId);
				return ResolveValue_Person(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, person, injurySummary, injuryStatus, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, parentAssessment, parentMedicalEvent, parentConsultation, parentAudit, parentScheduleItem, parentSCPersonSession, parentRoleMembership, parentStoredFile, parentMatch);
			}
			value = null;
			benchmarkInfo = null;
			return ReportResolverValueType.None;
		}

		#endregion PersonEntity

		#region MedicalEventEntity

		/// <summary>
		/// Resolves a key against a preloaded medical event. Before delegating to
		/// ResolveValue_MedicalEvent, it locates the layout field the token names and the event's
		/// stored value for that field. An unknown event id returns None with all out values null.
		/// </summary>
		private static ReportResolverValueType ResolveValue_MedicalEventEntity(string keyFieldToken0, string keyFieldRemainder, int medicalEventId, out object value, int benchmarkSetId, out ReportBenchmarkInfo benchmarkInfo, out Benchmark[] benchmarks, StoreLevel storeLevel)
		{
			benchmarkInfo = null;
			benchmarks = null;

			MedicalEvent medicalEvent;
			if (storeLevel.MedicalEventEntities.TryGetValue(medicalEventId, out medicalEvent))
			{
				// This injury status is built with FP.UnknownId, not with a person id.
				InjuryStatusData injuryStatus = new InjuryStatusData(FP.UnknownId);
				
				// Any token containing '~' is rejected with None before any layout lookup.
				if (keyFieldToken0.IndexOf ('~') >= 0) {
					value = null;
					return ReportResolverValueType.None;
				}
				
				// GetLayoutFieldIndex can rewrite the remainder through its ref parameter, so it
				// works on a copy. Both the original remainder and the possibly adjusted copy are
				// passed to ResolveValue_MedicalEvent.
				string keyFieldRemainder1 = keyFieldRemainder;
				// The same layout index, -1, is used here and in both lookups below, so the field
				// index refers to one layout throughout.
				int fieldIndex = GetLayoutFieldIndex (keyFieldToken0, storeLevel, -1, ref keyFieldRemainder1);
				LayoutField layoutField = null;
				LayoutFieldStoreDetails layoutFieldDetails = null;
				MedicalEventField medicalEventField = null;
				
				// A negative field index means no layout field matched. The layout field, its
				// store details and the event field then all stay null.
				if (fieldIndex >= 0) {
					layoutField = storeLevel.GetLayoutFieldByLayoutIndexAndFieldIndex (-1, fieldIndex);
					layoutFieldDetails = storeLevel.GetLayoutFieldDetailsByLayoutIndexAndFieldIndex (-1, fieldIndex);
					Dictionary<int, MedicalEventField> medicalEventFields;
					// Stored field values are grouped first by medical event id and then by layout
					// FieldId. A missing level at either step leaves medicalEventField null.
					if (storeLevel.MedicalEventFieldEntities.TryGetValue (medicalEventId, out medicalEventFields)) {
						medicalEventFields.TryGetValue (layoutField.FieldId, out medicalEventField);
					}
				}

				ReportResolverValueType resolverValueType =
					ResolveValue_MedicalEvent(keyFieldToken0, keyFieldRemainder, out value, benchmarkSetId, out benchmarkInfo, out benchmarks, storeLevel, medicalEvent, -1, injuryStatus, layoutField, keyFieldRemainder1, layoutFieldDetails, medicalEventField);
				return resolverValueType;
			}
			value = null;
			benchmarkInfo = null;
			benchmarks = null;
			return ReportResolverValueType.None;
		}

		#endregion MedicalEventEntity


		#region Layout


		/// <summary>
		/// Returns a new array holding the static layout items, so a caller that changes the result
		/// does not change the shared list.
		/// </summary>
		private static ReportBindingItem[] GetDataBindingItems_Layout()
		{
			List<ReportBindingItem> list = new List<ReportBindingItem>(_dataBindingItems_Layout);
			return list.ToArray();
		}

		#region ResolveValue_Layout

		/// <summary>
		/// Answers only two direct keys, and only when the remainder is empty: "AssessmentLayout"
		/// yields LayoutId and "Name" yields the name. Everything else gives None.
		/// </summary>
		private static ReportResolverValueType ResolveValue_Layout (string keyFieldToken0, string keyFieldRemainder, out object value, Layout layout)
		{
			if (String.IsNullOrEmpty (keyFieldRemainder)) {
				switch (keyFieldToken0) {
					case "AssessmentLayout":
						value = layout.LayoutId;
						return ReportResolverValueType.Int32;
					case "Name":
						value = layout.Name;
						return ReportResolverValueType.String;
				}
			}

			value = null;
			return ReportResolverValueType.None;
		}

		#endregion ResolveValue_Layout
		
		#endregion Layout

		/// <summary>
		/// Copies each child item into baseList with the key and text prefixes applied. For
		/// example, a child keyed K with text T and references [A, B], under prefix "Creator." and
		/// parent P, becomes "Creator.K" with text "Creator T" and references [P, A, B].
		/// </summary>
		private static void AppendChildDataBindingItems(IList<ReportBindingItem> baseList, IList<ReportBindingItem> childList, string childKeyPrefix, string childTextPrefix, ReportBindingReference parentReference)
		{
			foreach (ReportBindingItem item in childList) {
				ReportBindingReference[] srcBindingReferences = item.References;
				ReportBindingReference[] references;
				// With a null parent, the child's reference array is reused as is, so the child
				// item and the new item share the same array instance.
				if (parentReference == null) {
					references = srcBindingReferences;
				} else {
					// The parent reference goes first and the child's references follow in their
					// original order.
					references = new ReportBindingReference[1 + srcBindingReferences.Length];
					references[0] = parentReference;
					Array.Copy (srcBindingReferences, 0, references, 1, srcBindingReferences.Length);
				}
				// FieldType, ParentLayoutId and CodeTypeId carry over from the child unchanged;
				// only the key, the text and the references differ.
				baseList.Add (new ReportBindingItem (childKeyPrefix + item.Key, childTextPrefix + item.Text, item.FieldType, item.ParentLayoutId, item.CodeTypeId, references));
			}
		}
	}
}
