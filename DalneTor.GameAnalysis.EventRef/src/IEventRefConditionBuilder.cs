/*
 * Builds conditions of a caller-chosen type T from And, Or and Not combinations and field tests:
 * set membership, lower or upper bounds, and any bit of a mask set.
 */
using System.Collections.Generic;

namespace DalneTor.GameAnalysis.EventRef
{
	public interface IEventRefConditionBuilder<T>
	{
		T BuildAnd(IList<T> children);
		T BuildOr(IList<T> children);
		T BuildNot(T child);
		T BuildFieldIn(EventRefConditionField field, ICollection<int> values);
		T BuildFieldIn(EventRefConditionField field, ICollection<string> values);
		T BuildFieldLo(EventRefConditionField field, int value);
		T BuildFieldHi(EventRefConditionField field, int value);
		T BuildFieldHasAnyBitSetInMask(EventRefConditionField field, int value);
	}
}
