/*
 * Wraps a RecordData laid out by ConversationThreadCommentMetadata.Invariant and reads and writes
 * each value at a fixed slot: ids, parent thread and comment, text, author and timestamps. A
 * static helper turns an elapsed time into a short relative phrase for display.
 */
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
	public sealed class ConversationThreadComment
	{
		#region Constructors

		public ConversationThreadComment()
		{
			_data = new RecordData(ConversationThreadCommentMetadata.Invariant);
		}

		public ConversationThreadComment(RecordData data)
		{
			Utilities.ValidateRecordData(data, ConversationThreadCommentMetadata.Invariant);
			_data = data;
		}

		public static ConversationThreadComment Create(RecordData data)
		{
			return new ConversationThreadComment(data);
		}

		#endregion

		#region RecordData

		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		public ConversationThreadComment Clone()
		{
			return Create(_data.Clone());
		}

		#endregion

		#region Properties

		public Int32 Id
		{
			get
			{
				return _data.GetInt32(0);
			}
			set
			{
				_data.SetInt32(0, value);
			}
		}

		public Int32 ParentThreadId
		{
			get
			{
				return _data.GetInt32(1);
			}
			set
			{
				_data.SetInt32(1, value);
			}
		}

		public Int32 ParentCommentId
		{
			get
			{
				return _data.GetInt32(2);
			}
			set
			{
				_data.SetInt32(2, value);
			}
		}

		public String? Text
		{
			get
			{
				return _data.GetString(3);
			}
			set
			{
				_data.SetString(3, value);
			}
		}

		public Int32 Creator
		{
			get
			{
				return _data.GetInt32(4);
			}
			set
			{
				_data.SetInt32(4, value);
			}
		}

		public Int32 ModifiedBy
		{
			get
			{
				return _data.GetInt32(5);
			}
			set
			{
				_data.SetInt32(5, value);
			}
		}

		public DateTime DateCreatedUtc
		{
			get
			{
				return _data.GetDateTime(6);
			}
			set
			{
				_data.SetDateTime(6, value);
			}
		}

		public DateTime DateModifiedUtc
		{
			get
			{
				return _data.GetDateTime(7);
			}
			set
			{
				_data.SetDateTime(7, value);
			}
		}

		#endregion
		#region GetTimeAgoString
		/// <summary>
		/// Buckets the elapsed seconds: below 0 gives "Just now", below 60 gives a few seconds,
		/// below 120 a minute, and below 2700 (45 min) the minute count. Below 5400 (90 min) gives
		/// an hour, below 7200 two hours, and below 86400 the hour count. For example, 50 minutes
		/// is 3000 s and reads "An hour ago".
		/// </summary>
		public static String GetTimeAgoString(DateTime now, DateTime value)
		{
			TimeSpan t = now - value;
			Double totalSeconds = t.TotalSeconds;
			if (totalSeconds < 0)
			{
				return "Just now";
			}
			if (totalSeconds < 60)
			{
				return "A few seconds ago";
			}
			if (totalSeconds < 120)
			{
				return "A minute ago";
			}
			if (totalSeconds < 2700)
			{
				// Only reached for 120 to 2699 s, so t.Minutes is 2 to 44 and equals the whole
				// elapsed minutes.
				return t.Minutes.ToString() + " minutes ago";
			}
			if (totalSeconds < 5400)
			{
				return "An hour ago";
			}
			if (totalSeconds < 7200)
			{
				return "2 hours ago";
			}
			if (totalSeconds < 86400)
			{
				// Only reached for 7200 to 86399 s, so t.Hours runs from 2 to 23.
				return t.Hours.ToString() + " hours ago";
			}
			// Past a day, this takes today's date from DateTime.Now rather than from the now
			// argument and checks whether value falls on the day before. Both formats follow the
			// current culture.
			if (value.Date == DateTime.Now.Date.AddDays(-1))
			{
				return "Yesterday at " + value.ToString("h:mm tt");
			}
			return value.ToString("d MMMM") + " at " + value.ToString("h:mm tt");
		}
		#endregion

		#region Internal

		private readonly RecordData _data;

		#endregion
	}
}
