/*
 * Loads every score type with an id above zero into a dictionary keyed by score type code.
 */
using System;
using System.Collections.Generic;
using DalneTor.Core;
using DalneTor.GameAnalysis.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class ScoreTypeHelper
	{
		/// <summary>
		/// Returns all the ScoreType
		/// </summary>
		/// <exception cref="InvalidOperationException">Throws an exception if there are no results found and <paramref name="mustBeFound"/> is <c>true</c></exception>
		public static Dictionary<string, ScoreType> LoadDictionary(IOrm orm, bool mustBeFound)
		{
			SqlBuilder builder = orm.CreateSqlBuilder();
			builder.AppendNameOpValue(ScoreTypeFieldIndex.fldScoreType, '>', 0);
			ScoreType[] scoreTypes = ScoreTypeOrm.FindAll(orm, null, builder.ToString(), null, -1);
			// With mustBeFound set, an empty result throws; otherwise the caller receives an empty
			// dictionary.
			if (mustBeFound)
			{
				if (scoreTypes.Length == 0)
					throw new InvalidOperationException("No stats found in " + DBMetadata.TblPrefix + "ScoreType");
			}
			Dictionary<string, ScoreType> scoreTypeDict = new Dictionary<string, ScoreType>(scoreTypes.Length);
			foreach (ScoreType scoreType in scoreTypes)
			{
				// Dictionary.Add throws if two score types share a code or a code is null, so
				// every loaded code must be unique and present.
				scoreTypeDict.Add(scoreType.ScoreTypeCode, scoreType);
			}
			return scoreTypeDict;
		}
	}
}
