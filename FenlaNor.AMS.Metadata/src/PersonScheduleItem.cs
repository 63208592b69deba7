/*
 * Wraps one RecordData laid out by PersonScheduleItemMetadata.Invariant and exposes its fields as
 * typed properties. Each property reads and writes a fixed position that matches the order of
 * GetFields in that metadata. A static helper turns a start and end DateTime into a short display
 * range.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using System;

namespace FenlaNor.AMS.Metadata
{
#pragma warning disable 1591

	public sealed class PersonScheduleItem
	{
		/// <summary>
		/// The storage that every property reads and writes; it is fixed at construction.
		/// </summary>
		readonly RecordData _data;

		public PersonScheduleItem()
		{
			_data = new RecordData(PersonScheduleItemMetadata.Invariant);
		}

		/// <summary>
		/// The given RecordData is checked against the invariant metadata and then kept as is, not
		/// copied, so the caller and this object share one record.
		/// </summary>
		public PersonScheduleItem(RecordData data)
		{
			Utilities.ValidateRecordData(data, PersonScheduleItemMetadata.Invariant);
			_data = data;
		}

		public static PersonScheduleItem Create(RecordData data)
		{
			return new PersonScheduleItem(data);
		}

		public RecordData RecordData
		{
			get { return _data; }
		}

		/// <summary>
		/// The copy goes through Create and the validating constructor, so the cloned data is
		/// checked again.
		/// </summary>
		public PersonScheduleItem Clone()
		{
			return Create(_data.Clone());
		}

		public int PersonScheduleItemId
		{
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}
		public int PersonId
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}
		public string Name
		{
			get { return _data.GetString(2); }
			set { _data.SetString(2, value); }
		}
		public DateTime DateStart
		{
			get { return _data.GetDateTime(3); }
			set { _data.SetDateTime(3, value); }
		}
		public DateTime DateEnd
		{
			get { return _data.GetDateTime(4); }
			set { _data.SetDateTime(4, value); }
		}
		public int Type
		{
			get { return _data.GetInt32(5); }
			set { _data.SetInt32(5, value); }
		}
		public int SinglesWins
		{
			get { return _data.GetInt32(6); }
			set { _data.SetInt32(6, value); }
		}
		public int SinglesLosses
		{
			get { return _data.GetInt32(7); }
			set { _data.SetInt32(7, value); }
		}
		public int DoublesWins
		{
			get { return _data.GetInt32(8); }
			set { _data.SetInt32(8, value); }
		}
		public int DoublesLosses
		{
			get { return _data.GetInt32(9); }
			set { _data.SetInt32(9, value); }
		}
		public int Value1
		{
			get { return _data.GetInt32(10); }
			set { _data.SetInt32(10, value); }
		}
		public int CreatedById
		{
			get { return _data.GetInt32(11); }
			set { _data.SetInt32(11, value); }
		}
		public DateTime DateCreatedUTC
{
			get { return _data.GetDateTime(12); }
			set { _data.SetDateTime(12, value); }
		}
		public int ModifiedById
		{
			get { return _data.GetInt32(13); }
			set { _data.SetInt32(13, value); }
		}
		public DateTime DateModifiedUTC
{
			get { return _data.GetDateTime(14); }
			set { _data.SetDateTime(14, value); }
		}
		public string Location
		{
			get { return _data.GetString(15); }
			set { _data.SetString(15, value); }
		}
		/// <summary>
		/// State is position 17 and Notes is position 16 because the metadata lists fldNotes before
		/// fldState.
		/// </summary>
		public string State
		{
			get { return _data.GetString(17); }
			set { _data.SetString(17, value); }
		}
		public string Notes
		{
			get { return _data.GetString(16); }
			set { _data.SetString(16, value); }
		}
		public int PredictedRPE
		{
			get { return _data.GetInt32(18); }
			set { _data.SetInt32(18, value); }
		}
		public int TimeMinutes
		{
			get { return _data.GetInt32(19); }
			set { _data.SetInt32(19, value); }
		}
		public int EntityType
		{
			get { return _data.GetInt32(20); }
			set { _data.SetInt32(20, value); }
		}
		public int ImportanceRating
		{
			get { return _data.GetInt32(21); }
			set { _data.SetInt32(21, value); }
		}


		/// <summary>
		/// Drops the parts both ends share. Same day, different time gives "d MMM h:mm tt - h:mm
		/// tt". Same month gives the start day only, as in "3 - 9 MMM". Different months give "d
		/// MMM - d MMM". Different years put the year on both ends.
		/// </summary>
		public static string FormatDateRange(DateTime dt1, DateTime dt2)
		{
			string sResult = "";

			string sStart = "";
			string sConector = "";
			string sEnd = "";

			// Within one year, the year is appended to the end only when dt1's year is not the
			// current local year from DateTime.Now.
			if (dt1.Year == dt2.Year)
			{
				if (dt1.Month == dt2.Month)
				{
					if (dt1.Day == dt2.Day)
					{
						// A matching hour and minute on the same day counts as a single moment, so
						// the result is just the end date with no connector.
						if (dt1.Hour == dt2.Hour && dt1.Minute == dt2.Minute)
						{
							sStart = "";
							sConector = "";
							sEnd = dt2.ToString("d MMM");
						}
						else
						{
							// ToString without a culture uses the current culture, so month names
							// and the AM/PM marker follow the thread's culture.
							sStart = dt1.ToString("d MMM h:mm tt");
							sConector = " - ";
							sEnd = dt2.ToString("h:mm tt"); //      human readable     5:30 PM
						}
					}
					else
					{
						// A lone "d" would be read as the short-date standard format, so "%d"
						// forces the custom day-of-month number.
						sStart = dt1.ToString("%d");
						sConector = " - ";
						sEnd = dt2.ToString("d MMM");
					}
				}
				else
				{
					sStart = dt1.ToString("d MMM");
					sConector = " - ";
					sEnd = dt2.ToString("d MMM");
				}
				//  Omit current year from end date
				if (dt1.Year != DateTime.Now.Year)
					sEnd = sEnd + " " + dt2.ToString("yyyy");
			}
			else // years dont match
			{
				sStart = dt1.ToString("d MMM yyyy");
				sConector = " - ";
				sEnd = dt2.ToString("d MMM yyyy");
			}

			sResult = sStart + sConector + sEnd;
			return sResult;
		}
	}
}
