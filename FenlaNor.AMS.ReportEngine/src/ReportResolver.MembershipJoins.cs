/*
 * Decides, for the item each from/to accessor currently points at, whether a report breakdown join
 * holds between them: by overlapping value ranges, by group membership, by role membership, by
 * role, or by a person taking part in a match. Each IsMatch reads the current records of both
 * accessors, checks one candidate field at a time and stops early through the shared
 * _allFieldsMustMatch rule: when it is true the first failure decides, when it is false the first
 * success decides. The person-based joins can also filter each person through a parsed condition
 * evaluated on a person name table whose ItemIndex is moved per person. The membership joins
 * return null from GetMatchingToItemIndexes. BreakdownJoinMatchPerson instead precomputes, in its
 * constructor, a map from person id to every to-item index, so the set of matching to items can be
 * looked up directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.GameAnalysis.EventRef;
using FenlaNor.AMS.Layouts;
using DalneTor.GameAnalysis;

namespace FenlaNor.AMS.ReportEngine {
	public sealed partial class ReportResolver : IReportResolver {
		private sealed partial class BreakdownJoinFieldEqualsRangeByKey : IBreakdownJoin {
			/// <summary>
			/// Collects every complete lo/hi range from the from item and from the to item, then
			/// tests each from range against each to range for overlap. A pair whose lo or hi value
			/// is null is dropped, and the arrays are filled from the front, so only the first
			/// count entries are valid. The hi index and key arrays are read with the same position
			/// i as the lo arrays, so they must be at least as long.
			/// </summary>
			private Boolean IsMatch<T>(Func<RecordData, Int32, T> getValueFromRecordData, Func<ExpressionValue, T?> getValueFromExpressionValue) where T : struct, IComparable<T> {
				T[] fromFieldLoValues = new T[_fromFieldLoIndexes.Length];
				T[] fromFieldHiValues = new T[_fromFieldLoIndexes.Length];
				Int32 fromFieldValueCount = 0;
				for(Int32 i = 0; i < _fromFieldLoIndexes.Length; i++) {
					T? fromFieldLoValue = GetOneValue<T>(_fromItemAccessor, _fromFieldLoIndexes[i], _fromLoKeys[i], getValueFromRecordData, getValueFromExpressionValue);
					if(fromFieldLoValue != null) {
						T? fromFieldHiValue = GetOneValue<T>(_fromItemAccessor, _fromFieldHiIndexes[i], _fromHiKeys[i], getValueFromRecordData, getValueFromExpressionValue);
						if(fromFieldHiValue != null) {
							fromFieldLoValues[fromFieldValueCount] = fromFieldLoValue.Value;
							fromFieldHiValues[fromFieldValueCount] = fromFieldHiValue.Value;
							fromFieldValueCount++;
						}
					}
				}
				// With no complete from range there is nothing to compare, so the join fails
				// whatever _allFieldsMustMatch says.
				if(fromFieldValueCount == 0) {
					return false;
				}

				T[] toFieldLoValues = new T[_toFieldLoIndexes.Length];
				T[] toFieldHiValues = new T[_toFieldLoIndexes.Length];
				Int32 toFieldValueCount = 0;
				for(Int32 i = 0; i < _toFieldLoIndexes.Length; i++) {
					T? toFieldLoValue = GetOneValue<T>(_toItemAccessor, _toFieldLoIndexes[i], _toLoKeys[i], getValueFromRecordData, getValueFromExpressionValue);
					if(toFieldLoValue != null) {
						T? toFieldHiValue = GetOneValue<T>(_toItemAccessor, _toFieldHiIndexes[i], _toHiKeys[i], getValueFromRecordData, getValueFromExpressionValue);
						if(toFieldHiValue != null) {
							toFieldLoValues[toFieldValueCount] = toFieldLoValue.Value;
							toFieldHiValues[toFieldValueCount] = toFieldHiValue.Value;
							toFieldValueCount++;
						}
					}
				}
				if(toFieldValueCount == 0) {
					return false;
				}

				// Two closed ranges overlap when each low end is not above the other's high end.
				// For example, from [3,7] and to [5,9] give 3 <= 9 and 5 <= 7, which is a match,
				// while from [3,4] and to [5,9] fail on 5 <= 4. Every complete from range is
				// paired with every complete to range.
				for(Int32 i = 0; i < fromFieldValueCount; i++) {
					for(Int32 j = 0; j < toFieldValueCount; j++) {
						Boolean isMatch = fromFieldLoValues[i].CompareTo(toFieldHiValues[j]) <= 0 && toFieldLoValues[j].CompareTo(fromFieldHiValues[i]) <= 0;
						// An "all" join returns false at the first non-overlapping pair. An "any"
						// join returns true at the first overlapping pair.
						if(isMatch != _allFieldsMustMatch) {
							return isMatch;
						}
					}
				}
				// Reached only when no pair decided early: an "all" join where every pair
				// overlapped (true), or an "any" join where none did (false).
				return _allFieldsMustMatch;
			}

			/// <summary>
			/// A non-negative fieldIndex reads the value straight from the current record. A
			/// negative one evaluates the named key through the accessor's name table, which may
			/// give null.
			/// </summary>
			private static T? GetOneValue<T>(StoreLevelAccessor itemAccessor, Int32 fieldIndex, String key, Func<RecordData, Int32, T> getValueFromRecordData, Func<ExpressionValue, T?> getValueFromExpressionValue) where T : struct {
				return fieldIndex >= 0 ? getValueFromRecordData(itemAccessor.ItemRecordData, fieldIndex) : getValueFromExpressionValue(itemAccessor.NameTable.GetValue(key));
			}

			private static readonly Benchmark[] _benchmarksUnused = new Benchmark[0];
		}

		/// <summary>
		/// Joins a group-membership item to another item by person id. The check covers the date
		/// range taken from the other item, or from fixed dates.
		/// </summary>
		private sealed class BreakdownJoinGroupMembershipByPersonId : IBreakdownJoin {
			private readonly StoreLevel _storeLevel;
			private readonly StoreLevelAccessor _groupItemAccessor;
			private readonly StoreLevelAccessor _otherItemAccessor;
			private readonly Boolean _allFieldsMustMatch;
			private readonly Int32[] _personIdFieldIndexes;
			private readonly String[] _personIdFieldKeys;
			private readonly Int32 _dateFromFieldIndex;
			private readonly DateTime? _dateFrom;
			private readonly Int32 _dateToFieldIndex;
			private readonly DateTime? _dateTo;
			private readonly ReportBreakdownConditionParsed _personCondition;
			/// <summary>
			/// Set only when a person condition exists. When false, no person name table is
			/// created, and IsMatch must fail before touching it.
			/// </summary>
			private readonly Boolean _personConditionAnyPersonsInStoreLevel;
			private readonly StoreLevelNameTable _personConditionNameTable;

			public BreakdownJoinGroupMembershipByPersonId(StoreLevel storeLevel, StoreLevelAccessor fromItemAccessor, StoreLevelAccessor toItemAccessor, Boolean allFieldsMustMatch,
					Boolean groupFieldIsFrom, Int32[] personIdFieldIndexes, String[] personIdFieldKeys, Int32 dateFromFieldIndex, DateTime? dateFrom, Int32 dateToFieldIndex,
					DateTime? dateTo, ReportBreakdownConditionParsed personCondition) {
				_storeLevel = storeLevel;
				// The caller may place the group side on either the from or the to accessor.
				// Normalising here lets IsMatch always read the membership index from
				// _groupItemAccessor and the person ids and dates from _otherItemAccessor.
				if(groupFieldIsFrom) {
					_groupItemAccessor = fromItemAccessor;
					_otherItemAccessor = toItemAccessor;
				} else {
					_groupItemAccessor = toItemAccessor;
					_otherItemAccessor = fromItemAccessor;
				}
				_allFieldsMustMatch = allFieldsMustMatch;
				_personIdFieldIndexes = personIdFieldIndexes;
				_personIdFieldKeys = personIdFieldKeys;
				_dateFromFieldIndex = dateFromFieldIndex;
				_dateFrom = dateFrom;
				_dateToFieldIndex = dateToFieldIndex;
				_dateTo = dateTo;
				_personCondition = personCondition;
				// The person name table is built once per join and reused for every person
				// checked. WithinItem caching lets it be repositioned without clearing.
				if(_personCondition != null) {
					_personConditionAnyPersonsInStoreLevel = _storeLevel.GetItemCountByType(ReportBreakdownType.Person) > 0;
					if(_personConditionAnyPersonsInStoreLevel) {
						// Note that this nameTable is for *person* indexes, not *groupMembership* indexes, since it is only used to evaluate the _personCondition
						_personConditionNameTable = StoreLevelNameTable.CreateForStoreLevel(ReportBreakdownType.Person, storeLevel, StoreLevelNameTableCacheMode.WithinItem);
					}
				}
			}

			/// <summary>
			/// No precomputed set is offered, so matching has to go through IsMatch on each item
			/// pair.
			/// </summary>
			public ISet<Int32> GetMatchingToItemIndexes() {
				return null;
			}

			public Boolean IsMatch() {
				// With no person id fields configured there is nothing to test, so even an "all"
				// join fails rather than passing vacuously.
				if(_personIdFieldIndexes.Length == 0) {
					return false;
				}
				// A condition with no persons in the store level can never hold. This guard also
				// keeps _personConditionNameTable, which is null in that case, from being used
				// below.
				if(_personCondition != null && ! _personConditionAnyPersonsInStoreLevel) {
					return false;
				}
				Int32 groupMembershipIndex = _groupItemAccessor.ItemIndex;
				RecordData otherItem = _otherItemAccessor.ItemRecordData; // could be any breakdownType where we need to set a Date for the beginning or ending range.
				// Dates are resolved once, before the loop, so every person id is checked against
				// the same range.
				DateTime dateFrom = ResolveDate(_dateFromFieldIndex, _dateFrom, otherItem);
				DateTime dateTo = ResolveDate(_dateToFieldIndex, _dateTo, otherItem);

				for(Int32 i = 0; i < _personIdFieldIndexes.Length; i++) {
					Int32 personId;
					Boolean found;
					// A non-negative index is a record column and always yields an id. A negative
					// one means the id comes from evaluating _personIdFieldKeys[i], and a null
					// result counts as not found, with 0 only as a placeholder.
					if(_personIdFieldIndexes[i] >= 0) {
						personId = otherItem.GetInt32(_personIdFieldIndexes[i]);
						found = true;
					} else {
						Int32? personIdNullable = GetNullableInt32FromExpressionValue(_otherItemAccessor.NameTable.GetValue(_personIdFieldKeys[i]));
						found = personIdNullable != null;
						personId = personIdNullable ?? 0;
					}
					if(found && _personCondition != null) {
						// need the person's RecordData to be available to evaluate _personCondition, so get _personConditionNameTable for that person.
						Int32 personIndex = _storeLevel.FindPersonIndex(personId);
						// An id with no person record cannot satisfy the condition, so it counts
						// as not found.
						if(personIndex < 0) {
							found = false;
						} else {
							_personConditionNameTable.ItemIndex = personIndex; // Note that the WithinItem cache mode does not need to be cleared when the ItemIndex is changed
							found = _personCondition.IsMatch(_personConditionNameTable);
						}
					}
					if(found) {
						// Only ids that were read and passed the condition are checked against the
						// membership and the date range.
						found = _storeLevel.CheckForGroupMembershipByPersonId(groupMembershipIndex, personId, dateFrom, dateTo);
					}
					// With _allFieldsMustMatch true, the first missing person returns false. With
					// it false, the first found person returns true. Otherwise the loop goes on to
					// the next field.
					if(found != _allFieldsMustMatch) {
						return found;
					}
				}
				return _allFieldsMustMatch;
			}

			/// <summary>
			/// The value is converted through double and cast, which truncates toward zero; for
			/// example 12.9 becomes 12. A null value stays null.
			/// </summary>
			private static Int32? GetNullableInt32FromExpressionValue(ExpressionValue expressionValue) {
				Double? value = expressionValue.AsNullableDouble();
				return value == null ? null : (Int32)value.Value;
			}

			/// <summary>
			/// A fixed date wins over the field. With no fixed date and a negative index, the
			/// result is FP.UnknownDate.
			/// </summary>
			private static DateTime ResolveDate(Int32 fieldIndex, DateTime? date, RecordData otherItem) {
				if(date != null) {
					return date.Value;
				}
				DateTime result = FP.UnknownDate;
				if(fieldIndex >= 0) {
					result = otherItem.GetDateTime(fieldIndex);
				}
				return result;
			}
		}

		/// <summary>
		/// Like the group-by-person join, but it matches the group membership against
		/// role-membership ids read from the other item.
		/// </summary>
		private sealed class BreakdownJoinGroupMembershipByRoleMembershipId : IBreakdownJoin {
			private readonly StoreLevel _storeLevel;
			private readonly StoreLevelAccessor _groupItemAccessor;
			private readonly StoreLevelAccessor _otherItemAccessor;
			private readonly Boolean _allFieldsMustMatch;
			private readonly Int32[] _roleMembershipIdFieldIndexes;
			private readonly Int32 _dateFromFieldIndex;
			private readonly DateTime? _dateFrom;
			private readonly Int32 _dateToFieldIndex;
			private readonly DateTime? _dateTo;

			public BreakdownJoinGroupMembershipByRoleMembershipId(StoreLevel storeLevel, StoreLevelAccessor fromItemAccessor, StoreLevelAccessor toItemAccessor, Boolean allFieldsMustMatch,
					Boolean groupFieldIsFrom, Int32[] roleMembershipIdFieldIndexes, Int32 dateFromFieldIndex, DateTime? dateFrom, Int32 dateToFieldIndex, DateTime? dateTo) {
				_storeLevel = storeLevel;
				if(groupFieldIsFrom) {
					_groupItemAccessor = fromItemAccessor;
					_otherItemAccessor = toItemAccessor;
				} else {
					_groupItemAccessor = toItemAccessor;
					_otherItemAccessor = fromItemAccessor;
				}
				_allFieldsMustMatch = allFieldsMustMatch;
				_roleMembershipIdFieldIndexes = roleMembershipIdFieldIndexes;
				_dateFromFieldIndex = dateFromFieldIndex;
				_dateFrom = dateFrom;
				_dateToFieldIndex = dateToFieldIndex;
				_dateTo = dateTo;
			}

			public ISet<Int32> GetMatchingToItemIndexes() {
				return null;
			}

			public Boolean IsMatch() {
				if(_roleMembershipIdFieldIndexes.Length == 0) {
					return false;
				}
				Int32 groupMembershipIndex = _groupItemAccessor.ItemIndex;
				RecordData otherItem = _otherItemAccessor.ItemRecordData; // could be any breakdownType where we need to set a Date for the beginning or ending range.
				DateTime dateFrom = ResolveDate(_dateFromFieldIndex, _dateFrom, otherItem);
				DateTime dateTo = ResolveDate(_dateToFieldIndex, _dateTo, otherItem);

				for(Int32 i = 0; i < _roleMembershipIdFieldIndexes.Length; i++) {
					// Ids are read only from record columns, with no key fallback, so every
					// configured index has to be a valid column.
					Int32 roleMembershipId = otherItem.GetInt32(_roleMembershipIdFieldIndexes[i]);
					Boolean found = _storeLevel.CheckForGroupMembershipByRoleMembershipId(groupMembershipIndex, roleMembershipId, dateFrom, dateTo);
					if(found != _allFieldsMustMatch) {
						return found;
					}
				}
				return _allFieldsMustMatch;
			}

			private static DateTime ResolveDate(Int32 fieldIndex, DateTime? date, RecordData otherItem) {
				if(date != null) {
					return date.Value;
				}
				DateTime result = FP.UnknownDate;
				if(fieldIndex >= 0) {
					result = otherItem.GetDateTime(fieldIndex);
				}
				return result;
			}
		}

		/// <summary>
		/// Joins a role-member item to another item. Each person id from the other item has to pass
		/// the optional person condition, and then the membership built from the role member's ids
		/// must hold for that person over the resolved date range.
		/// </summary>
		private sealed class BreakdownJoinRoleMembershipByPersonId : IBreakdownJoin {
			private readonly StoreLevel _storeLevel;
			private readonly StoreLevelAccessor _roleMemberItemAccessor;
			private readonly StoreLevelAccessor _otherItemAccessor;
			private readonly Boolean _allFieldsMustMatch;
			private readonly Int32[] _personIdFieldIndexes;
			private readonly String[] _personIdFieldKeys;
			private readonly Int32[] _roleMembershipIdFieldIndexes;
			private readonly Int32 _dateFromFieldIndex;
			private readonly DateTime? _dateFrom;
			private readonly Int32 _dateToFieldIndex;
			private readonly DateTime? _dateTo;
			private readonly ReportBreakdownConditionParsed _personCondition;
			private readonly Boolean _personConditionAnyPersonsInStoreLevel;
			private readonly StoreLevelNameTable _personConditionNameTable;

			public BreakdownJoinRoleMembershipByPersonId(StoreLevel storeLevel, StoreLevelAccessor fromItemAccessor, StoreLevelAccessor toItemAccessor, Boolean allFieldsMustMatch,
					Boolean roleMemberFieldIsFrom, Int32[] personIdFieldIndexes, String[] personIdFieldKeys, Int32[] roleMembershipIdFieldIndexes, Int32 dateFromFieldIndex, DateTime? dateFrom,
					Int32 dateToFieldIndex, DateTime? dateTo, ReportBreakdownConditionParsed personCondition) {
				_storeLevel = storeLevel;
				if(roleMemberFieldIsFrom) {
					_roleMemberItemAccessor = fromItemAccessor;
					_otherItemAccessor = toItemAccessor;
				} else {
					_roleMemberItemAccessor = toItemAccessor;
					_otherItemAccessor = fromItemAccessor;
				}
				_allFieldsMustMatch = allFieldsMustMatch;
				_roleMembershipIdFieldIndexes = roleMembershipIdFieldIndexes;
				_personIdFieldIndexes = personIdFieldIndexes;
				_personIdFieldKeys = personIdFieldKeys;
				_dateFromFieldIndex = dateFromFieldIndex;
				_dateFrom = dateFrom;
				_dateToFieldIndex = dateToFieldIndex;
				_dateTo = dateTo;
				_personCondition = personCondition;
				if(_personCondition != null) {
					_personConditionAnyPersonsInStoreLevel = _storeLevel.GetItemCountByType(ReportBreakdownType.Person) > 0;
					if(_personConditionAnyPersonsInStoreLevel) {
						// Note that this nameTable is for *person* indexes, not *role membership* indexes, since it is only used to evaluate the _personCondition
						_personConditionNameTable = StoreLevelNameTable.CreateForStoreLevel(ReportBreakdownType.Person, storeLevel, StoreLevelNameTableCacheMode.WithinItem);
					}
				}
			}

			public ISet<Int32> GetMatchingToItemIndexes() {
				return null;
			}

			public Boolean IsMatch() {
				if(_personIdFieldIndexes.Length == 0) {
					return false;
				}
				if(_personCondition != null && ! _personConditionAnyPersonsInStoreLevel) {
					return false;
				}
				RecordData otherItem = _otherItemAccessor.ItemRecordData; // could be any breakdownType where we need to set a Date for the beginning or ending range.
				// Role-membership ids come from the role-member side, while person ids and dates
				// come from the other side.
				RecordData roleMemberItem = _roleMemberItemAccessor.ItemRecordData;
				DateTime dateFrom = ResolveDate(_dateFromFieldIndex, _dateFrom, otherItem);
				DateTime dateTo = ResolveDate(_dateToFieldIndex, _dateTo, otherItem);

				for(Int32 i = 0; i < _personIdFieldIndexes.Length; i++) {
					Int32 personId;
					Boolean found;
					if(_personIdFieldIndexes[i] >= 0) {
						personId = otherItem.GetInt32(_personIdFieldIndexes[i]);
						found = true;
					} else {
						Int32? personIdNullable = GetNullableInt32FromExpressionValue(_otherItemAccessor.NameTable.GetValue(_personIdFieldKeys[i]));
						found = personIdNullable != null;
						personId = personIdNullable ?? 0;
					}
					if(found && _personCondition != null) {
						// need the person's RecordData to be available to evaluate _personCondition, so get _personConditionNameTable for that person.
						Int32 personIndex = _storeLevel.FindPersonIndex(personId);
						if(personIndex < 0) {
							found = false;
						} else {
							_personConditionNameTable.ItemIndex = personIndex; // Note that the WithinItem cache mode does not need to be cleared when the ItemIndex is changed
							found = _personCondition.IsMatch(_personConditionNameTable);
						}
					}
					if(found) {
						// Negative indexes in _roleMembershipIdFieldIndexes are skipped and leave
						// found unchanged.
						for(Int32 j = 0; j < _roleMembershipIdFieldIndexes.Length; j++) {
							if(_roleMembershipIdFieldIndexes[j] >= 0) {
								Int32 roleMembershipId = roleMemberItem.GetInt32(_roleMembershipIdFieldIndexes[j]);
								// An id with no role member cannot match, so it sets found to
								// false.
								RoleMember roleMember = _storeLevel.GetRoleMember(roleMembershipId);
								if(roleMember != null) {
									// The role member's own fields are wrapped as a single
									// ReportMembership, so StoreLevel.CheckForMembership tests
									// just this one membership against the person and dates.
									found = StoreLevel.CheckForMembership(new[] { new ReportMembership(roleMember.RoleMembershipId, roleMember.PersonId, roleMember.RoleId, roleMember.RegionId, roleMember.DateStartCentral, roleMember.DateEndCentral) }, personId, roleMember.RoleMembershipId, dateFrom, dateTo);
								} else {
									found = false;
								}
							}
						}
					}
					if(found != _allFieldsMustMatch) {
						return found;
					}
				}

				return _allFieldsMustMatch;
			}

			private static Int32? GetNullableInt32FromExpressionValue(ExpressionValue expressionValue) {
				Double? value = expressionValue.AsNullableDouble();
				return value == null ? null : (Int32)value.Value;
			}

			private static DateTime ResolveDate(Int32 fieldIndex, DateTime? date, RecordData otherItem) {
				if(date != null) {
					return date.Value;
				}
				DateTime result = FP.UnknownDate;
				if(fieldIndex >= 0) {
					result = otherItem.GetDateTime(fieldIndex);
				}
				return result;
			}
		}

		/// <summary>
		/// Joins a role item to another item by person id, with the same id reading, person
		/// condition and date resolution as the group-by-person join.
		/// </summary>
		private sealed class BreakdownJoinRoleByPersonId : IBreakdownJoin {
			private readonly StoreLevel _storeLevel;
			private readonly StoreLevelAccessor _roleItemAccessor;
			private readonly StoreLevelAccessor _otherItemAccessor;
			private readonly Boolean _allFieldsMustMatch;
			private readonly Int32[] _personIdFieldIndexes;
			private readonly String[] _personIdFieldKeys;
			private readonly Int32 _dateFromFieldIndex;
			private readonly DateTime? _dateFrom;
			private readonly Int32 _dateToFieldIndex;
			private readonly DateTime? _dateTo;
			private readonly ReportBreakdownConditionParsed _personCondition;
			private readonly Boolean _personConditionAnyPersonsInStoreLevel;
			private readonly StoreLevelNameTable _personConditionNameTable;

			public BreakdownJoinRoleByPersonId(StoreLevel storeLevel, StoreLevelAccessor fromItemAccessor, StoreLevelAccessor toItemAccessor, Boolean allFieldsMustMatch,
					Boolean roleFieldIsFrom, Int32[] personIdFieldIndexes, String[] personIdFieldKeys, Int32 dateFromFieldIndex, DateTime? dateFrom, Int32 dateToFieldIndex,
					DateTime? dateTo, ReportBreakdownConditionParsed personCondition) {
				_storeLevel = storeLevel;
				if(roleFieldIsFrom) {
					_roleItemAccessor = fromItemAccessor;
					_otherItemAccessor = toItemAccessor;
				} else {
					_roleItemAccessor = toItemAccessor;
					_otherItemAccessor = fromItemAccessor;
				}
				_allFieldsMustMatch = allFieldsMustMatch;
				_personIdFieldIndexes = personIdFieldIndexes;
				_personIdFieldKeys = personIdFieldKeys;
				_dateFromFieldIndex = dateFromFieldIndex;
				_dateFrom = dateFrom;
				_dateToFieldIndex = dateToFieldIndex;
				_dateTo = dateTo;
				_personCondition = personCondition;
				if(_personCondition != null) {
					_personConditionAnyPersonsInStoreLevel = _storeLevel.GetItemCountByType(ReportBreakdownType.Person) > 0;
					if(_personConditionAnyPersonsInStoreLevel) {
						// Note that this nameTable is for *person* indexes, not *role* indexes, since it is only used to evaluate the _personCondition
						_personConditionNameTable = StoreLevelNameTable.CreateForStoreLevel(ReportBreakdownType.Person, storeLevel, StoreLevelNameTableCacheMode.WithinItem);
					}
				}
			}

			public ISet<Int32> GetMatchingToItemIndexes() {
				return null;
			}

			public Boolean IsMatch() {
				if(_personIdFieldIndexes.Length == 0) {
					return false;
				}
				if(_personCondition != null && ! _personConditionAnyPersonsInStoreLevel) {
					return false;
				}
				// This is the role-side accessor's current index, passed to CheckForRoleByPersonId
				// together with each person id.
				Int32 roleMembershipIndex = _roleItemAccessor.ItemIndex;
				RecordData otherItem = _otherItemAccessor.ItemRecordData; // could be any breakdownType where we need to set a Date for the beginning or ending range.
				DateTime dateFrom = ResolveDate(_dateFromFieldIndex, _dateFrom, otherItem);
				DateTime dateTo = ResolveDate(_dateToFieldIndex, _dateTo, otherItem);

				for(Int32 i = 0; i < _personIdFieldIndexes.Length; i++) {
					Int32 personId;
					Boolean found;
					if(_personIdFieldIndexes[i] >= 0) {
						personId = otherItem.GetInt32(_personIdFieldIndexes[i]);
						found = true;
					} else {
						Int32? personIdNullable = GetNullableInt32FromExpressionValue(_otherItemAccessor.NameTable.GetValue(_personIdFieldKeys[i]));
						found = personIdNullable != null;
						personId = personIdNullable ?? 0;
					}
					if(found && _personCondition != null) {
						// need the person's RecordData to be available to evaluate _personCondition, so get _personConditionNameTable for that person.
						Int32 personIndex = _storeLevel.FindPersonIndex(personId);
						if(personIndex < 0) {
							found = false;
						} else {
							_personConditionNameTable.ItemIndex = personIndex; // Note that the WithinItem cache mode does not need to be cleared when the ItemIndex is changed
							found = _personCondition.IsMatch(_personConditionNameTable);
						}
					}
					if(found) {
						found = _storeLevel.CheckForRoleByPersonId(roleMembershipIndex, personId, dateFrom, dateTo);
					}
					if(found != _allFieldsMustMatch) {
						return found;
					}
				}
				return _allFieldsMustMatch;
			}

			private static Int32? GetNullableInt32FromExpressionValue(ExpressionValue expressionValue) {
				Double? value = expressionValue.AsNullableDouble();
				return value == null ? null : (Int32)value.Value;
			}

			private static DateTime ResolveDate(Int32 fieldIndex, DateTime? date, RecordData otherItem) {
				if(date != null) {
					return date.Value;
				}
				DateTime result = FP.UnknownDate;
				if(fieldIndex >= 0) {
					result = otherItem.GetDateTime(fieldIndex);
				}
				return result;
			}
		}

		/// <summary>This class joins the current item (match or event) to every person that participated in that item (match or event) based on any of the match's player fields or event's person fields.
		/// </summary>
		private sealed partial class BreakdownJoinMatchPerson : IBreakdownJoin {
			private readonly StoreLevel _storeLevel;
			private readonly StoreLevelAccessor _fromItemAccessor;
			private readonly StoreLevelAccessor _toItemAccessor;
			private readonly Boolean _allFieldsMustMatch;
			private readonly Boolean _matchFieldIsFrom;
			private readonly Int32[] _personIdFieldIndexes;
			private readonly Int32[] _matchFieldIndexes;
			/// <summary>
			/// Maps each person id to the set of to-item indexes whose person ids include it. It is
			/// built once in the constructor from every to item.
			/// </summary>
			private readonly Dictionary<Int32, ISet<Int32>> _personIdToMatchingItemIndexes;

			public BreakdownJoinMatchPerson(StoreLevel storeLevel, StoreLevelAccessor fromItemAccessor, StoreLevelAccessor toItemAccessor, Boolean allFieldsMustMatch,
					Boolean matchFieldIsFrom, Int32[] personIdFieldIndexes, Int32[] matchFieldIndexes) {
				_storeLevel = storeLevel;
				_fromItemAccessor = fromItemAccessor;
				_toItemAccessor = toItemAccessor;
				_allFieldsMustMatch = allFieldsMustMatch;
				_matchFieldIsFrom = matchFieldIsFrom;
				_personIdFieldIndexes = personIdFieldIndexes;
				_matchFieldIndexes = matchFieldIndexes;
				// This call must stay after the field assignments, because it reads _storeLevel,
				// _toItemAccessor, _matchFieldIsFrom and both index arrays.
				_personIdToMatchingItemIndexes = PreparePersonIdToMatchingItemIndexes();
			}

			public Boolean MatchFieldIsFrom {
				get {
					return _matchFieldIsFrom;
				}
			}

			/// <summary>
			/// Inverts the per-item person id sets into a person-to-items index. For example, item
			/// 0 with {5} and item 2 with {5,8} give 5 -&gt; {0,2} and 8 -&gt; {2}. The to side is
			/// the match side exactly when the from side is not, hence the negated flag.
			/// </summary>
			private Dictionary<Int32, ISet<Int32>> PreparePersonIdToMatchingItemIndexes() {
				ISet<Int32>[] allMatchPlayerIds = GetAllItemPersonIds(_storeLevel, _toItemAccessor, ! _matchFieldIsFrom, _personIdFieldIndexes, _matchFieldIndexes);
				Dictionary<Int32, ISet<Int32>> result = new Dictionary<Int32, ISet<Int32>>();
				for(Int32 i = 0; i < allMatchPlayerIds.Length; i++) {
					foreach(Int32 playerId in allMatchPlayerIds[i]) {
						ISet<Int32> matchingPlayerIndexes;
						if(! result.TryGetValue(playerId, out matchingPlayerIndexes)) {
							matchingPlayerIndexes = new HashSet<Int32>();
							result.Add(playerId, matchingPlayerIndexes);
						}
						matchingPlayerIndexes.Add(i);
					}
				}
				return result;
			}

			/// <summary>
			/// Reads the person ids of the current from item and resolves them against the
			/// precomputed map, instead of testing every to item with IsMatch.
			/// </summary>
			public ISet<Int32> GetMatchingToItemIndexes() {
				return GetMatchingIndexes(GetItemPersonIds(_storeLevel, _fromItemAccessor, _matchFieldIsFrom, _personIdFieldIndexes, _matchFieldIndexes), _personIdToMatchingItemIndexes, _allFieldsMustMatch);
			}

			/// <summary>
			/// The first known value seeds the result, and later values intersect it ("all") or
			/// extend it ("any"). Values missing from the map are skipped. For example, ids {5,8}
			/// with 5 -&gt; {0,2} and 8 -&gt; {2,3} give {2} for "all" and {0,2,3} for "any".
			/// </summary>
			private static ISet<Int32> GetMatchingIndexes<T>(HashSet<T> parentItemValues, Dictionary<T, ISet<Int32>> valueToMatchingItemIndexes, Boolean allFieldsMustMatch) {
				HashSet<Int32> result = null;
				foreach(T value in parentItemValues) {
					ISet<Int32> matchingItemIndexes;
					if(valueToMatchingItemIndexes.TryGetValue(value, out matchingItemIndexes)) {
						if(result == null) {
							result = new HashSet<Int32>(matchingItemIndexes);
						} else if(allFieldsMustMatch) {
							result.IntersectWith(matchingItemIndexes);
						} else {
							result.UnionWith(matchingItemIndexes);
						}
					}
				}
				// When no value is in the map, an empty set is returned rather than null.
				if(result == null) {
					result = new HashSet<Int32>();
				}
				return result;
			}

			/// <summary>
			/// Checks, field by field, whether a person id from the non-match item takes part in
			/// the current match, using the same early exit rule as the other joins.
			/// </summary>
			public Boolean IsMatch() {
				if(_personIdFieldIndexes.Length == 0) {
					return false;
				}
				Int32 matchIndex;
				RecordData otherItem;
				// The match index always comes from the match-side accessor, and the person ids
				// from the record on the other side.
				if(_matchFieldIsFrom) {
					matchIndex = _fromItemAccessor.ItemIndex;
					otherItem = _toItemAccessor.ItemRecordData;
				} else {
					matchIndex = _toItemAccessor.ItemIndex;
					otherItem = _fromItemAccessor.ItemRecordData;
				}
				for(Int32 i = 0; i < _personIdFieldIndexes.Length; i++) {
					Int32 recordFieldIndex = _personIdFieldIndexes[i];
					Int32 personId = otherItem.GetInt32(recordFieldIndex);
					Boolean found;
					// Ids that are zero, negative or equal to FP.UnknownId never match.
					if(personId <= 0 || personId == FP.UnknownId) {
						found = false;
					} else {
						// With no explicit match fields, the person field index itself picks what
						// to search. Any index not listed below falls back to the match's player
						// ids.
						if(_matchFieldIndexes == null) {
							switch(recordFieldIndex) {
							case 161: // coaches
								Match match = _storeLevel.GetMatchByIndex(matchIndex);
								found = match.GetCoachId(0) == personId || match.GetCoachId(1) == personId;
								break;
							case 162: // officials
								found = Array.IndexOf(_storeLevel.GetMatchByIndex(matchIndex).GetAllOfficialIds(), personId) >= 0;
								break;
							case 163: // curators
								Match match2 = _storeLevel.GetMatchByIndex(matchIndex);
								found = match2.CuratorId == personId || match2.CoderId == personId || match2.ReviewerId == personId;
								break;
							default:
								found = _storeLevel.GetMatchPlayerIds(matchIndex).Contains(personId);
								break;
							}
						} else {
							// Each configured match column is compared with the person id, and any
							// single equal column is enough.
							found = false;
							Match match = _storeLevel.GetMatchByIndex(matchIndex);
							for(Int32 j = 0; j < _matchFieldIndexes.Length; j++) {
								Int32 matchFieldIndex = _matchFieldIndexes[j];
								found |= personId == match.RecordData.GetInt32(matchFieldIndex);
							}
						}
					}
					if(found != _allFieldsMustMatch) {
						return found;
					}
				}
				return _allFieldsMustMatch;
			}

			/// <summary>
			/// Gathers the person ids of every item in the accessor, in index order, so that array
			/// position i is item index i.
			/// </summary>
			private static ISet<Int32>[] GetAllItemPersonIds(StoreLevel storeLevel, StoreLevelAccessor itemAccessor, Boolean useMatchField, Int32[] personIdFieldIndexes, Int32[] matchFieldIndexes) {
				Int32 matchCount = itemAccessor.ItemCount;
				if(matchCount == 0) {
					// An empty level gives an empty array, so the map built from it is also empty.
					return new HashSet<Int32>[] { };
				}
				Int32 matchIndex = itemAccessor.ItemIndex;
				ISet<Int32>[] result = new ISet<Int32>[matchCount];
				for(Int32 i = 0; i < matchCount; i++) {
					// The accessor's shared cursor is moved to each item in turn, then put back to
					// the saved index after the loop. Other code using the same accessor sees it
					// unchanged once this returns.
					itemAccessor.ItemIndex = i;
					result[i] = GetItemPersonIds(storeLevel, itemAccessor, useMatchField, personIdFieldIndexes, matchFieldIndexes);
				}
				itemAccessor.ItemIndex = matchIndex;
				return result;
			}
		}
	}
}
