/*
 * Supplies the event reference level whose items are stat type codes. When built with matching
 * code and description lists, it holds a dictionary of items keyed by code. When built from an id
 * alone, it holds none and creates an item on demand for any key asked for. Conditions for a
 * chosen set of keys all go through the generic BuildCondition. MakeSqlCondition feeds it an SQL
 * builder and CreatePredicate an in-memory predicate builder, and both yield a single field-in
 * test on the stat type code.
 */
namespace DalneTor.GameAnalysis.EventRef
{
    using System;
    using System.Collections.Generic;

    using DalneTor.Metadata;

    public sealed class EventRefLevel_StatType : IEventRefLevel
    {
        private readonly int _id;
        private readonly Dictionary<string, IEventRefItem> _items;

        public EventRefLevel_StatType(int id)
            : this(id, null, null)
        {
        }

        public EventRefLevel_StatType(
            int id, IList<string> statTypeCodes, IList<string> statTypeDescriptions)
        {
            // The id must be one that EventRefXml accepts as a stat type level id; any other value
            // fails before any state is set.
            if (!EventRefXml.IsStatTypeLevelId(id))
            {
                String message = String.Format("Unexpected stat level = {0}", id);
                throw new ArgumentOutOfRangeException("id", message);
            }

            _id = id;

            // Are we given pre-loaded items from XML?
            if (statTypeCodes != null || statTypeDescriptions != null)
            {
                // Supplying only one of the two lists is an error; they must come together, or
                // both be null.
                if (statTypeCodes == null)
                {
                    throw new ArgumentNullException("statTypeCodes");
                }

                if (statTypeDescriptions == null)
                {
                    throw new ArgumentNullException("statTypeDescriptions");
                }

                // Codes and descriptions are paired by index, so the lists must have equal length.
                if (statTypeCodes.Count != statTypeDescriptions.Count)
                {
                    throw new ArgumentException(
                        "Stat type code/description count mismatch", "statTypeDescriptions");
                }

                _items = new Dictionary<string, IEventRefItem>(statTypeCodes.Count);

                for (int index = 0; index < statTypeCodes.Count; ++index)
                {
                    // Dictionary.Add throws ArgumentException on a repeated code, so each code may
                    // appear at most once.
                    _items.Add(
                        statTypeCodes[index],
                        EventRefLevel_StatType.CreateItem(
                            statTypeCodes[index], statTypeDescriptions[index]));
                }
            }
        }

        private static EventRefItem_StatType CreateItem(
            string statTypeCode, string statTypeDescription)
        {
            // Display text is the code, with the description appended only when it adds something:
            // code "A1" with description "Shot" gives "A1: Shot", while an empty description or
            // one equal to the code gives just "A1".
            string text = statTypeCode;

            if (!String.IsNullOrEmpty(statTypeDescription) &&
                !String.Equals(statTypeCode, statTypeDescription, StringComparison.Ordinal))
            {
                text += ": " + statTypeDescription;
            }

            return new EventRefItem_StatType(statTypeCode, text);
        }

        public int Id { get { return _id; } }

        public IList<IEventRefItem> GetItems()
        {
            if (_items == null)
            {
                return new IEventRefItem[] { };
            }

            // Returns a fresh array, so callers cannot alter the dictionary through it; the order
            // follows the dictionary's enumeration.
            EventRefItem_StatType[] result = new EventRefItem_StatType[_items.Count];
            _items.Values.CopyTo(result, 0);
            return result;
        }

        public IEventRefItem FindItem(String key, bool mustBeFound)
        {
            // Without a preloaded list every key is accepted and gets a new item whose text is the
            // key itself, so mustBeFound has no effect here.
            if (_items == null)
            {
                return EventRefLevel_StatType.CreateItem(key, null);
            }

            IEventRefItem item;

            // With mustBeFound false, a missing key leaves item null and null is returned.
            if (!_items.TryGetValue(key, out item) && mustBeFound)
            {
                String message = String.Format("Item not found = {0}", key);
                throw new ArgumentOutOfRangeException("key", message);
            }

            return item;
        }

        public IList<IEventRefItem> FindItems(IList<String> keys)
        {
            List<IEventRefItem> result = new List<IEventRefItem>();

            foreach (string key in keys)
            {
                // Missing keys come back null and are dropped, so the result may be shorter than
                // keys; in the no-list mode every key yields an item.
                IEventRefItem value = FindItem(key, false);

                // Filter out any non-existent items (real or otherwise).
                if (value != null)
                {
                    result.Add(value);
                }
            }
            return result;
        }

        public string MakeSqlCondition(
            IList<string> keys, string sqlBitwiseAndOperator, string sqlBitwiseAndFunction)
        {
            EventRefSqlConditionBuilder builder = new EventRefSqlConditionBuilder(
                sqlBitwiseAndOperator, sqlBitwiseAndFunction);
            return BuildCondition(keys, builder);
        }

        public Predicate<RecordData> CreatePredicate(IList<string> keys)
        {
            EventRefPredicateBuilder builder = new EventRefPredicateBuilder();
            return BuildCondition(keys, builder);
        }

        /// <summary>
        /// The keys are passed through unchanged, with no check against the loaded items.
        /// </summary>
        public T BuildCondition<T>(IList<string> keys, IEventRefConditionBuilder<T> builder)
        {
            // Always use "in"-style conditions for leaf-node values to get the most efficient
            // possible result.
            return builder.BuildFieldIn(
                EventRefConditionField.StatTypeCode, keys);
        }


        public string GetKeyForLegacyId(int legacyId)
        {
            // Legacy keys are only applicable as a filter by sub-type.
            return null;
        }
    }
}
