/*
 * Implements equality and range-overlap joins between a from-level item and to-level items of a
 * report breakdown, as four IBreakdownJoin variants. Each join compares values read from the from
 * accessor's current item with values of the to accessor's items. In all-must-match mode every
 * from value must find a partner; otherwise one match is enough. The two equality joins can also
 * answer in bulk: they walk the to accessor over all its items to map each value to the set of
 * to-item indexes holding it, then combine those sets for the current from item by intersection or
 * union. The key-based equality join falls back to the accessor's NameTable when a field index is
 * negative, and both key-based joins compare DateTime values by date only.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
   public sealed partial class ReportResolver : IReportResolver
   {
      /// <summary>
      /// Implements the old style breakdown join where the join was specified by field indexes with
      /// only = comparisons.
      /// </summary>
      private sealed partial class BreakdownJoinFieldEqualsByFieldIndexes : IBreakdownJoin
      {
         /// <summary>
         /// Builds an inverted index over all to-level items, mapping each value to the indexes of
         /// the items that hold it in any of the to fields. For example, item 0 with values {1, 2}
         /// and item 1 with {2} give 1 -&gt; {0} and 2 -&gt; {0, 1}. The sets are keyed by item
         /// position, so they stay valid only while the to level keeps the same items in the same
         /// order.
         /// </summary>
         private Dictionary<T, ISet<int>> PrepareValueToMatchingChildIndexes<T>(
            Func<RecordData, int, T> getValueFromRecordData)
         where T : struct
         {
            // Moves the to accessor through every item and restores its position afterwards, so
            // the caller's current to item is unchanged.
            var allItemValues = GetAllItemValues(_toItemAccessor, 
               _toFieldIndexes,
               getValueFromRecordData);

            var valueToMatchingItemIndexes = new Dictionary<T, ISet<int>>();

            for (int i = 0; i < allItemValues.Length; ++i)
            {
               var itemValues = allItemValues[i];
               foreach (T value in itemValues)
               {
                  ISet<int> itemIndexes;
                  if (!valueToMatchingItemIndexes.TryGetValue(value, out itemIndexes))
                  {
                     itemIndexes = new HashSet<int>();
                     valueToMatchingItemIndexes.Add(value, itemIndexes);
                  }
                  // A value that appears in several to fields of one item still adds the index
                  // only once, because both the item's values and the index set are sets.
                  itemIndexes.Add(i);
               }
            }

            return valueToMatchingItemIndexes;
         }

         /// <summary>
         /// Chooses the prebuilt map that matches the join's field type. String goes through the
         /// unconstrained path because a reference type cannot satisfy the struct constraint on the
         /// Int32 and DateTime path. Any other type throws, so the type must be one of these three.
         /// </summary>
         public ISet<int> GetMatchingToItemIndexes()
         {
            switch (_fieldType)
            {
               case FieldType.Int32:
                  return GetMatchingIndexes<int>(
                     GetInt32FromRecordData,
                     _int32ValueToMatchingItemIndexes);
               case FieldType.DateTime:
                  return GetMatchingIndexes<DateTime>(
                     GetDateTimeFromRecordData,
                     _dateTimeValueToMatchingItemIndexes);
               case FieldType.String:
                  return GetMatchingIndexesNullable<string>(
                     GetStringFromRecordData,
                     _stringValueToMatchingItemIndexes);
               default:
                  throw new InvalidOperationException("Unexpected field type = " + _fieldType.ToString());
            }
         }

         /// <summary>
         /// Same lookup as the struct overload, but without the struct constraint, so it can serve
         /// string values read from the from item's fields.
         /// </summary>
         private ISet<int> GetMatchingIndexesNullable<T>(
            Func<RecordData, int, T> getValueFromRecordData,
            Dictionary<T, ISet<int>> valueToMatchingItemIndexes)
         {
            return GetMatchingIndexes(GetItemNullableValues(
                  _fromItemAccessor.ItemRecordData,
                  _fromFieldIndexes,
                  getValueFromRecordData),
                valueToMatchingItemIndexes,
                _allFieldsMustMatch);

         }

         /// <summary>
         /// Collects the distinct values of the current from item across all from fields and
         /// resolves them against the to-side map.
         /// </summary>
         private ISet<int> GetMatchingIndexes<T>(
            Func<RecordData, int, T> getValueFromRecordData,
            Dictionary<T, ISet<int>> valueToMatchingItemIndexes)
            where T : struct
         {
            return GetMatchingIndexes(GetItemValues(
               _fromItemAccessor.ItemRecordData,
               _fromFieldIndexes,
               getValueFromRecordData),
               valueToMatchingItemIndexes,
               _allFieldsMustMatch);
         }

         private static ISet<int> GetMatchingIndexes<T>(
            HashSet<T> parentItemValues,
            Dictionary<T, ISet<int>> valueToMatchingItemIndexes,
            bool allFieldsMustMatch)
         {
            // Null means that no parent value has been found in the map yet. This keeps "nothing
            // seen" apart from an intersection that has become empty.
            HashSet<int> matchingIndexes = null;

            // Each parent value is handled once because the values are kept in a set. In
            // all-must-match mode a value with no entry in the map leaves no item that can match,
            // so the result is empty. For example, parent {1, 2} with 1 -> {0, 3} and no entry
            // for 2 gives {}. In any-match mode values with no entry are skipped.
            foreach (T parentItemValue in parentItemValues)
            {
               if (allFieldsMustMatch && !valueToMatchingItemIndexes.ContainsKey(parentItemValue))
                  return new HashSet<int>();

               ISet<int> itemIndexes;
               if (valueToMatchingItemIndexes.TryGetValue(parentItemValue, out itemIndexes))
               {
                  if (matchingIndexes == null)
                  {
                     // Copies the set instead of using it directly, because the later
                     // IntersectWith or UnionWith would otherwise change the shared map entry for
                     // every later lookup. For example, with 1 -> {0, 3} and 2 -> {3, 5},
                     // all-must-match gives {3} and any-match gives {0, 3, 5}.
                     matchingIndexes = new HashSet<int>(itemIndexes);
                  }
                  else
                  {
                     if (allFieldsMustMatch)
                        matchingIndexes.IntersectWith(itemIndexes);
                     else
                        matchingIndexes.UnionWith(itemIndexes);
                  }

               }
            }

            // An empty parent set, or a set whose values all miss the map in any-match mode,
            // returns an empty set rather than null.
            if (matchingIndexes == null)
               matchingIndexes = new HashSet<int>();

            return matchingIndexes;
         }

         /// <summary>
         /// Counterpart of GetAllItemValues without the struct constraint. It positions the
         /// accessor on each item and restores the original index afterwards.
         /// </summary>
         private static HashSet<T>[] GetAllNullableItemValues<T>(
            StoreLevelAccessor itemAccessor,
            int[] fieldIndexes,
            Func<RecordData, int, T> getValueFromRecordData)
         {
            var itemCount = itemAccessor.ItemCount;

            // With no items there is nothing to index, and the accessor is left untouched.
            if (itemCount == 0)
               return new HashSet<T>[0];

            // Saved so that iterating over every item does not leave the accessor on the last one.
            var originalItemIndex = itemAccessor.ItemIndex;

            var allItemValues = new HashSet<T>[itemCount];

            for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
            {
               itemAccessor.ItemIndex = itemIndex;

               allItemValues[itemIndex] = GetItemNullableValues(
                  itemAccessor.ItemRecordData,
                  fieldIndexes,
                  getValueFromRecordData);
            }

            itemAccessor.ItemIndex = originalItemIndex;

            return allItemValues;
         }
         /// <summary>
         /// Returns one value set per to item, in item order, so that array position i is the item
         /// index stored in the map.
         /// </summary>
         private static HashSet<T>[] GetAllItemValues<T>(
            StoreLevelAccessor itemAccessor,
            int[] fieldIndexes,
            Func<RecordData, int, T> getValueFromRecordData)
            where T : struct
         {
            var itemCount = itemAccessor.ItemCount;

            if (itemCount == 0)
               return new HashSet<T>[0];

            var originalItemIndex = itemAccessor.ItemIndex;

            var allItemValues = new HashSet<T>[itemCount];

            for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
            {
               itemAccessor.ItemIndex = itemIndex;

               allItemValues[itemIndex] = GetItemValues(
                  itemAccessor.ItemRecordData,
                  fieldIndexes,
                  getValueFromRecordData);
            }

            itemAccessor.ItemIndex = originalItemIndex;

            return allItemValues;
         }
         /// <summary>
         /// Reads the value of each listed field from one record into a set, so repeated values
         /// collapse: fields holding 5, 5 and 7 give {5, 7}. No struct constraint applies, so this
         /// also serves string values.
         /// </summary>
         private static HashSet<T> GetItemNullableValues<T>(
            RecordData itemRecordData,
            int[] fieldIndexes,
            Func<RecordData, int, T> getValueFromRecordData)
         {
            var results = new HashSet<T>();

            for (int i = 0; i < fieldIndexes.Length; ++i)
               results.Add(getValueFromRecordData(
                  itemRecordData,
                  fieldIndexes[i]));

            return results;
         }

         /// <summary>
         /// Struct-constrained version of the same field read, used for Int32 and DateTime.
         /// </summary>
         private static HashSet<T> GetItemValues<T>(
            RecordData itemRecordData,
            int[] fieldIndexes,
            Func<RecordData, int, T> getValueFromRecordData)
            where T : struct
         {
            var results = new HashSet<T>();

            for (int i = 0; i < fieldIndexes.Length; ++i)
               results.Add(getValueFromRecordData(
                  itemRecordData,
                  fieldIndexes[i]));

            return results;
         }

         private static Int32 GetInt32FromRecordData(RecordData recordData, Int32 fieldIndex)
         {
            return recordData.GetInt32(fieldIndex);
         }

         private static String GetStringFromRecordData(RecordData recordData, Int32 fieldIndex)
         {
            return recordData.GetString(fieldIndex);
         }

         private static DateTime GetDateTimeFromRecordData(RecordData recordData, Int32 fieldIndex)
         {
            return recordData.GetDateTime(fieldIndex);
         }

         /// <summary>
         /// Decides whether the from accessor's current item matches the to accessor's current
         /// item. Each from field is compared with every to field. In all-must-match mode the first
         /// from value without a partner returns false; in any-match mode the first from value with
         /// a partner returns true.
         /// </summary>
         public bool IsMatch()
         {
            // An empty field list on either side never matches, whatever the mode.
            if (_fromFieldIndexes.Length == 0)
               return false;

            if (_toFieldIndexes.Length == 0)
               return false;

            var fromItemRecordData = _fromItemAccessor.ItemRecordData;
            var toItemRecordData = _toItemAccessor.ItemRecordData;

            for (var fromIndex = 0; fromIndex < _fromFieldIndexes.Length; ++fromIndex)
            {
               bool isMatchForThisFromIndex = false;
               switch (_fieldType)
               {
                  case FieldType.Int32:
                     {
                        Int32 fromValue = fromItemRecordData.GetInt32(_fromFieldIndexes[fromIndex]);

                        for (var toIndex = 0; toIndex < _toFieldIndexes.Length; ++toIndex)
                        {
                           if (fromValue == toItemRecordData.GetInt32(_toFieldIndexes[toIndex]))
                           {
                              isMatchForThisFromIndex = true;
                              break;
                           }
                        }
                     }
                     break;
                  case FieldType.DateTime:
                     {
                        DateTime fromValue = fromItemRecordData.GetDateTime(_fromFieldIndexes[fromIndex]);

                        for (var toIndex = 0; toIndex < _toFieldIndexes.Length; ++toIndex)
                        {
                           if (fromValue == toItemRecordData.GetDateTime(_toFieldIndexes[toIndex]))
                           {
                              isMatchForThisFromIndex = true;
                              break;
                           }
                        }
                     }
                     break;
                  case FieldType.String:
                     {
                        String fromValue = fromItemRecordData.GetString(_fromFieldIndexes[fromIndex]);

                        for (var toIndex = 0; toIndex < _toFieldIndexes.Length; ++toIndex)
                        {
                           // The string == operator compares by value using ordinal,
                           // case-sensitive rules, so "A" and "a" do not match.
                           if (fromValue == toItemRecordData.GetString(_toFieldIndexes[toIndex]))
                           {
                              isMatchForThisFromIndex = true;
                              break;
                           }
                        }
                     }
                     break;
                  default:
                     throw new InvalidOperationException("Unexpected field type = " + _fieldType.ToString());
               }

               // A from value whose result differs from the mode settles the answer. For example,
               // with from {1, 2} and to {2, 3}: all-must-match stops at 1 with false, and
               // any-match continues to 2 and returns true.
               if (isMatchForThisFromIndex != _allFieldsMustMatch)
                  return isMatchForThisFromIndex;
            }
            // The loop ended without deciding, so every from value agreed with the mode: all
            // matched (true) or none matched (false).
            return _allFieldsMustMatch;
         }
      }

      /// <summary>
      /// This implements a simple join based on field value. All to-level items with a field
      /// with the value of that key will be included in the match.
      /// </summary>
      private sealed class BreakdownJoinFieldEqualsByKey : IBreakdownJoin
      {
         private readonly StoreLevelAccessor _fromItemAccessor;
         private readonly StoreLevelAccessor _toItemAccessor;
         private readonly bool _allFieldsMustMatch;
         private readonly FieldType _fieldType;
         private readonly int[] _fromFieldIndexes;
         /// <summary>
         /// Parallel to _fromFieldIndexes: keys[i] is read only where _fromFieldIndexes[i] is
         /// negative.
         /// </summary>
         private readonly string[] _fromKeys;
         private readonly int[] _toFieldIndexes;
         private readonly string[] _toKeys;
         /// <summary>
         /// Set once in the constructor, so each IsMatch call goes straight to the typed comparison
         /// without switching on the field type.
         /// </summary>
         private readonly Func<bool> _isMatchDelegate;
         /// <summary>
         /// Only built when the field type is Int32, and null otherwise. The DateTime map below
         /// holds the opposite case.
         /// </summary>
         private readonly Dictionary<Int32, ISet<int>> _int32ValueToMatchingItemIndexes;
         /// <summary>
         /// Keys are dates with the time of day removed, so items on the same day share one entry.
         /// </summary>
         private readonly Dictionary<DateTime, ISet<int>> _dateWithoutTimeValueToMatchingItemIndexes;

         public BreakdownJoinFieldEqualsByKey(
            StoreLevelAccessor fromItemAccessor,
            StoreLevelAccessor toItemAccessor,
            bool allFieldsMustMatch,
            int[] fromFieldIndexes,
            string[] fromKeys,
            int[] toFieldIndexes,
            string[] toKeys,
            FieldType fieldType)
         {
            _fromItemAccessor = fromItemAccessor;
            _toItemAccessor = toItemAccessor;
            _allFieldsMustMatch = allFieldsMustMatch;
            _fieldType = fieldType;

            _fromFieldIndexes = fromFieldIndexes;
            _fromKeys = fromKeys;
            _toFieldIndexes = toFieldIndexes;
            _toKeys = toKeys;

            // The to-side map is built here, eagerly, from the to items present at construction
            // time. String is not supported by this join and throws ArgumentOutOfRangeException.
            switch (fieldType)       
            {
               case FieldType.Int32:
                  _int32ValueToMatchingItemIndexes = PrepareValueToMatchingItemIndexes(
                     GetInt32FromRecordData,
                     GetNullableInt32FromExpressionValue);
                  _isMatchDelegate = IsMatchInt32;
                  break;
               case FieldType.DateTime:
                  _dateWithoutTimeValueToMatchingItemIndexes = PrepareValueToMatchingItemIndexes(
                     GetDateWithoutTimeFromRecordData,
                     GetNullableDateWithoutTimeFromExpressionValue);
                  _isMatchDelegate = IsMatchDateWithoutTime;
                  break;
               default:
                  throw new ArgumentOutOfRangeException("fieldType", "Unexpected field type = " + fieldType.ToString());
        
            }
         }

         /// <summary>
         /// Same inverted index as in the field-index join, but item values may come from NameTable
         /// keys. Keys that resolve to null contribute nothing, so an item may be absent from every
         /// entry.
         /// </summary>
         private Dictionary<T, ISet<int>> PrepareValueToMatchingItemIndexes<T>(
            Func<RecordData, int, T> getValueFromRecordData,
            Func<ExpressionValue, T?> getValueFromExpressionValue)
         where T : struct       
         {
            var allItemValues = GetAllItemValues(_toItemAccessor,
               _toFieldIndexes,
               _toKeys,
               getValueFromRecordData,
               getValueFromExpressionValue);

            var valueToMatchingItemIndexes = new Dictionary<T, ISet<int>>();

            for (int i = 0; i < allItemValues.Length; ++i)
            {
               var itemValues = allItemValues[i];
               foreach (T value in itemValues)
               {
                  ISet<int> itemIndexes;
                  if (!valueToMatchingItemIndexes.TryGetValue(value, out itemIndexes))
                  {
                     itemIndexes = new HashSet<int>();
                     valueToMatchingItemIndexes.Add(value, itemIndexes);
                  }
                  itemIndexes.Add(i);
               }
            }

            return valueToMatchingItemIndexes;
         }

         public ISet<int> GetMatchingToItemIndexes()
         {
            switch (_fieldType)
            {
               case FieldType.Int32:
                  return GetMatchingIndexes(
                     GetInt32FromRecordData,
                     GetNullableInt32FromExpressionValue,
                     _int32ValueToMatchingItemIndexes);
               case FieldType.DateTime:
                  return GetMatchingIndexes(
                     GetDateWithoutTimeFromRecordData,
                     GetNullableDateWithoutTimeFromExpressionValue,
                     _dateWithoutTimeValueToMatchingItemIndexes);
               default:
                  throw new InvalidOperationException("Unexpected field type = " + _fieldType.ToString());
            }
         }

         /// <summary>
         /// Resolves the current from item's field and key values into a set and looks them up in
         /// the to-side map.
         /// </summary>
         private ISet<int> GetMatchingIndexes<T>(
            Func<RecordData, int, T> getValueFromRecordData,
            Func<ExpressionValue, T?> getValueFromExpressionValue,
            Dictionary<T, ISet<int>> valueToMatchingItemIndexes)
            where T : struct
         {
            return GetMatchingIndexes(GetItemValues(
               _fromItemAccessor,
               _fromFieldIndexes,
               _fromKeys,
               getValueFromRecordData,
               getValueFromExpressionValue),
               valueToMatchingItemIndexes,
               _allFieldsMustMatch);
         }

         private static ISet<int> GetMatchingIndexes<T>(
            HashSet<T> parentItemValues,
            Dictionary<T, ISet<int>> valueToMatchingItemIndexes,
            bool allFieldsMustMatch)
         {
            HashSet<int> matchingIndexes = null;

            // Each distinct parent value is handled once. In all-must-match mode a value with no
            // entry leaves no item that can match, so the result is empty. In any-match mode
            // values with no entry are skipped.
            foreach (T parentItemValue in parentItemValues)
            {
               // In all-must-match mode, a from value missing from the map leaves no to item that
               // can hold every value.
               if (allFieldsMustMatch && !valueToMatchingItemIndexes.ContainsKey(parentItemValue))
                  return new HashSet<int>();

               ISet<int> itemIndexes;
               if (valueToMatchingItemIndexes.TryGetValue(parentItemValue, out itemIndexes))
               {
                  if (matchingIndexes == null)
                  {
                     // Copied so that the set operations below never alter the map's own entry.
                     matchingIndexes = new HashSet<int>(itemIndexes);
                  }
                  else
                  {
                     if (allFieldsMustMatch)
                        matchingIndexes.IntersectWith(itemIndexes);
                     else
                        matchingIndexes.UnionWith(itemIndexes);
                  }

               }
            }

            if (matchingIndexes == null)
               matchingIndexes = new HashSet<int>();

            return matchingIndexes;
         }

         public bool IsMatch()
         {
            return _isMatchDelegate();
         }

         private bool IsMatchInt32()
         {
            return IsMatch(
               GetInt32FromRecordData,
               GetNullableInt32FromExpressionValue);
         }

         private bool IsMatchDateWithoutTime()
         {
            return IsMatch(
               GetDateWithoutTimeFromRecordData,
               GetNullableDateWithoutTimeFromExpressionValue);
         }

         /// <summary>
         /// Positions the accessor on each item in turn, collects that item's values, and then
         /// restores the original index.
         /// </summary>
         private static HashSet<T>[] GetAllItemValues<T>(
            StoreLevelAccessor itemAccessor,
            int[] fieldIndexes,
            string[] keys,
            Func<RecordData, int, T> getValueFromRecordData,
            Func<ExpressionValue, T?> getValueFromExpressionValue)
            where T : struct
         {
            var itemCount = itemAccessor.ItemCount;
            if (itemCount == 0)
               return new HashSet<T>[0];

            var originalItemIndex = itemAccessor.ItemIndex;

            var allItemValues = new HashSet<T>[itemCount];

            for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
            {
               itemAccessor.ItemIndex = itemIndex;

               allItemValues[itemIndex] = GetItemValues(
                  itemAccessor,
                  fieldIndexes,
                  keys,
                  getValueFromRecordData,
                  getValueFromExpressionValue);
            }

            itemAccessor.ItemIndex = originalItemIndex;

            return allItemValues;
         }

         /// <summary>
         /// For each position i, a non-negative fieldIndexes[i] reads that record field, and a
         /// negative one looks up keys[i] in the accessor's NameTable. For example, indexes {3, -1}
         /// read field 3 and the value named by keys[1]. Null lookups are skipped, so the set can
         /// be empty.
         /// </summary>
         private static HashSet<T> GetItemValues<T>(
            StoreLevelAccessor itemAccessor,
            int[] fieldIndexes,
            string[] keys,
            Func<RecordData, int, T> getValueFromRecordData,
            Func<ExpressionValue, T?> getValueFromExpressionValue)
            where T : struct
         {
            var results = new HashSet<T>();

            for (int i = 0; i < fieldIndexes.Length; ++i)
            {
               if (fieldIndexes[i] >= 0)
               {
                  results.Add(getValueFromRecordData(
                     itemAccessor.ItemRecordData,
                     fieldIndexes[i]));
               }
               else
               {
                  // The key array must be at least as long as the index array wherever negative
                  // indexes occur, or this indexing throws.
                  var value = getValueFromExpressionValue(itemAccessor.NameTable.GetValue(keys[i]));
                  if (value != null)
                     results.Add(value.Value);
               }
            }
            return results;
         }

         private static Int32 GetInt32FromRecordData(RecordData recordData, int fieldIndex)
         {
            return recordData.GetInt32(fieldIndex);
         }

         /// <summary>
         /// Converts a numeric expression value to Int32 by truncating toward zero, so 2.9 gives 2
         /// and -2.9 gives -2. The checked context throws OverflowException for values outside the
         /// Int32 range instead of wrapping. A missing value stays null.
         /// </summary>
         private static Int32? GetNullableInt32FromExpressionValue(ExpressionValue expressionValue)
         {
            var result = expressionValue.AsNullableDouble();
            if (result != null)
               return checked((Int32)result.Value);   // Intentional precision loss here.
            else
               return null;
         }

         /// <summary>
         /// Drops the time of day, so values at 09:15 and 17:40 on the same day compare equal.
         /// </summary>
         private static DateTime GetDateWithoutTimeFromRecordData(RecordData recordData, int fieldIndex)
         {
            return recordData.GetDateTime(fieldIndex).Date;
         }

         /// <summary>
         /// Matches the record-side conversion, so that key values and field values compare on the
         /// same date-only basis.
         /// </summary>
         private static DateTime? GetNullableDateWithoutTimeFromExpressionValue(ExpressionValue expressionValue)
         {
            var result = expressionValue.AsNullableDate();
            if (result != null)
               return result.Value.Date;
            else
               return null;
         }

         /// <summary>
         /// Resolves the current from and to items into value arrays, skipping keys that resolve to
         /// null. If either side resolves to nothing, the result is false in both modes. Otherwise
         /// the same rule as the field-index IsMatch applies: all-must-match needs every from value
         /// on the to side, and any-match needs one.
         /// </summary>
         private bool IsMatch<T>(
            Func<RecordData, int, T> getValueFromRecordData,
            Func<ExpressionValue, T?> getValueFromExpressionValue)
         where T : struct
         {
            var fromItemRecordData = _fromItemAccessor.ItemRecordData;
            
            // Sized for the worst case. Skipped keys leave unused trailing slots, and only the
            // first nextFromItemValueIndex entries count.
            var fromItemValues = new T[_fromFieldIndexes.Length];
            int nextFromItemValueIndex = 0;
            for (var fromIndex = 0; fromIndex < _fromFieldIndexes.Length; ++fromIndex)
            {
               if (_fromFieldIndexes[fromIndex] >= 0)
               {
                  fromItemValues[nextFromItemValueIndex] = getValueFromRecordData(
                     fromItemRecordData,
                     _fromFieldIndexes[fromIndex]);
                  ++nextFromItemValueIndex;
               }
               else
               {
                  var value = getValueFromExpressionValue(_fromItemAccessor.NameTable.GetValue(_fromKeys[fromIndex]));
                  if (value != null)
                  {
                     fromItemValues[nextFromItemValueIndex] = value.Value;
                     ++nextFromItemValueIndex;
                  }
               }
            }

            // No usable from value, for example when every from key resolves to null, gives no
            // match even in all-must-match mode.
            if (nextFromItemValueIndex == 0)
               return false;

            var toItemRecordData = _toItemAccessor.ItemRecordData;

            var toItemValues = new T[_toFieldIndexes.Length];
            int nextToItemValueIndex = 0;
            for (var toIndex = 0; toIndex < _toFieldIndexes.Length; ++toIndex)
            {
               if (_toFieldIndexes[toIndex] >= 0)
               {
                  toItemValues[nextToItemValueIndex] = getValueFromRecordData(
                     toItemRecordData,
                     _toFieldIndexes[toIndex]);

                  ++nextToItemValueIndex;
               }
               else
               {
                  var value = getValueFromExpressionValue(_toItemAccessor.NameTable.GetValue(_toKeys[toIndex]));
                  if (value != null)
                  {
                     toItemValues[nextToItemValueIndex] = value.Value;
                     ++nextToItemValueIndex;
                  }
               }
            }

            if (nextToItemValueIndex == 0)
               return false;

            for (int fromFieldIndex = 0; fromFieldIndex < nextFromItemValueIndex; ++fromFieldIndex)
            {
               // The search is limited to the filled part of toItemValues, so unused default slots
               // (0 or the minimum DateTime) cannot produce a false match. Array.IndexOf uses the
               // default equality comparer for T.
               bool isMatchForThisFromIndex =
                  Array.IndexOf(toItemValues, fromItemValues[fromFieldIndex], 0, nextToItemValueIndex) >= 0;

               // For example, from {4, 7} against to {7}: all-must-match returns false at 4, and
               // any-match returns true at 7.
               if (isMatchForThisFromIndex != _allFieldsMustMatch)
                  return isMatchForThisFromIndex;
            }
            return _allFieldsMustMatch;
         }

         private static readonly Benchmark[] _benchmarksUnused = new Benchmark[0];
      }


      /// <summary>
      /// Matches when inclusive [lo, hi] intervals overlap. Lo and hi index arrays are paired by
      /// position, and the hi arrays must be at least as long as their lo arrays. DateTime
      /// comparisons here keep the time of day.
      /// </summary>
      private sealed class BreakdownJoinFieldEqualsRangeByFieldIndexes : IBreakdownJoin
      {
         private readonly StoreLevelAccessor _fromItemAccessor;
         private readonly StoreLevelAccessor _toItemAccessor;
         private readonly bool _allFieldsMustMatch;
         private readonly int[] _fromFieldLoIndexes;
         private readonly int[] _fromFieldHiIndexes;
         private readonly int[] _toFieldLoIndexes;
         private readonly int[] _toFieldHiIndexes;
         private readonly FieldType _fieldType;

         public BreakdownJoinFieldEqualsRangeByFieldIndexes(
            StoreLevelAccessor fromItemAccessor,
            StoreLevelAccessor toItemAccessor,
            bool allFieldsMustMatch,
            int[] fromFieldLoIndexes,
            int[] fromFieldHiIndexes,
            int[] toFieldLoIndexes,
            int[] toFieldHiIndexes,
            FieldType fieldType)
         {
            _fromItemAccessor = fromItemAccessor;
            _toItemAccessor = toItemAccessor;
            _allFieldsMustMatch = allFieldsMustMatch;
            _fromFieldLoIndexes = fromFieldLoIndexes;
            _fromFieldHiIndexes = fromFieldHiIndexes;
            _toFieldLoIndexes = toFieldLoIndexes;
            _toFieldHiIndexes = toFieldHiIndexes;
            _fieldType = fieldType;

            // Only validates the field type; no lookup map is built for range joins.
            switch (fieldType)
            {
               case FieldType.Int32:
               case FieldType.DateTime:
                  break;
               default:
                  throw new ArgumentOutOfRangeException("fieldType", "Unexpected field type = " + fieldType.ToString());
            }
         }
         
         public ISet<int> GetMatchingToItemIndexes()
         {
            return null;
         }

         public bool IsMatch()
         {
            // Only the lo arrays are checked for emptiness; each lo entry is read together with
            // the hi entry at the same position.
            if (_fromFieldLoIndexes.Length == 0)
               return false;

            if (_toFieldLoIndexes.Length == 0)
               return false;

            var fromItemRecordData = _fromItemAccessor.ItemRecordData;
            var toItemRecordData = _toItemAccessor.ItemRecordData;

            for (var fromIndex = 0; fromIndex < _fromFieldLoIndexes.Length; ++fromIndex)
            {
               bool isMatchForThisFromIndex = false;
               switch (_fieldType)
               {
                  case FieldType.Int32:
                     {
                        Int32 fromValueLo = fromItemRecordData.GetInt32(_fromFieldLoIndexes[fromIndex]);
                        Int32 fromValueHi = fromItemRecordData.GetInt32(_fromFieldHiIndexes[fromIndex]);
                        for (var toIndex = 0; toIndex < _toFieldLoIndexes.Length; ++toIndex)
                        {
                           Int32 toValueLo = toItemRecordData.GetInt32(_toFieldLoIndexes[toIndex]);
                           Int32 toValueHi = toItemRecordData.GetInt32(_toFieldHiIndexes[toIndex]);
                           // Two inclusive intervals overlap exactly when each one starts no later
                           // than the other ends. For example, [1, 5] and [5, 9] overlap because
                           // they touch at 5, while [1, 4] and [5, 9] do not.
                           if (fromValueLo <= toValueHi && toValueLo <= fromValueHi)
                           {
                              isMatchForThisFromIndex = true;
                              break;
                           }
                        }
                     }
                     break;
                  case FieldType.DateTime:
                     {
                        DateTime fromValueLo = fromItemRecordData.GetDateTime(_fromFieldLoIndexes[fromIndex]);
                        DateTime fromValueHi = fromItemRecordData.GetDateTime(_fromFieldHiIndexes[fromIndex]);
                        for (var toIndex = 0; toIndex < _toFieldLoIndexes.Length; ++toIndex)
                        {
                           DateTime toValueLo = toItemRecordData.GetDateTime(_toFieldLoIndexes[toIndex]);
                           DateTime toValueHi = toItemRecordData.GetDateTime(_toFieldHiIndexes[toIndex]);
                           if (fromValueLo <= toValueHi && toValueLo <= fromValueHi)
                           {
                              isMatchForThisFromIndex = true;
                              break;
                           }
                        }
                     }
                     break;
                  default:
                     throw new InvalidOperationException("Unexpected field type = " + _fieldType.ToString());
               }

               // Decides early in the same way as the equality joins: all-must-match returns false
               // at the first from interval without an overlap, and any-match returns true at the
               // first one with an overlap.
               if (isMatchForThisFromIndex != _allFieldsMustMatch)
                  return isMatchForThisFromIndex;
            }
            return _allFieldsMustMatch;
         }
      }

      private sealed partial class BreakdownJoinFieldEqualsRangeByKey : IBreakdownJoin
      {
         private readonly StoreLevelAccessor _fromItemAccessor;
         private readonly StoreLevelAccessor _toItemAccessor;
         private readonly bool _allFieldsMustMatch;
         private readonly int[] _fromFieldLoIndexes;
         private readonly string[] _fromLoKeys;
         private readonly int[] _fromFieldHiIndexes;
         private readonly string[] _fromHiKeys;
         private readonly int[] _toFieldLoIndexes;
         private readonly string[] _toLoKeys;
         private readonly int[] _toFieldHiIndexes;
         private readonly string[] _toHiKeys;
         private readonly Func<bool> _isMatchDelegate;

         public BreakdownJoinFieldEqualsRangeByKey(
            StoreLevelAccessor fromItemAccessor,
            StoreLevelAccessor toItemAccessor,
            bool allFieldsMustMatch,
            int[] fromFieldLoIndexes,
            string[] fromLoKeys,
            int[] fromFieldHiIndexes,
            string[] fromHiKeys,
            int[] toFieldLoIndexes,
            string[] toLoKeys,
            int[] toFieldHiIndexes,
            string[] toHiKeys,
            FieldType fieldType)
         {
            _fromItemAccessor = fromItemAccessor;
            _toItemAccessor = toItemAccessor;
            _allFieldsMustMatch = allFieldsMustMatch;
            _fromFieldLoIndexes = fromFieldLoIndexes;
            _fromLoKeys = fromLoKeys;
            _fromFieldHiIndexes = fromFieldHiIndexes;
            _fromHiKeys = fromHiKeys;
            _toFieldLoIndexes = toFieldLoIndexes;
            _toLoKeys = toLoKeys;
            _toFieldHiIndexes = toFieldHiIndexes;
            _toHiKeys = toHiKeys;

            // Int32 and DateTime are the only accepted types. DateTime comparisons go through
            // date-only converters.
            switch (fieldType)
            {
               case FieldType.Int32:
                  _isMatchDelegate = IsMatchInt32;
                  break;
               case FieldType.DateTime:
                  _isMatchDelegate = IsMatchDateWithoutTime;
                  break;
               default:
                  throw new ArgumentOutOfRangeException("fieldType", "Unexpected field type = " + fieldType.ToString());
            }
         }
                  
         public ISet<int> GetMatchingToItemIndexes()
         {
            return null;
         }

         public bool IsMatch()
         {
            return _isMatchDelegate();
         }

         /// <summary>
         /// Binds the Int32 converters to the generic comparison.
         /// </summary>
         private bool IsMatchInt32()
         {
            return IsMatch(
               GetInt32FromRecordData,
               GetNullableInt32FromExpressionValue);
         }

         /// <summary>
         /// Binds the date-only converters, so interval ends are compared by day without the time
         /// of day.
         /// </summary>
         private bool IsMatchDateWithoutTime()
         {
            return IsMatch(
               GetDateWithoutTimeFromRecordData,
               GetNullableDateWithoutTimeFromExpressionValue);
         }

         private static Int32 GetInt32FromRecordData(RecordData recordData, int fieldIndex)
         {
            return recordData.GetInt32(fieldIndex);
         }

         /// <summary>
         /// Truncates toward zero under checked arithmetic, like the equality join's converter: 3.7
         /// gives 3, and a value beyond the Int32 range throws OverflowException.
         /// </summary>
         private static Int32? GetNullableInt32FromExpressionValue(ExpressionValue expressionValue)
         {
            var result = expressionValue.AsNullableDouble();
            if (result != null)
               return checked((Int32)result.Value);  // Intentional precision loss here.
            else
               return null;
         }

         /// <summary>
         /// The time of day is removed, so both ends of an interval are whole days.
         /// </summary>
         private static DateTime GetDateWithoutTimeFromRecordData(RecordData recordData, int fieldIndex)
         {
            return recordData.GetDateTime(fieldIndex).Date;
         }

         /// <summary>
         /// A missing date stays null, and a present one is cut to its date so that it lines up
         /// with the record-side values.
         /// </summary>
         private static DateTime? GetNullableDateWithoutTimeFromExpressionValue(ExpressionValue expressionValue)
         {
            var result = expressionValue.AsNullableDate();
            if (result != null)
               return result.Value.Date;
            else
               return null;
         }
      }
   }
}
