/*
 * Resolves report field values for one item, or for a set of items, of a given breakdown type in a
 * store level. GetDataBindingItems sends a binding key either to environment bindings or to the
 * items of a parsed breakdown type. ResolveValue_Scalar checks an item position and hands it to a
 * per-type resolver, filling every out parameter on each path. ResolveValue_Aggregate calls
 * ResolveValue_Scalar once per index to select, count or numerically reduce one data field across
 * the items. It then either recovers a typed value or re-resolves the display field at the item
 * that produced the result. FindDataBindingItemByKey is a small ordinal key lookup over binding
 * items.
 */
using DalneTor.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Globalization;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
	public sealed partial class ReportResolver : IReportResolver
	{
		/// <summary>
		/// Keys route two ways: the exact, case-sensitive string "Environment" goes to environment
		/// bindings, which also need the definition. Any other key must name a breakdown type, and
		/// the definition is not passed along on that path.
		/// </summary>
		public static ReportBindingItem[] GetDataBindingItems(SiteParametersContext siteParams, Sport sport, string dataBindingFieldKey, ReportDefinition definition)
		{
			// Parameters aren't general bindings, they are specific to a particular report definition.
			// "Environment" fields are site and sport level binding that are needed for filtering 
			// prior to binding to a specific target and generating the report from the definition.
			if (dataBindingFieldKey == "Environment")
				return GetDataBindingItems_Environment(siteParams, sport, definition);

			// TryParseItemName signals failure by returning None_ rather than throwing, so the
			// check below is what rejects unknown or misspelled keys.
			var breakdownType = ReportBreakdown.TryParseItemName(dataBindingFieldKey);
			if (breakdownType == ReportBreakdownType.None_)
			{
				throw new ArgumentOutOfRangeException(nameof(dataBindingFieldKey), "Unexpected key = " + dataBindingFieldKey);
			}

			// The breakdown overload needs only site, sport and type, so item bindings are the
			// same for every report definition.
			return GetDataBindingItems(siteParams, sport, breakdownType);
		}

		/// <summary>
		/// Resolves one field of the item at position index among the store level's items of
		/// breakdownType, and returns the value's type, with None meaning no value. Every branch
		/// assigns all out parameters. Branches whose resolver produces no benchmark data set those
		/// outputs to null here, so callers can read them unconditionally.
		/// </summary>
		private static ReportResolverValueType ResolveValue_Scalar(
			ReportBreakdownType breakdownType,
			string keyFieldToken0, string keyFieldRemainder,
			out object value, out ReportBenchmarkInfo benchmarkInfo, out Benchmark[] benchmarks,
			int benchmarkSetId,
			StoreLevel storeLevel, int index, out BenchmarkContext benchmarkContext
			)
		{
			// Only the Assessment, MedicalEvent and Consultation resolvers assign a benchmark
			// context, so every other branch returns with this null.
			benchmarkContext = null;

			// A negative or too-large index yields None with null outputs instead of throwing; for
			// example, with 3 items, index 3 returns None. The aggregate code relies on this None
			// to skip items.
			if (index < 0 || index >= storeLevel.GetItemCountByType(breakdownType))
			{
				value = null;
				benchmarkInfo = null;
				benchmarks = null;
				return ReportResolverValueType.None;
			}

			switch (breakdownType)
			{
				case ReportBreakdownType.Group:
					benchmarks = null;
					// Groups are resolved from the group and its member list at the same index,
					// plus the level's group date window; no benchmark arrays are produced.
					return ResolveValue_Group(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel.GetGroupByIndex(index), storeLevel.GetGroupMembersByIndex(index), storeLevel.GroupDateFrom, storeLevel.GroupDateTo, storeLevel);

				case ReportBreakdownType.Person:
					benchmarks = null;
					// The injury summary and injury status are fetched with the same index as the
					// person, so those collections are read as aligned by position with the person
					// list; the trailing nulls fill arguments that are not available at this
					// level.
					return ResolveValue_Person(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, storeLevel.GetPersonByIndex(index), storeLevel.GetPersonInjurySummaryDataByIndex(index), storeLevel.GetPersonInjuryStatusDataByIndex(index), storeLevel.PersonDateFrom, storeLevel.PersonDateTo, null, null, null, null,  null, null, null, null, null);

				case ReportBreakdownType.Layout:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Layout(keyFieldToken0, keyFieldRemainder, out value, storeLevel.GetLayoutByIndex(index));

				case ReportBreakdownType.Assessment:
					// This branch, MedicalEvent and Consultation are the only ones that can return
					// benchmark arrays and a benchmark context, so only they receive the benchmark
					// set id together with those out slots.
					return ResolveValue_Assessment(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, benchmarkSetId, out benchmarks, storeLevel, index, out benchmarkContext);

				case ReportBreakdownType.MedicalEventCategory1:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_MedicalEventCategory1(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.MedicalEventCategory2:
					benchmarkInfo = null;
					benchmarks = null;
					// Category 2 and 3 resolvers receive the benchmark set id but return only a
					// value; their benchmark outputs stay null.
					return ResolveValue_MedicalEventCategory2(keyFieldToken0, keyFieldRemainder, out value, benchmarkSetId, storeLevel, index);

				case ReportBreakdownType.MedicalEventCategory3:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_MedicalEventCategory3(keyFieldToken0, keyFieldRemainder, out value, benchmarkSetId, storeLevel, index);

				case ReportBreakdownType.MedicalEvent:
					return ResolveValue_MedicalEvent(keyFieldToken0, keyFieldRemainder, out value, benchmarkSetId, out benchmarkInfo, out benchmarks, storeLevel, index, out benchmarkContext);

				case ReportBreakdownType.Consultation:
					return ResolveValue_Consultation(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, benchmarkSetId, out benchmarks, storeLevel, index, out benchmarkContext);

				case ReportBreakdownType.Audit:
					benchmarks = null;
					return ResolveValue_Audit(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.ScheduleItem:
					benchmarks = null;
					return ResolveValue_ScheduleItem(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.SCPersonSession:
					benchmarks = null;
					return ResolveValue_SCPersonSession(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.SCEntitySessionExercise:
					benchmarks = null;
					return ResolveValue_SCEntitySessionExercise(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.SCExercise:
					benchmarks = null;
					return ResolveValue_SCExercise(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.SCSession:
					benchmarks = null;
					return ResolveValue_SCSession(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.SCSessionElement:
					benchmarks = null;
					return ResolveValue_SCSessionElement(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.Day:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Day(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.Role:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Role(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.RoleMembership:
					benchmarks = null;
					return ResolveValue_RoleMembership(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.StoredFile:
					benchmarks = null;
					return ResolveValue_StoredFile(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.Match:
					benchmarks = null;
					// Match resolution is called with null for its final argument at scalar level.
					return ResolveValue_Match(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index, null);

				case ReportBreakdownType.Region:
					benchmarks = null;
					return ResolveValue_Region(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.AppActivity:
					benchmarks = null;
					return ResolveValue_AppActivity(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.Season:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Season(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.Series:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Series(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.Venue:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Venue(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.Club:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Club(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.Trx:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Trx(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.TrxCricket:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_TrxCricket(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.SCType:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_SCType(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.TournamentType:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_TournamentType(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.Tournament:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Tournament(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.Conversation:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Conversation(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.ConversationThread:
					benchmarks = null;
					return ResolveValue_ConversationThread(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.ConversationThreadRole:
					benchmarks = null;
					return ResolveValue_ConversationThreadRole(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.ConversationThreadComment:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_ConversationThreadComment(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.ConversationLayout:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_ConversationLayout(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);
				case ReportBreakdownType.SCProgram:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_SCProgram(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.SCWeek:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_SCWeek(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.SCPersonProgram:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_SCPersonProgram(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.SCPersonWeek:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_SCPersonWeek(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.Player:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Player(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.CodeType:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_CodeType(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.Code:
					benchmarks = null;
					return ResolveValue_Code(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, index);

				case ReportBreakdownType.Year:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Year(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.Week:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_Week(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.StatType:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_StatType(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				case ReportBreakdownType.QualifierValue:
					benchmarkInfo = null;
					benchmarks = null;
					return ResolveValue_QualifierValue(keyFieldToken0, keyFieldRemainder, out value, storeLevel, index);

				default:
					// Any breakdown type without a branch here, including None_, throws rather
					// than returning None.
					throw new ArgumentOutOfRangeException(nameof(breakdownType), "Unexpected breakdown = " + breakdownType.ToString());

			}
		}

		/// <summary>
		/// Reduces one data field over several items, where indexes are item positions for
		/// breakdownType in the order given. The data field pair drives selection and computation;
		/// the display field pair gives the returned value and is re-resolved at the chosen item
		/// when the pairs differ. aggregateOffset is N for the Nth functions and a percent for
		/// Percentile. If nothing can be produced, the value is null and the type is None.
		/// </summary>
		private static ReportResolverValueType ResolveValue_Aggregate(
			ReportBreakdownType breakdownType,
			string displayFieldToken0, string displayFieldRemainder,
			string dataFieldToken0, string dataFieldRemainder,
			out object value, out ReportBenchmarkInfo benchmarkInfo, out double? benchmarkValue, out Benchmark[] benchmarks,
			int benchmarkSetId,
			StoreLevel storeLevel, int[] indexes, ReportAggregateFunction aggregateFunction, int aggregateOffset, out BenchmarkContext benchmarkContext
			)
		{
			// All outputs are cleared up front so that every break below can fall through to the
			// shared tail with consistent nulls.
			benchmarkContext = null;

			// NOTE: If we have an aggregate function that selects an individual value from an array of values, then we resolve a value from that array by
			//       exactly the same method as resolving a scalar, i.e. just pass the resolved index back to the scalar method. We also don't look up
			//       benchmark values (that's handled separately later for any aggregate method).
			benchmarkInfo = null;
			benchmarkValue = null;
			benchmarks = null;

			switch (aggregateFunction)
			{
				case ReportAggregateFunction.NthFromStart:
				case ReportAggregateFunction.NthFromEnd:
					// Example with 5 indexes and offset 1: NthFromStart picks position 1, and
					// NthFromEnd picks 5 - 1 - 1 = 3. Selection is purely positional, so an item
					// that resolves to None is not skipped.
					int index;
					if (aggregateFunction == ReportAggregateFunction.NthFromStart)
						index = aggregateOffset;
					else
						index = indexes.Length - 1 - aggregateOffset;
					// An offset of 5 or more, or a negative one, falls outside the array and
					// breaks to the None tail.
					if (index >= 0 && index < indexes.Length)
						return ResolveValue_ScalarAndBenchmarkValue(breakdownType, displayFieldToken0, displayFieldRemainder, dataFieldToken0, dataFieldRemainder, out value, out benchmarkInfo, out benchmarkValue, out benchmarks, benchmarkSetId, storeLevel, indexes[index], out benchmarkContext);
					else
						break;

				// The NonNull variants count only items whose data field resolves to something
				// other than None. Example from start with offset 1 over items resolving to [None,
				// 5, None, 7]: 5 decrements the offset to 0, and 7 is returned.
				case ReportAggregateFunction.NthFromStartNonNull:
				case ReportAggregateFunction.NthFromEndNonNull:
					bool isFirst;
					int offsetCount;
					// Both branches set the same offset; only the scan direction below differs
					// between the two functions.
					if (aggregateFunction == ReportAggregateFunction.NthFromStartNonNull)
					{
						isFirst = true;
						offsetCount = aggregateOffset;
					}
					else
					{
						isFirst = false;
						offsetCount = aggregateOffset;
					}
					int searchIndex, searchDirection;
					if (isFirst)
					{
						searchIndex = 0;
						searchDirection = 1;
					}
					else
					{
						searchIndex = indexes.Length - 1;
						searchDirection = -1;
					}
					// The loop takes exactly indexes.Length steps as searchIndex walks from one
					// end to the other. If fewer than offset + 1 items resolve, it ends and breaks
					// to None.
					for (int i = 0; i < indexes.Length; i++)
					{
						object searchValue;
						ReportBenchmarkInfo searchBenchmarkInfo;
						Benchmark[] searchBenchmarks;
						// benchmarkContext is overwritten by each scanned item, so it ends up
						// reflecting the last item resolved.
						var scanType = ResolveValue_Scalar(breakdownType, dataFieldToken0, dataFieldRemainder, out searchValue, out searchBenchmarkInfo, out searchBenchmarks, benchmarkSetId, storeLevel, indexes[searchIndex], out benchmarkContext);
						if (scanType != ReportResolverValueType.None)
						{
							if (offsetCount == 0)
							{
								benchmarkInfo = searchBenchmarkInfo;
								// NOTE: the return benchmarkValue is also a scalar.
								switch (scanType)
								{
									case ReportResolverValueType.Double:
										benchmarkValue = (double)searchValue;
										break;
									case ReportResolverValueType.Int32:
										benchmarkValue = (int)searchValue;
										break;
									default:
										benchmarkValue = null;
										break;
								}
								benchmarks = searchBenchmarks;
								ReportResolverValueType type;
								// When data and display fields are identical, the scanned value is
								// reused. Otherwise the display field is resolved at the same
								// item, and its benchmark outputs are discarded, so the benchmark
								// outputs stay those of the data field.
								if (dataFieldToken0 == displayFieldToken0 && dataFieldRemainder == displayFieldRemainder)
								{
									type = scanType;
									value = searchValue;
								}
								else
								{
									type = ResolveValue_Scalar(breakdownType, displayFieldToken0, displayFieldRemainder, out value, out _, out _, benchmarkSetId, storeLevel, indexes[searchIndex], out benchmarkContext);
								}
								return type;
							}
							offsetCount--;
						}
						searchIndex += searchDirection;
					}
					break;

				// Counts items whose data field resolves to any type other than None, encoding
				// presence as 0 and absence as null for ExpressionFunctions.Count. FP.UnknownId is
				// passed because no benchmark data is needed.
				case ReportAggregateFunction.Count:
					var countsValid = new double?[indexes.Length];
					for (int i = 0; i < indexes.Length; i++)
					{
						var type = ResolveValue_Scalar(breakdownType, dataFieldToken0, dataFieldRemainder, out _, out _, out _, FP.UnknownId, storeLevel, indexes[i], out benchmarkContext);
						if (type != ReportResolverValueType.None)
							countsValid[i] = 0;
						else
							countsValid[i] = null;
					}
					int count = ExpressionFunctions.Count(countsValid);
					value = count;
					return ReportResolverValueType.Int32;

				// Values are compared only when their types match, so Int32 3 and Double 3.0 count
				// as distinct, and types outside the four handled below never match anything.
				// Example [Int32 3, Int32 3, Double 3.0, None] gives 2. String equality here is
				// ordinal and case-sensitive.
				case ReportAggregateFunction.CountDistinct:
					var uniqueTypes = new ReportResolverValueType[indexes.Length];
					var uniqueValues = new object[indexes.Length];
					int uniqueCount = 0;
					Benchmark[] uniqueBenchmarks = null; // NOTE: we don't bother to check if the synonymous benchmarks are the same because we're not using benchmark data.
					for (int i = 0; i < indexes.Length; i++)
					{
						var type = ResolveValue_Scalar(breakdownType, dataFieldToken0, dataFieldRemainder, out var thisValue, out _, out uniqueBenchmarks, FP.UnknownId, storeLevel, indexes[i], out benchmarkContext);
						if (type != ReportResolverValueType.None)
						{
							int j;
							for (j = 0; j < uniqueCount; j++)
							{
								if (uniqueTypes[j] == type)
								{
									var isSame = type switch
									{
										ReportResolverValueType.Int32 => ((int)uniqueValues[j] == (int)thisValue),
										ReportResolverValueType.Double => ((double)uniqueValues[j] == (double)thisValue),
										ReportResolverValueType.DateTime => ((DateTime)uniqueValues[j] == (DateTime)thisValue),
										ReportResolverValueType.String => ((string)uniqueValues[j] == (string)thisValue),
										_ => false,
									};
									if (isSame)
									{
										break;
									}
								}
							}
							// j reaches uniqueCount only when no earlier entry matched, so the
							// value is appended; the arrays are sized to indexes.Length, which
							// bounds uniqueCount.
							if (j >= uniqueCount)
							{
								uniqueTypes[uniqueCount] = type;
								uniqueValues[uniqueCount] = thisValue;
								uniqueCount++;
							}
						}
					}
					value = uniqueCount;
					return ReportResolverValueType.Int32;

				// Int32 and Double values are passed as numbers, and strings are parsed as
				// invariant floats that allow thousands separators, so "1,250.5" becomes 1250.5.
				// Unparsable strings, dates and None become null before
				// ExpressionFunctions.CountNonZero runs.
				case ReportAggregateFunction.CountNonZero:
					var nonZeroCounts = new double?[indexes.Length];
					for (int i = 0; i < indexes.Length; i++)
					{
						var t = ResolveValue_Scalar(breakdownType, dataFieldToken0, dataFieldRemainder, out var val, out _, out _, FP.UnknownId, storeLevel, indexes[i], out benchmarkContext);
						switch (t)
						{
							case ReportResolverValueType.Int32:
								nonZeroCounts[i] = (int)val;
								break;
							case ReportResolverValueType.Double:
								nonZeroCounts[i] = (double)val;
								break;
							case ReportResolverValueType.String:
								if (double.TryParse((string)val, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var x))
									nonZeroCounts[i] = x;
								else
									nonZeroCounts[i] = null;
								break;
							default:
								nonZeroCounts[i] = null;
								break;
						}
					}
					var nonZeroCount = ExpressionFunctions.CountNonZero(nonZeroCounts);
					value = nonZeroCount;
					return ReportResolverValueType.Int32;

				// The remaining numeric aggregates share one path. isParamFunction marks functions
				// that need at least one resolved element. Sum is not marked, so Sum still runs
				// when every item resolved to None, while the others return None. Any other
				// function throws.
				default:
					bool isParamFunction;
					switch (aggregateFunction)
					{
						case ReportAggregateFunction.Min:
						case ReportAggregateFunction.Max:
							isParamFunction = true;
							break;

						case ReportAggregateFunction.Sum:
							isParamFunction = false;
							break;

						case ReportAggregateFunction.Mean:
						case ReportAggregateFunction.Median:
						case ReportAggregateFunction.Mode:
						case ReportAggregateFunction.StDev:
						case ReportAggregateFunction.Percentile:
							isParamFunction = true;
							break;

						default:
							throw new ArgumentOutOfRangeException(nameof(aggregateFunction), "Unexpected aggregate function = " + aggregateFunction.ToString());
					}

					ReportResolverValueType elementType = ReportResolverValueType.None;
					bool isElementTypeConsistent = true;

					// Each value becomes a double?: Int32 and Double are converted directly,
					// DateTime uses the ExpressionValue numeric encoding, and None becomes null.
					// Any other type, such as String, marks the set inconsistent and stops the
					// loop, so the whole aggregate returns None.
					var resolvedValues = new double?[indexes.Length];
					bool isBenchmarksValid = true;
					Benchmark[] uniqueBenchmark = null;
					for (int i = 0; i < indexes.Length; i++)
					{
						var type = ResolveValue_Scalar(breakdownType, dataFieldToken0, dataFieldRemainder, out var thisValue, out ReportBenchmarkInfo thisBenchmarkInfo, out var thisBenchmarks, benchmarkSetId, storeLevel, indexes[i], out benchmarkContext);
						switch (type)
						{
							case ReportResolverValueType.Int32:
								resolvedValues[i] = (int)thisValue;
								break;

							case ReportResolverValueType.Double:
								resolvedValues[i] = (double)thisValue;
								break;

							case ReportResolverValueType.DateTime:
								resolvedValues[i] = ExpressionValue.Create((DateTime)thisValue).AsNullableDouble();
								break;

							case ReportResolverValueType.None:
								resolvedValues[i] = null;
								break;

							default:
								isElementTypeConsistent = false;
								break;
						}
						if (!isElementTypeConsistent)
							break;
						// elementType becomes the first non-None type seen and is never changed
						// afterwards. For [None, Int32, Double] it is Int32, so consistency here
						// means only that every value converts to a number.
						if (elementType == ReportResolverValueType.None)
							elementType = type;
						// Benchmark arrays are compared by reference. Null arrays before the first
						// non-null one are ignored, but any later array that differs from it,
						// including null, marks the benchmarks as mixed.
						if (uniqueBenchmark == null)
							uniqueBenchmark = thisBenchmarks;
						else if (uniqueBenchmark != thisBenchmarks)
							isBenchmarksValid = false;
					}
					if (isElementTypeConsistent)
					{
						if (!isParamFunction || elementType != ReportResolverValueType.None)
						{
							// Mixed benchmarks are discarded, so a benchmark set id of -1 then
							// prevents returning any benchmark value.
							if (!isBenchmarksValid)
								uniqueBenchmark = null;
							// NOTE: Only valid if we only ever read from one source, i.e. we never mix any benchmarks. This can be checked with uniqueBenchmarks.
							var canReturnBenchmarkValue =
								benchmarkSetId != FP.UnknownId &&
								(benchmarkSetId != -1 || uniqueBenchmark != null);

							double? aggregate;
							bool isValueIndexBased;
							// isValueIndexBased marks Min, Max, Median and Mode, whose result is
							// treated as one of the inputs and traced back to an item. Sum, Mean,
							// StDev and Percentile are kept as derived numbers.
							switch (aggregateFunction)
							{
								case ReportAggregateFunction.Min:
									aggregate = ExpressionFunctions.Min(resolvedValues);
									isValueIndexBased = true;
									break;
								case ReportAggregateFunction.Max:
									aggregate = ExpressionFunctions.Max(resolvedValues);
									isValueIndexBased = true;
									break;
								case ReportAggregateFunction.Sum:
									aggregate = ExpressionFunctions.Sum(resolvedValues);
									isValueIndexBased = false;
									break;
								case ReportAggregateFunction.Mean:
									aggregate = ExpressionFunctions.Mean(resolvedValues);
									isValueIndexBased = false;
									break;
								case ReportAggregateFunction.Median:
									aggregate = ExpressionFunctions.Median(resolvedValues);
									isValueIndexBased = true;
									break;
								case ReportAggregateFunction.Mode:
									aggregate = ExpressionFunctions.Mode(resolvedValues);
									isValueIndexBased = true;
									break;
								case ReportAggregateFunction.StDev:
									aggregate = ExpressionFunctions.StDev(resolvedValues);
									isValueIndexBased = false;
									break;
								case ReportAggregateFunction.Percentile:
									// The percent is appended as a fraction after the n values,
									// giving an array of length n + 1. For example, offset 90
									// appends 0.9, and dividing by 100.0 avoids integer division.
									var resolvedParameterizedValues = new double?[resolvedValues.Length + 1];
									Array.Copy(resolvedValues, 0, resolvedParameterizedValues, 0, resolvedValues.Length);
									resolvedParameterizedValues[resolvedValues.Length] = aggregateOffset / 100.0;
									aggregate = ExpressionFunctions.Percentile(resolvedParameterizedValues);
									isValueIndexBased = false;
									break;
								default:
									throw new ArgumentOutOfRangeException(nameof(aggregateFunction), "Unexpected aggregate function = " + aggregateFunction.ToString());
							}

							// The benchmark value is assigned even when the aggregate is null, so
							// callers can receive a null benchmark value alongside benchmark
							// arrays.
							if (canReturnBenchmarkValue)
							{
								benchmarkValue = aggregate;
								benchmarks = uniqueBenchmark;
							}

							// NOTE: We prefer to recover a value that was aggregated so that it is typed consistently with the aggregated value. This
							//       matters e.g. for Max(DateTime).
							if (aggregate != null)
							{
								var isValueAggregated = false;

								ReportResolverValueType type;
								if (isValueIndexBased)
								{
									if (dataFieldToken0 == displayFieldToken0 && dataFieldRemainder == displayFieldRemainder)
									{
										// NOTE: The data field we use to generate the greatest value (this was computed above with ExpressionFunctions.Max()) is exactly
										//       equal to the data field we generate the display value (i.e. the output of the aggregate function). This is common.
										//
										//       Example:
										//			 Max($Person.BirthDate) and 'Max($Person.BirthDate)'
										//
										//       In this common scenario Max() can just return the maximized data value. The final display value computed below is the same as
										//       the Max(...) value computed above.
										isValueAggregated = true;
									}
									else
									{
										// NOTE: In this case the data field we used to generate the greatest display value (there is exctly one date value that gives the oldest
										//       person because oldest ties are not allowed) is not identical to the expression we use to output that display value.
										//
										//       Example:
										//			 Max($Person.BirthDate) and 'Date($Person.FullName)'

										var i = Array.IndexOf(resolvedValues, aggregate);
										// Array.IndexOf returns the first equal element, so ties
										// go to the earliest item. When a match is found, the
										// display field resolved at that item is returned
										// directly. When no element equals the aggregate, the code
										// falls through to the raw double below.
										if (i >= 0)
										{
											return ResolveValue_Scalar(breakdownType, displayFieldToken0, displayFieldRemainder, out value, out _, out _, benchmarkSetId, storeLevel, indexes[i], out benchmarkContext);
										}
									}
								}
								// By default the raw double is returned. It is converted back only
								// when the data and display fields match and the element type is
								// Int32 or DateTime; for example, Max over Int32 [3, 7] gives 7.0
								// and then int 7.
								value = aggregate.Value;
								type = ReportResolverValueType.Double;
								if (isValueAggregated)
								{
									// NOTE: Using elementType requires knowing that the aggregate function always came from the elementType domain, or in
									//       mathematical terms, that the function operates within the elementType set. i.e. Min() of a bunch of ints gives an
									//       int, Max() of a bunch of dates give a date. It doesn't work for this function: Mode().
									switch (elementType)
									{
										case ReportResolverValueType.Int32:
											// checked makes any value outside the int range throw
											// OverflowException instead of wrapping.
											value = checked((int)aggregate.Value);
											type = ReportResolverValueType.Int32;
											break;
										case ReportResolverValueType.DateTime:
											// This reverses the ExpressionValue date-to-number
											// encoding used when the values were collected, so Max
											// of dates returns a DateTime.
											value = ExpressionValue.Create((double)aggregate).AsNullableDate().Value;
											type = ReportResolverValueType.DateTime;
											break;
									}
								}

								return type;
							}
						}
					}
					break;
			}

			// Every break reaches this tail: an out-of-range Nth position, an exhausted NonNull
			// scan, inconsistent types, a parameterized function with no values, or a null
			// aggregate.
			value = null;
			return ReportResolverValueType.None;
		}

		#region Utility

		/// <summary>
		/// Searches linearly with an ordinal, case-sensitive comparison and returns the first
		/// matching index, or -1 when the key is absent or the array is empty.
		/// </summary>
		private static int FindDataBindingItemByKey(ReportBindingItem[] items, string key)
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (string.Equals(items[i].Key, key, StringComparison.Ordinal))
					return i;
			}
			return -1;
		}

		#endregion
	}
}
