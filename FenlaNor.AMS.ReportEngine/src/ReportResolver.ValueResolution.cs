/*
 * Resolves report keys to values for the current core row, attaches benchmark colours to numeric
 * results, and adds binding items for parent layouts and for layout fields that reference
 * entities. ResolveValue takes the row at _coreRowIndex and hands it to ResolveValueInternal. That
 * method answers the Environment and CustomImage items itself and sends every other item through
 * ResolveValue_Row, which chooses scalar or aggregate resolution from the breakdown's aggregate
 * settings. When a numeric benchmark value comes back, ResolveValue picks a benchmark set and
 * builds person, gender, date of birth and as-at date through GetResolvedBenchmarkParamsForRow,
 * which calls ResolveValue again for person keys. Row-based keys resolve to None while
 * _coreRowIndex does not address an existing row.
 */
using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// Implementation of IReportResolver that uses results prepared by ReportEngine builder classes.
	/// </summary>
	public sealed partial class ReportResolver : IReportResolver
	{
		/// <summary>
		/// Add binding items that are specific to parent layouts and to layout fields that reference the given entity types.
		/// </summary>
		/// <param name="items">Existing binding items.</param>
		/// <param name="parentLayoutIdsAndNames">Parent layouts.</param>
		/// <param name="parentLayoutFields">Parent layout fields.</param>
		/// <param name="entityTypes">Entity types that may be referenced.</param>
		/// <returns>Binding items, including the added ones.</returns>
		private static ReportBindingItem[] AddLayoutFieldBindingItemsByEntityType(ReportBindingItem[] items, Layout[] parentLayoutIdsAndNames, LayoutField[] parentLayoutFields, EntityType[] entityTypes)
		{
			// keySuffixes is parallel to entityTypes, so the index found later by Array.IndexOf
			// selects the suffix for that entity type. Group, Camp and ConsultationGroup all share ".Group".
			string[] keySuffixes = new string[entityTypes.Length];

			// Every entity type is checked up front, so an unexpected one throws
			// ArgumentOutOfRangeException even when no layout field would ever use it.
			for (int i = 0; i < entityTypes.Length; i++)
			{
				switch (entityTypes[i])
				{
					case EntityType.Person:
						keySuffixes[i] = ".Person";
						break;
					case EntityType.Group:
					case EntityType.Camp:
					case EntityType.ConsultationGroup:
						keySuffixes[i] = ".Group";
						break;
					case EntityType.GameAnalysisMatch:
						keySuffixes[i] = ".MatchId";
						break;
					case EntityType.GameAnalysisClub:
						keySuffixes[i] = ".Club";
						break;
					case EntityType.GameAnalysisPlayer:
						keySuffixes[i] = ".PlayerId";
						break;
					case EntityType.GameAnalysisSeason:
						keySuffixes[i] = ".Season";
						break;
					case EntityType.GameAnalysisSeries:
						keySuffixes[i] = ".Series";
						break;
					case EntityType.MedicalEvent:
						keySuffixes[i] = ".MedicalEvent";
						break;
					case EntityType.StoredFile:
						keySuffixes[i] = ".StoredFile";
						break;
					case EntityType.CodeType:
						keySuffixes[i] = ".Code";
						break;
					default:
						throw new ArgumentOutOfRangeException("entityTypes", "Unexpected entity type = " + entityTypes[i].ToString());
				}
			}

			// The method returns early only when both the parent layouts and the parent layout
			// fields are null or empty, and it then hands back the same items array unchanged.
			if (parentLayoutIdsAndNames == null || parentLayoutIdsAndNames.Length == 0)
			{
				if (parentLayoutFields == null || parentLayoutFields.Length == 0)
				{
					return items;
				}
			}

			List<ReportBindingItem> extraItems = new List<ReportBindingItem>();

			// Per-layout copies are made only when there are two or more parent layouts, so with a
			// single layout the keys stay unprefixed. Example: layout 12 named "Squad" and an item
			// with key "Person.Name" and text "Name" give a copy with key "12~Person.Name", text
			// "Squad Name" and ParentLayoutId 12.
			if (parentLayoutIdsAndNames != null && parentLayoutIdsAndNames.Length >= 2)
			{
				foreach (Layout parentLayout in parentLayoutIdsAndNames)
				{
					foreach (ReportBindingItem item in items)
					{
						// An item whose ParentLayoutId is zero or negative is copied once for
						// every layout, while an item tied to a positive layout id is copied only
						// for that layout.
						if (item.ParentLayoutId <= 0 || item.ParentLayoutId == parentLayout.LayoutId)
						{
							ReportBindingItem layoutItem = new ReportBindingItem(parentLayout.LayoutId.ToString(CultureInfo.InvariantCulture) + "~" + item.Key, parentLayout.Name + " " + item.Text, item.FieldType, parentLayout.LayoutId, item.CodeTypeId, item.References);

							extraItems.Add(layoutItem);
						}
					}
				}
			}

			if (parentLayoutFields != null)
			{
				foreach (LayoutField layoutField in parentLayoutFields)
				{
					EntityType fieldEntityType;

					// Match, person, image and file controls map to fixed entity types whatever
					// the field's own EntityType says. Every other control uses the field's
					// EntityType.
					switch (layoutField.ControlType)
					{
						case FPControlType.MatchPicker:
							fieldEntityType = EntityType.GameAnalysisMatch;
							break;
						case FPControlType.PersonPicker:
							fieldEntityType = EntityType.Person;
							break;
						case FPControlType.Image:
						case FPControlType.FilePicker:
							fieldEntityType = EntityType.StoredFile;
							break;
						default:
							fieldEntityType = layoutField.EntityType;
							break;
					}

					// A field gets an item only when ControlTypeUsesEntities accepts its control
					// and its mapped entity type appears in entityTypes. Fields whose types are
					// not listed are skipped silently.
					if (LayoutField.ControlTypeUsesEntities(layoutField.ControlType))
					{
						int entityTypeIndex = Array.IndexOf(entityTypes, fieldEntityType);

						if (entityTypeIndex >= 0)
						{
							// Example: a PersonPicker with field id 7 on layout 12, with Person in
							// entityTypes, gets the key "12~7.Person".
							string key = layoutField.LayoutId.ToString(CultureInfo.InvariantCulture) + "~" + layoutField.FieldId.ToString(CultureInfo.InvariantCulture) + keySuffixes[entityTypeIndex];
							string textPrefix = string.Empty;

							// The layout name is used as a prefix under the same
							// two-or-more-layouts rule as the copied items. A field whose layout
							// is not in the list gets no prefix.
							if (parentLayoutIdsAndNames != null && parentLayoutIdsAndNames.Length >= 2)
							{
								foreach (Layout parentLayout in parentLayoutIdsAndNames)
								{
									if (parentLayout.LayoutId == layoutField.LayoutId)
									{
										textPrefix = parentLayout.Name + " ";
										break;
									}
								}
							}

							// Field items are always Integer-typed, with an unknown code type and
							// no references, whatever the field's own value type is.
							ReportBindingItem fieldItem = new ReportBindingItem(key, textPrefix + layoutField.Name, FPValueType.Integer, layoutField.LayoutId, FP.UnknownId, ReportBindingReference.None);

							extraItems.Add(fieldItem);
						}
					}
				}
			}

			// When nothing is added the caller receives the original array instance, not a copy.
			if (extraItems.Count == 0)
			{
				return items;
			}

			// The result keeps the original items first, in their order, followed by the extra
			// items in the order they were added.
			ReportBindingItem[] ret = new ReportBindingItem[items.Length + extraItems.Count];

			Array.Copy(items, 0, ret, 0, items.Length);
			extraItems.CopyTo(ret, items.Length);

			return ret;
		}

		#region I/F

		/// <summary>
		/// Number of items, including the base case of it being 0.
		/// </summary>
		public int ItemCount
		{
			get
			{
				// There is one core row per item, so the count is 0 when no rows were built.
				int itemCount = _coreRows.Length;

				return itemCount;
			}
		}

		/// <summary>
		/// Current item index. Negative for the base case when no child resolver, or 0 or greater (up to <see cref="ItemCount"/> - 1) for the normal case.
		/// </summary>
		public int ItemIndex
		{
			get
			{
				int itemIndex = _coreRowIndex;

				return itemIndex;
			}
			set
			{
				// Only indexes of existing rows are accepted, so any assignment throws when there
				// are no rows.
				if (value < 0 || value >= _coreRows.Length)
				{
					throw new ArgumentOutOfRangeException("value", "Invalid index = " + value.ToString());
				}

				_coreRowIndex = value;
			}
		}

		/// <summary>
		/// Flags. The only flag currently is the "has child data" flag.
		/// </summary>
		public ReportResolverItemFlags Flags
		{
			get
			{
				// With no current row the flags are None rather than an exception.
				if (_coreRowIndex < 0 || _coreRowIndex >= _coreRows.Length)
				{
					return ReportResolverItemFlags.None;
				}

				var coreRow = _coreRows[_coreRowIndex];
				var flags = coreRow.Flags;

				return flags;
			}
		}

		/// <summary>
		/// Number of child resolvers (0 if there are none).
		/// </summary>
		public int ChildResolverCount
		{
			get
			{
				int childResolverCount = 0;

				// The count is read from row 0, not from the current row, so it does not change
				// with ItemIndex. It is 0 when there are no rows or row 0 has no child data.
				if (_coreRows.Length > 0)
				{
					ReportResolver.CoreRow coreRow = _coreRows[0];

					if (coreRow.ChildData != null)
					{
						childResolverCount = coreRow.ChildData.Length;
					}
				}

				return childResolverCount;
			}
		}

		/// <summary>
		/// Get a child resolver.
		/// </summary>
		/// <param name="childDataSourceIndex">Child resolver order fixed by DataSource0, DataSource1, ...</param>
		/// <returns>Child resolver.</returns>
		public IReportResolver GetChildResolver(int childDataSourceIndex)
		{
			// Each failure case returns null instead of throwing: no current row, a row without
			// child data, or an index outside that row's child data.
			if (_coreRowIndex < 0 || _coreRowIndex >= _coreRows.Length)
			{
				return null;
			}

			var coreRow = _coreRows[_coreRowIndex];

			if (coreRow.ChildData == null)
			{
				return null;
			}
			if (childDataSourceIndex < 0 || childDataSourceIndex >= coreRow.ChildData.Length)
			{
				return null;
			}

			var childQueryData = coreRow.ChildData[childDataSourceIndex];

			return childQueryData;
		}

		/// <summary>
		/// Get best benchmark to use, given an explicit benchmark set id and using data available to this resolver.
		/// </summary>
		/// <param name="benchmarkSetId">Benchmark set id</param>
		/// <param name="asAtDateDefault">No explicit as-at date, so use this one, probably today's date.</param>
		/// <returns>Benchmark.</returns>
		public Benchmark GetBestBenchmarkBySetId(int benchmarkSetId, DateTime? asAtDateDefault)
		{
			// Null is returned when the set id is not found. A null context is passed below, so
			// person and date come from the current row, with asAtDateDefault as the fallback
			// date.
			var benchmarkSetIndex = _storeLevel.FindBenchmarkSetIndex(benchmarkSetId);
			Benchmark returnValue;

			if (benchmarkSetIndex >= 0)
			{
				var benchmarkSet = _storeLevel.GetBenchmarkSetsByIndex(benchmarkSetIndex);
				var resolveBenchmarkParams = this.GetResolvedBenchmarkParamsForRow(null, asAtDateDefault);

				returnValue = Benchmark.SelectBestMatchBenchmarkNoDB(benchmarkSet, resolveBenchmarkParams.PersonId, resolveBenchmarkParams.GenderId, resolveBenchmarkParams.AsAtDate, resolveBenchmarkParams.DOB);
			}
			else
			{
				returnValue = null;
			}

			return returnValue;
		}

		/// <summary>
		/// Builds the person id, gender, date of birth and as-at date used to choose a benchmark.
		/// Values in benchmarkContext take precedence, and missing ones are looked up in the
		/// current row. Anything not found stays at -1 or FP.UnknownDate.
		/// </summary>
		private ResolveBenchmarkParams GetResolvedBenchmarkParamsForRow(ReportResolver.BenchmarkContext benchmarkContext, DateTime? asAtDateDefault)
		{
			int personId = -1;
			int genderId = -1;
			DateTime dob = FP.UnknownDate;
			DateTime asAtDate = FP.UnknownDate;

			if (benchmarkContext != null)
			{
				if (benchmarkContext.Person != null)
				{
					personId = benchmarkContext.Person.PersonId;
					genderId = benchmarkContext.Person.GenderId;
					dob = benchmarkContext.Person.DOB;
				}

				if (benchmarkContext.DateAsOf.HasValue)
				{
					asAtDate = benchmarkContext.DateAsOf.Value;
				}
			}

			// The whole row lookup, including the asAtDateDefault fallback, is skipped when there
			// is no current row. In that case the as-at date stays unknown unless the context
			// supplied one.
			if (this._coreRowIndex >= 0 && this._coreRowIndex < this._coreRows.Length)
			{
				// Prefixes are tried in order, and the first whose "Person.Person" key resolves to
				// an Int32 wins. Example: if "Person.Person" fails but "Assessment.Person.Person"
				// succeeds, prefixFound becomes "Assessment." and gender and date of birth are
				// read with that prefix.
				string[] prefixes = new string[] { string.Empty, "Assessment.", "Consultation.", "MedicalEvent." };
				string prefixFound = null;

				foreach (string prefix in prefixes)
				{
					object valueTemp;
					ReportBenchmarkInfo benchmarkInfoTemp;

					ReportResolverValueType valueResolved = ResolveValue(prefix + "Person.Person", null, out valueTemp, FP.UnknownId, out benchmarkInfoTemp);

					if (valueResolved == ReportResolverValueType.Int32)
					{
						// Row person fields are used only when the context gave no person. The
						// prefix is still recorded either way, so the date lookup can use it.
						if (benchmarkContext == null || benchmarkContext.Person == null)
						{
							personId = (int)valueTemp;

							if (ResolveValue(prefix + "Person.GenderId", null, out valueTemp, FP.UnknownId, out benchmarkInfoTemp) == ReportResolverValueType.Int32)
							{
								genderId = (int)valueTemp;
							}

							if (ResolveValue(prefix + "Person.DOB", null, out valueTemp, FP.UnknownId, out benchmarkInfoTemp) == ReportResolverValueType.DateTime)
							{
								dob = (DateTime)valueTemp;
							}
						}

						prefixFound = prefix;

						break;
					}
				}

				// The row date is consulted only when the context has no date. When the plain,
				// empty prefix matched, IsNullOrEmpty skips the "Date" lookup, so the as-at date
				// falls back to asAtDateDefault.
				if (benchmarkContext == null || !benchmarkContext.DateAsOf.HasValue)
				{
					object valueTemp;
					ReportBenchmarkInfo benchmarkInfoTemp;

					if (!string.IsNullOrEmpty(prefixFound) && ResolveValue(prefixFound + "Date", null, out valueTemp, FP.UnknownId, out benchmarkInfoTemp) == ReportResolverValueType.DateTime)
					{
						asAtDate = (DateTime)valueTemp;
					}

					// The default is applied only when neither the context nor the row supplied a
					// date.
					if (asAtDate == FP.UnknownDate && asAtDateDefault.HasValue)
					{
						asAtDate = asAtDateDefault.Value;
					}
				}
			}

			ResolveBenchmarkParams ret = new ResolveBenchmarkParams(personId, genderId, dob, asAtDate);

			return ret;
		}

		/// <summary>
		/// Get a list of references to metadata fields.
		/// </summary>
		/// <param name="siteParams">Site parameters.</param>
		/// <param name="sport">Sport.</param>
		/// <param name="key">Key.</param>
		/// <returns>Array of fields.</returns>
		public static string[] GetReferencedFieldNames(SiteParametersContext siteParams, Sport sport, string key, ReportBreakdownType breakdownType, ReportDefinition definition)
		{
			RecordInvariantMetadata referencedMetadataRecord;

			// Breakdown types not listed never report referenced fields (Environment, GlobalData and
			// CustomImage are item names, not breakdown types), so the method returns an empty array
			// for them.
			switch (breakdownType)
			{
				case ReportBreakdownType.Person:
					referencedMetadataRecord = PersonMetadata.Invariant;
					break;
				case ReportBreakdownType.Group:
					referencedMetadataRecord = GroupMetadata.Invariant;
					break;
				case ReportBreakdownType.Layout:
					referencedMetadataRecord = LayoutMetadata.Invariant;
					break;
				case ReportBreakdownType.Assessment:
					referencedMetadataRecord = AssessmentMetadata.Invariant;
					break;
				case ReportBreakdownType.MedicalEventCategory1:
					referencedMetadataRecord = CodeMetadata.Invariant;
					break;
				case ReportBreakdownType.MedicalEventCategory2:
					referencedMetadataRecord = CodeMetadata.Invariant;
					break;
				case ReportBreakdownType.MedicalEventCategory3:
					referencedMetadataRecord = CodeMetadata.Invariant;
					break;
				case ReportBreakdownType.MedicalEvent:
					referencedMetadataRecord = MedicalEventMetadata.Invariant;
					break;
				case ReportBreakdownType.Consultation:
					referencedMetadataRecord = ConsultationMetadata.Invariant;
					break;
				case ReportBreakdownType.Audit:
					referencedMetadataRecord = AuditMetadata.Invariant;
					break;
				case ReportBreakdownType.ScheduleItem:
					referencedMetadataRecord = PersonScheduleItemMetadata.Invariant;
					break;
				case ReportBreakdownType.SCPersonSession:
					referencedMetadataRecord = SCPersonSessionMetadata.Invariant;
					break;
				case ReportBreakdownType.SCEntitySessionExercise:
					referencedMetadataRecord = SCEntitySessionExerciseMetadata.Invariant;
					break;
				case ReportBreakdownType.SCExercise:
					referencedMetadataRecord = SCExerciseMetadata.Invariant;
					break;
				case ReportBreakdownType.SCSession:
					referencedMetadataRecord = SCSessionMetadata.Invariant;
					break;
				case ReportBreakdownType.SCSessionElement:
					referencedMetadataRecord = SCSessionElementMetadata.Invariant;
					break;
				case ReportBreakdownType.Role:
					referencedMetadataRecord = RoleMetadata.Invariant;
					break;
				case ReportBreakdownType.RoleMembership:
					referencedMetadataRecord = RoleMemberMetadata.Invariant;
					break;
				case ReportBreakdownType.StoredFile:
					referencedMetadataRecord = StoredFileMetadata.Invariant;
					break;
				case ReportBreakdownType.Match:
					referencedMetadataRecord = MatchMetadata.Invariant;
					break;
				case ReportBreakdownType.Region:
					referencedMetadataRecord = RegionMetadata.Invariant;
					break;
				case ReportBreakdownType.AppActivity:
					referencedMetadataRecord = AppActivityMetadata.Invariant;
					break;
				case ReportBreakdownType.Season:
					referencedMetadataRecord = SeasonMetadata.Invariant;
					break;
				case ReportBreakdownType.Series:
					referencedMetadataRecord = SeriesMetadata.Invariant;
					break;
				case ReportBreakdownType.Venue:
					referencedMetadataRecord = VenueMetadata.Invariant;
					break;
				case ReportBreakdownType.Club:
					referencedMetadataRecord = ClubMetadata.Invariant;
					break;
				case ReportBreakdownType.Trx:
					referencedMetadataRecord = TrxMetadata.Invariant;
					break;
				case ReportBreakdownType.TrxCricket:
					referencedMetadataRecord = TrxCricketMetadata.Invariant;
					break;
				case ReportBreakdownType.TournamentType:
					referencedMetadataRecord = TournamentTypeMetadata.Invariant;
					break;
				case ReportBreakdownType.Tournament:
					referencedMetadataRecord = TournamentMetadata.Invariant;
					break;
				case ReportBreakdownType.Conversation:
					referencedMetadataRecord = ConversationMetadata.Invariant;
					break;
				case ReportBreakdownType.ConversationThread:
					referencedMetadataRecord = ConversationThreadMetadata.Invariant;
					break;
				case ReportBreakdownType.ConversationThreadRole:
					referencedMetadataRecord = ConversationThreadRoleMetadata.Invariant;
					break;
				case ReportBreakdownType.ConversationThreadComment:
					referencedMetadataRecord = ConversationThreadCommentMetadata.Invariant;
					break;
				case ReportBreakdownType.ConversationLayout:
					referencedMetadataRecord = ConversationLayoutMetadata.Invariant;
					break;
				case ReportBreakdownType.SCProgram:
					referencedMetadataRecord = SCProgramMetadata.Invariant;
					break;
				case ReportBreakdownType.SCWeek:
					referencedMetadataRecord = SCWeekMetadata.Invariant;
					break;
				case ReportBreakdownType.SCType:
					referencedMetadataRecord = SCTypeMetadata.Invariant;
					break;
				case ReportBreakdownType.SCPersonProgram:
					referencedMetadataRecord = SCPersonProgramMetadata.Invariant;
					break;
				case ReportBreakdownType.SCPersonWeek:
					referencedMetadataRecord = SCPersonWeekMetadata.Invariant;
					break;
				case ReportBreakdownType.Player:
					referencedMetadataRecord = PlayerMetadata.Invariant;
					break;
				case ReportBreakdownType.CodeType:
					referencedMetadataRecord = CodeTypeMetadata.Invariant;
					break;
				case ReportBreakdownType.Code:
					referencedMetadataRecord = CodeMetadata.Invariant;
					break;
				case ReportBreakdownType.StatType:
					referencedMetadataRecord = StatTypeMetadata.Invariant;
					break;
				case ReportBreakdownType.QualifierValue:
					referencedMetadataRecord = QualifierValueMetadata.Invariant;
					break;
				default:
					referencedMetadataRecord = null;
					break;
			}

			if (referencedMetadataRecord != null)
			{
				string itemName;
				string fieldName;

				// The key is split into an item name and a field name. The field name is then
				// matched against binding item keys, and the item name selects which binding items
				// are searched.
				ReportResolver.SplitField(key, null, out itemName, out fieldName);

				bool ok;
				ReportBindingItem[] bindingItems;

				// The switch is on the item name, so a key whose item is "Environment" or
				// "CustomImage" takes those branches; any other key is looked up by its item name.
				switch (itemName)
				{
					case "Environment":
						ok = true;
						bindingItems = ReportResolver.GetDataBindingItems_Environment(siteParams, sport, definition);
						break;
					case "CustomImage":
						ok = true;
						bindingItems = null;
						break;
					default:
						// Any other item name must parse as a breakdown type. An unparseable name
						// yields no binding items, and the method then returns an empty array.
						ReportBreakdownType itemTypeBreakdown = ReportBreakdown.TryParseItemName(itemName);
						ok = (itemTypeBreakdown != ReportBreakdownType.None_);
						if (ok)
						{
							bindingItems = ReportResolver.GetDataBindingItems(siteParams, sport, itemTypeBreakdown);
						}
						else
						{
							bindingItems = null;
						}
						break;
				}

				// CustomImage leaves bindingItems null, so it also ends with an empty array.
				if (ok && bindingItems != null)
				{
					foreach (var bindingItem in bindingItems)
					{

						// The first binding item whose key matches the field name ordinally
						// decides the result. Only its references for the requested breakdown type
						// contribute, and each metadata index is turned into a field name of the
						// chosen metadata record. The result may be empty, and duplicates are
						// kept.
						if (string.Equals(fieldName, bindingItem.Key, StringComparison.Ordinal))
						{
							var ret = new List<string>();

							foreach (var reference in bindingItem.References)
							{
								if (reference.BreakdownType == breakdownType)
								{
									foreach (var index in reference.MetadataFieldIndexes)
									{
										ret.Add(referencedMetadataRecord.Fields[index].Name);
									}
								}
							}

							return ret.ToArray();
						}
					}
				}
			}

			// The empty array covers an unmapped breakdown type, an unknown item name, and a field
			// name that matches no binding item key.
			return new string[0];
		}

		/// <summary>
		/// When images are embedded, get referenced stored ids.
		/// </summary>
		/// <returns>Array of stored file ids.</returns>
		public int[] GetReferencedStoredFileIds()
		{
			int[] referencedStoredFileIds = _storeLevel.GetReferencedStoredFileIdsFromUnderlyingStore();
			return referencedStoredFileIds;
		}

		/// <summary>
		/// Primary benchmark set id will be -1. This is automatic Sport-configured state. If you want to use the Primary, but not use Sport logic, just do it in the appropriate ReportCell that uses a resolver.
		/// </summary>
		/// <param name="displayKey"></param>
		/// <param name="dataKey"></param>
		/// <param name="value"></param>
		/// <param name="benchmarkSetId"></param>
		/// <param name="benchmarkInfo"></param>
		/// <returns>Resolution result.</returns>
		public ReportResolverValueType ResolveValue(string displayKey, string dataKey, out object value, int benchmarkSetId, out ReportBenchmarkInfo benchmarkInfo)
		{
			// None_ with offset 0 means no aggregate override is applied.
			return ResolveValue(displayKey, dataKey, out value, benchmarkSetId, out benchmarkInfo, ReportAggregateFunction.None_, 0);
		}

		public ReportResolverValueType ResolveValue(string displayKey, string dataKey, out object value, int benchmarkSetId, out ReportBenchmarkInfo benchmarkInfo, ReportAggregateFunction overrideAggregateFunction, int overrideAggregateOffset)
		{
			// An empty display key resolves to None with null outputs. An empty data key falls
			// back to the display key, so the benchmark is then measured on the displayed value.
			if (String.IsNullOrEmpty(displayKey))
			{
				value = null;
				benchmarkInfo = null;

				return ReportResolverValueType.None;
			}
			if (String.IsNullOrEmpty(dataKey))
			{
				dataKey = displayKey;
			}

			ReportResolver.CoreRow coreRow = null;

			// When the index is out of range the row stays null. ResolveValueInternal still
			// answers Environment and CustomImage, but every other item resolves to None.
			if (_coreRowIndex >= 0 && _coreRowIndex < _coreRows.Length)
			{
				coreRow = _coreRows[_coreRowIndex];
			}

			Double? benchmarkValue;
			Benchmark[] benchmarks;
			ReportResolver.BenchmarkContext benchmarkContextTEMP;

			ReportResolverValueType resolvedTo = ReportResolver.ResolveValueInternal(displayKey, dataKey, out value, out benchmarkInfo, out benchmarkValue, out benchmarks, benchmarkSetId, _storeLevel, _coreRowIndex, _coreRows.Length, coreRow, _coreBreakdownParameters, overrideAggregateFunction, overrideAggregateOffset, out benchmarkContextTEMP);

			// Colours are computed only when resolution produced a numeric benchmark value. If it
			// supplied no benchmarks, the explicit set id is looked up, unless that id is
			// FP.UnknownId or -1.
			if (benchmarkValue != null)
			{
				if (benchmarks == null && benchmarkSetId != FP.UnknownId && benchmarkSetId != -1)
				{
					int benchmarkSetIndex = _storeLevel.FindBenchmarkSetIndex(benchmarkSetId);

					if (benchmarkSetIndex >= 0)
					{
						benchmarks = _storeLevel.GetBenchmarkSetsByIndex(benchmarkSetIndex);
					}
				}

				if (benchmarks != null)
				{
					// The context returned by resolution is passed on, so its person and date take
					// precedence over values read from the row. No default date is given, so the
					// as-at date may remain unknown.
					ResolveBenchmarkParams resolveBenchmarkParams = GetResolvedBenchmarkParamsForRow(benchmarkContextTEMP, null);

					Benchmark benchmark = GetBestBenchmark(benchmarks, resolveBenchmarkParams);

					// This replaces whatever benchmarkInfo resolution produced. When no benchmark
					// matches, GetBenchmarkColors returns null and benchmarkInfo becomes null.
					benchmarkInfo = GetBenchmarkColors(benchmarkValue.Value, benchmark);
				}
			}

			return resolvedTo;
		}

		public static Benchmark GetBestBenchmark(Benchmark[] benchmarks, ResolveBenchmarkParams resolveBenchmarkParams)
		{
			Benchmark benchmark;

			benchmark = Benchmark.SelectBestMatchBenchmarkNoDB(benchmarks, resolveBenchmarkParams.PersonId, resolveBenchmarkParams.GenderId, resolveBenchmarkParams.AsAtDate, resolveBenchmarkParams.DOB);

			return benchmark;
		}

		/// <summary>
		/// The cut-off band that contains the value selects the fore, back and hover colours and
		/// the band name. A null benchmark gives null info.
		/// </summary>
		public static ReportBenchmarkInfo GetBenchmarkColors(double value, Benchmark benchmark)
		{
			ReportBenchmarkInfo benchmarkInfo = null;

			if (benchmark != null)
			{
				int cutOffIndex = benchmark.FindCutOffIndex(value);

				benchmarkInfo = new ReportBenchmarkInfo(benchmark.GetCutOffFieldForeColorByIndex(cutOffIndex), benchmark.GetCutOffFieldBackColorByIndex(cutOffIndex), benchmark.GetCutOffFieldForeColorHoverByIndex(cutOffIndex), benchmark.GetCutOffFieldBackColorHoverByIndex(cutOffIndex), benchmark.GetCutOffFieldNameByIndex(cutOffIndex), false);
			}
			return benchmarkInfo;
		}

		#endregion

		private static ReportResolverValueType ResolveValueInternal(string displayKey, string dataKey, out object value, out ReportBenchmarkInfo benchmarkInfo, out Double? benchmarkValue, out Benchmark[] benchmarks, int benchmarkSetId, ReportResolver.StoreLevel storeLevel, int coreRowIndex, int coreRowCount, ReportResolver.CoreRow coreRow, ReportResolver.CoreBreakdownParameters coreBreakdownParameters, ReportAggregateFunction overrideAggregateFunction, int overrideAggregateOffset, out BenchmarkContext benchmarkContext)
		{
			// The context is cleared first, so every early return below leaves it null.
			benchmarkContext = null;

			string itemName;
			string fieldName;

			ReportResolver.SplitField(displayKey, null, out itemName, out fieldName);

			switch (itemName)
			{
				case "Environment":
					benchmarkValue = null;
					benchmarks = null;

					// Environment values depend only on the row index and row count, not on a
					// current row, and never carry benchmarks.
					return ReportResolver.ResolveValue_Environment(fieldName, out value, out benchmarkInfo, storeLevel, coreRowIndex, coreRowCount);
				case "CustomImage":
					benchmarkValue = null;
					benchmarks = null;
					benchmarkInfo = null;

					int customImageId = FP.UnknownId;

					// The field part must parse as an invariant-culture integer, which becomes the
					// Int32 value. Anything else resolves to None with a null value.
					if (int.TryParse(fieldName, NumberStyles.Integer, CultureInfo.InvariantCulture, out customImageId))
					{
						value = customImageId;
						return ReportResolverValueType.Int32;
					}
					else
					{
						value = null;
						return ReportResolverValueType.None;
					}
			}

			// Every remaining item needs a current row, so without one the result is None.
			if (coreRow == null)
			{
				value = null;
				benchmarkValue = null;
				benchmarks = null;
				benchmarkInfo = null;

				return ReportResolverValueType.None;
			}

			string fieldNameMainPart;

			{
				// The data key's field part is used only when the data key splits to the same item
				// name as the display key. Otherwise the display field is reused, so the benchmark
				// is measured on the displayed field itself.
				if (string.Equals(displayKey, dataKey, StringComparison.Ordinal))
				{
					fieldNameMainPart = fieldName;
				}
				else
				{
					string itemNameData;

					ReportResolver.SplitField(dataKey, null, out itemNameData, out fieldNameMainPart);

					if (!string.Equals(itemName, itemNameData, StringComparison.Ordinal))
					{
						fieldNameMainPart = fieldName;
					}
				}
			}

			return ReportResolver.ResolveValue_Row(itemName, fieldName, fieldNameMainPart, out value, out benchmarkInfo, out benchmarkValue, out benchmarks, benchmarkSetId, storeLevel, coreRow, coreBreakdownParameters, overrideAggregateFunction, overrideAggregateOffset, out benchmarkContext);
		}

		/// <summary>
		/// Resolve the core of it, with an item name prefix like "Assessment" or "Team.Layout.Assessment".
		/// </summary>
		/// <param name="itemName">Item name.</param>
		/// <param name="displayField">Field name to display.</param>
		/// <param name="dataField">Field name used for the benchmark value.</param>
		/// <param name="value"></param>
		/// <param name="benchmarkInfo"></param>
		/// <returns>Resolution result.</returns>
		private static ReportResolverValueType ResolveValue_Row(string itemName, string displayField, string dataField, out object value, out ReportBenchmarkInfo benchmarkInfo, out Double? benchmarkValue, out Benchmark[] benchmarks, int benchmarkSetId, ReportResolver.StoreLevel storeLevel, ReportResolver.CoreRow coreRow, ReportResolver.CoreBreakdownParameters coreBreakdownParameters, ReportAggregateFunction overrideAggregateFunction, int overrideAggregateOffset, out BenchmarkContext benchmarkContext)
		{
			benchmarkContext = null;

			// An item name that does not parse as a breakdown type resolves to None.
			ReportBreakdownType itemTypeBreakdown = ReportBreakdown.TryParseItemName(itemName);

			if (itemTypeBreakdown == ReportBreakdownType.None_)
			{
				value = null;
				benchmarkInfo = null;
				benchmarkValue = null;
				benchmarks = null;

				return ReportResolverValueType.None;
			}

			// The component holds this breakdown's row index for scalar values and its aggregate
			// indexes for aggregated values.
			ReportResolver.CoreRowComponent coreRowComponent = coreRow.GetComponentByType(itemTypeBreakdown);

			ReportAggregateFunction aggregateFunction;
			int aggregateOffset;

			{
				// Aggregate settings come from the breakdown parameters. With none set, the
				// breakdown is resolved as a scalar.
				ReportResolver.CoreBreakdownAggregateInfo coreBreakdownAggregateInfo = coreBreakdownParameters.GetAggregateInfoByType(itemTypeBreakdown);

				if (coreBreakdownAggregateInfo == null)
				{
					aggregateFunction = ReportAggregateFunction.None_;
					aggregateOffset = 0;
				}
				else
				{
					aggregateFunction = coreBreakdownAggregateInfo.Function;
					aggregateOffset = coreBreakdownAggregateInfo.Offset;
				}
			}

			string displayFieldToken0;
			string displayFieldRemainder;

			// The field is split again into its first token and a remainder. The data field reuses
			// that split when it is null or equal to the display field.
			ReportResolver.SplitField(displayField, null, out displayFieldToken0, out displayFieldRemainder);

			string dataFieldToken0;
			string dataFieldRemainder;

			if (dataField == null || string.Equals(displayField, dataField, StringComparison.Ordinal))
			{
				dataFieldToken0 = displayFieldToken0;
				dataFieldRemainder = displayFieldRemainder;
			}
			else
			{
				ReportResolver.SplitField(dataField, null, out dataFieldToken0, out dataFieldRemainder);
			}

			// The override is only consulted when the breakdown already aggregates, so a scalar
			// breakdown stays scalar even if an override is passed. A non-None override replaces
			// both the function and the offset.
			if (aggregateFunction == ReportAggregateFunction.None_)
			{
				return ReportResolver.ResolveValue_ScalarAndBenchmarkValue(itemTypeBreakdown, displayFieldToken0, displayFieldRemainder, dataFieldToken0, dataFieldRemainder, out value, out benchmarkInfo, out benchmarkValue, out benchmarks, benchmarkSetId, storeLevel, coreRowComponent.Index, out benchmarkContext);
			}
			else
			{
				if (overrideAggregateFunction != ReportAggregateFunction.None_)
				{
					aggregateFunction = overrideAggregateFunction;
					aggregateOffset = overrideAggregateOffset;
				}

				return ReportResolver.ResolveValue_Aggregate(itemTypeBreakdown, displayFieldToken0, displayFieldRemainder, dataFieldToken0, dataFieldRemainder, out value, out benchmarkInfo, out benchmarkValue, out benchmarks, benchmarkSetId, storeLevel, coreRowComponent.AggregateIndexes, aggregateFunction, aggregateOffset, out benchmarkContext);
			}
		}

		/// <summary>
		/// The display field is resolved first. The data field is resolved separately only when its
		/// token or remainder differs, and in that case benchmarkInfo, benchmarks and
		/// benchmarkContext are overwritten by the data-field resolution.
		/// </summary>
		private static ReportResolverValueType ResolveValue_ScalarAndBenchmarkValue(ReportBreakdownType breakdownType, string displayFieldToken0, string displayFieldRemainder, string dataFieldToken0, string dataFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, out Double? benchmarkValue, out Benchmark[] benchmarks, int benchmarkSetId, ReportResolver.StoreLevel storeLevel, int index, out BenchmarkContext benchmarkContext)
		{
			ReportResolverValueType resolvedTo = ReportResolver.ResolveValue_Scalar(breakdownType, displayFieldToken0, displayFieldRemainder, out value, out benchmarkInfo, out benchmarks, benchmarkSetId, storeLevel, index, out benchmarkContext);

			ReportResolverValueType benchmarkResolvedTo;
			object benchmarkValueUncast;

			if (string.Equals(displayFieldToken0, dataFieldToken0, StringComparison.Ordinal) && string.Equals(displayFieldRemainder, dataFieldRemainder, StringComparison.Ordinal))
			{
				benchmarkResolvedTo = resolvedTo;
				benchmarkValueUncast = value;
			}
			else
			{
				benchmarkResolvedTo = ReportResolver.ResolveValue_Scalar(breakdownType, dataFieldToken0, dataFieldRemainder, out benchmarkValueUncast, out benchmarkInfo, out benchmarks, benchmarkSetId, storeLevel, index, out benchmarkContext);
			}

			// Only Double and Int32 results become a benchmark value. Any other type gives null,
			// which makes ResolveValue skip colouring, while the display resolution type is still
			// returned.
			switch (benchmarkResolvedTo)
			{
				case ReportResolverValueType.Double:
					benchmarkValue = (Double)benchmarkValueUncast;
					break;
				case ReportResolverValueType.Int32:
					benchmarkValue = (int)benchmarkValueUncast;
					break;
				default:
					benchmarkValue = null;
					break;
			}

			return resolvedTo;
		}
	}
}
