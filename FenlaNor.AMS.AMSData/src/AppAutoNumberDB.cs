/*
 * Reserves blocks of sequential IDs from a stored counter kept per AutoNumberType, and lets
 * callers set or clear that counter directly. GetNextNumber holds a process-wide lock and asks
 * GetNumberFromDB to read the stored next value and advance it by the requested count, retrying a
 * conditional update up to three times. It then returns the first ID of the reserved block shifted
 * up by 2000000. SetNextNumber writes a raw stored value and deletes the row when given zero.
 */
using System;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
	public static class AppAutoNumberDB
	{
		public const int OfflineNextNumberBase = 20;
		private const int _maxIDValue = 2099999; // on Offline, we add 2000000 basis, so 99999+2000000 = 2099999
        private const int _multiplier = 100000;

		private static readonly object _lock = new object();
		
		public static int GetNextNumber(INextNumberHelper db, AutoNumberType numberType, int count)
		{
			// Only 1 to 1000000 IDs may be reserved at once; zero or negative counts would reserve
			// nothing.
			if (count <1 || count > 1000000)
			{
				throw new ArgumentOutOfRangeException("count", "Unexpected count = "+count);
			}
			int newValue = 0;
			lock(_lock)
			{
				int requestedCount = count;
				if (newValue <= 0)
				{
					newValue = GetNumberFromDB(db, numberType, requestedCount);
				}
			}
			// Example: stored next value 5 and count 3 store 8, reserve 5 to 7, and return
			// 2000005.
			return Number2NextNumber(newValue);
		}

		public static void SetNextNumber(INextNumberHelper dataAccess, AutoNumberType numberType, int value)
		{
			
			lock(_lock)
			{
				AutoNumber autoNumber = new AutoNumber();
				if (AutoNumberOrm.Find(autoNumber, dataAccess.Orm, numberType, false))
				{
					// Deleting the row makes the next reservation start again at 1.
					if (value == 0)
					{
						AutoNumberOrm.Delete(autoNumber, dataAccess.Orm, false);
						return;
					}

					autoNumber.NextValue = value;
					AutoNumberOrm.Update(autoNumber, dataAccess.Orm);
				}
				else 
				{
					if (value == 0)
					{
						return;
					}
					autoNumber.NextValue = value;

					AutoNumberOrm.AddNew(autoNumber, dataAccess.Orm);
				}
			}
	
		}

		private static int GetNumberFromDB(INextNumberHelper db, AutoNumberType numberType, int count)
		{ 
			int originalBaseValue;

			AutoNumber autoNumber = new AutoNumber();
			AutoNumberOrm.SetKey(autoNumber, numberType);

			int retryCount = 1;
			for (;;)
			{
                bool autoNumberFound = AutoNumberOrm.Select(autoNumber, db.Orm, false, new[] { AutoNumberFieldIndex.fldNext });
                if (autoNumberFound)
				{
					originalBaseValue = autoNumber.NextValue;
				}
				else
				{
					// With no row yet, the first block starts at 1.
					originalBaseValue = 1;
				}

				autoNumber.NextValue = checked(originalBaseValue + count);

				bool ok;
				if (autoNumberFound)
				{
                    // The value read is passed back so the update can fail if another writer moved
                    // the counter meanwhile; a false result loops to re-read.
                    ok = db.UpdateAutoNumber(autoNumber.NextValue, numberType, originalBaseValue);
				}
				else
				{
					// An insert is counted as success without any conflict check.
					AutoNumberOrm.AddNew(autoNumber, db.Orm);
					ok = true;
				}
					
				if (ok)
				{
					break; // success, we can exit now.
				}
				if (retryCount >= 3)
				{
					throw new InvalidOperationException("Could not update next number type = "+numberType+" after "+retryCount+" attempts");
				}
				retryCount = checked(retryCount + 1);
			}

			// This check runs after the counter has already been advanced in the database, so the
			// stored row stays advanced when it throws.
			if (originalBaseValue > _maxIDValue)
			{
				// because offline has another 2 million IDs
				throw new InvalidOperationException("Next number overflow");
			}
			
			return originalBaseValue;
		}

		public static int Number2NextNumber (int number)
		{
			return checked(2000000 + number); // because offline has another 2 million base
		}

		public static int NextNumber2Number (int nextNumber)
		{
			return checked(nextNumber - 2000000);
		}
	}
}
