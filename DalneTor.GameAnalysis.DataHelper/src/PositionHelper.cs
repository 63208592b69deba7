/*
 * Looks up a position by its code, passing fieldIndexes through to FindAll, and returns the first
 * row that comes back.
 */
using System;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class PositionHelper
	{
		public static Position FindByPositionCode(DBDatabase db, string positionCode, bool mustBeFound, PositionFieldIndex[] fieldIndexes)
		{
			SqlBuilder builder = db.CreateSqlBuilder();
			builder.AppendNameEqualsValue(PositionFieldIndex.fldPositionCode, positionCode);
			Position[] positions = PositionOrm.FindAll(db.Orm, fieldIndexes, builder.ToString(), null, -1);
			if (positions.Length > 0)
				return positions[0];

			// When no row has the code, mustBeFound set to true throws; otherwise the caller gets
			// null.
			if (mustBeFound)
				throw new InvalidOperationException(string.Format("Missing Position Code = '{0}'", positionCode));
			return null;
		}
	}
}
