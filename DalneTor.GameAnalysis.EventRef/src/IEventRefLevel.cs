/*
 * Describes a level, identified by Id, whose items are looked up by key. A set of keys can be
 * turned into an SQL condition string, a predicate over RecordData, or a condition made with an
 * IEventRefConditionBuilder. Legacy ids map to keys.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.EventRef
{
	public interface IEventRefLevel
    {
	    int Id
	    {
		    get;
	    }

	    IList<IEventRefItem> GetItems();

	    IList<IEventRefItem> FindItems(IList<string> keys);
	    
	    IEventRefItem FindItem(string key, bool mustBeFound);

		string MakeSqlCondition(IList<string> keys, string sqlBitwiseAndOperator, string sqlBitwiseAndFunction);

		Predicate<RecordData> CreatePredicate(IList<string> keys);

		T BuildCondition<T>(
			IList<string> keys, IEventRefConditionBuilder<T> builder);

		string GetKeyForLegacyId(int legacyId);
	}
}
