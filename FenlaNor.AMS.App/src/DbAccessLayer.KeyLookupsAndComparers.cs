/*
 * Fetches records from the database layer by person, program or key ids, and supplies comparers
 * for programs and session elements. Id lists are copied into hash sets, so each record test is a
 * constant-time membership check. The two private key helpers pick a strategy by size: under 200
 * distinct ids they do one keyed lookup per id, otherwise one filtered pass over the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
namespace FenlaNor.AMS.App
{
	public sealed partial class DbAccessLayer
	{
		/// <summary>
		/// DateStart must equal startDate exactly, time of day included.
		/// </summary>
		public SCPersonWeek[] GetSCPersonWeeksByPersonIdDateStart(int[] personIds, DateTime startDate)
		{
			HashSet<int> personIdsHashSet = new HashSet<int>(personIds);
			return _db.GetItems<SCPersonWeek>(27, SCPersonWeek.Create, ((SCPersonWeek item) => personIdsHashSet.Contains(item.PersonId) && item.DateStart == startDate));
		}
		public SCPersonWeek[] GetSCPersonWeeksByPersonProgramId(int personProgramId)
		{
			return _db.GetItems<SCPersonWeek>(27, SCPersonWeek.Create, ((SCPersonWeek item) => item.PersonProgramId == personProgramId));
		}
		public SCPersonWeek[] GetSCPersonWeeksByPersonProgramId(IList<int> personProgramIds)
		{
			HashSet<int> ids = new HashSet<int>(personProgramIds);
			return _db.GetItems<SCPersonWeek>(27, SCPersonWeek.Create, ((SCPersonWeek item) => ids.Contains(item.PersonProgramId)));
		}
		/// <summary>
		/// Lower bound is inclusive and upper bound exclusive.
		/// </summary>
		public static bool IsIdAPendingUploadId(int id)
		{
			return id >= _minIDValue && id < _maxIDValue;
		}
		private T[] GetItemsByPrimaryKeyIds<T>(ICollection<int> ids, int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, Func<T, int> getKeyIdFromRecord)
		{
			// A null id collection means no filter, so every record in the table is returned.
			if (ids == null)
			{
				return _db.GetItems(tableIndex, createDelegate, null);
			}
			// An empty collection returns an empty array without calling the database.
			if (ids.Count == 0)
			{
				return new T[0];
			}
			// The caller's set is reused when it already is one; otherwise duplicates are dropped,
			// so the count below is of distinct ids.
			ISet<int> idsSet = ids as ISet<int> ?? new HashSet<int>(ids);
			if (idsSet.Count < 200)
			{
				T[] array = new T[idsSet.Count];
				int num = 0;
				object[] args = new object[1];
				foreach (int id in idsSet)
				{
					args[0] = id;
					array[num] = _db.FindItem(tableIndex, createDelegate, args);
					// A missing id leaves num unchanged, so the next hit overwrites that null
					// slot; the resize then trims, e.g. 3 of 5 ids found gives length 3.
					if (array[num] != null)
					{
						num++;
					}
				}
				Array.Resize(ref array, num);
				return array;
			}
			return _db.GetItems(tableIndex, createDelegate, ((T item) => idsSet.Contains(getKeyIdFromRecord(item))));
		}
		private T[] GetItemsByPrimaryKeyPrefixIds<T>(ICollection<int> ids, int tableIndex, DbAccess.CreateRecordDelegate<T> createDelegate, Func<T, int> getKeyPrefixIdFromRecord)
		{
			if (ids == null)
			{
				return _db.GetItems(tableIndex, createDelegate, null);
			}
			if (ids.Count == 0)
			{
				return new T[0];
			}
			ISet<int> idsSet = ids as ISet<int> ?? new HashSet<int>(ids);
			if (idsSet.Count < 200)
			{
				// Each prefix may match several records, so results go into a growable list.
				List<T> list = new List<T>();
				object[] args = new object[1];
				foreach (int id in idsSet)
				{
					args[0] = id;
					list.AddRange(_db.FindItemsByKeyPrefix(tableIndex, createDelegate, args));
				}
				return list.ToArray();
			}
			return _db.GetItems(tableIndex, createDelegate, ((T item) => idsSet.Contains(getKeyPrefixIdFromRecord(item))));
		}
		private static object _nextNumberLock = new object();
	
        internal sealed class ComparerSCProgramByTypeName : IComparer<SCProgram>
        {
            int IComparer<SCProgram>.Compare(SCProgram program1, SCProgram program2)
            {
                return IComparer_Compare(program1, program2);
            }
            private int IComparer_Compare(SCProgram program1, SCProgram program2)
            {
                // Checked subtraction throws OverflowException instead of wrapping to a wrong
                // sign; ties fall through to LevelId, then Name.
                int num = checked(program1.ProgramType - program2.ProgramType);
                if (num == 0)
                {
                    num = checked(program1.LevelId - program2.LevelId);
                    if (num == 0)
                    {
                        num = string.Compare(program1.Name, program2.Name, StringComparison.Ordinal);
                    }
                }
                return num;
            }
        }
        internal sealed class ComparerSCSessionElementBySortOrderId : IComparer<SCSessionElement>
        {
            int IComparer<SCSessionElement>.Compare(SCSessionElement scSessionElement1, SCSessionElement scSessionElement2)
            {
                return IComparer_Compare(scSessionElement1, scSessionElement2);
            }
            private int IComparer_Compare(SCSessionElement scSessionElement1, SCSessionElement scSessionElement2)
            {
                int num = checked(scSessionElement1.SortOrder - scSessionElement2.SortOrder);
                if (num == 0)
                {
                    // The id tiebreak gives equal sort orders a fixed order.
                    num = checked(scSessionElement1.SessionElementId - scSessionElement2.SessionElementId);
                }
                return num;
            }
        }
    }
    
}
