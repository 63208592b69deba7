/*
 * Wraps a RecordData laid out by ConversationThreadCommentHistoryMetadata.Invariant and maps each
 * value to a fixed slot, from the history id at 0 to LastUpdatedById at 10. Slots 1 to 8 hold the
 * same kinds of values as ConversationThreadComment's slots 0 to 7, each one place later, so slot
 * numbers cannot be copied between the two classes.
 */
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
	public sealed class ConversationThreadCommentHistory
	{
		#region Constructors

		public ConversationThreadCommentHistory()
		{
			_data = new RecordData(ConversationThreadCommentHistoryMetadata.Invariant);
		}

		/// <summary>
		/// Validates first, then keeps the caller's RecordData itself, so changes made through
		/// either reference are shared.
		/// </summary>
		public ConversationThreadCommentHistory(RecordData data)
		{
			Utilities.ValidateRecordData(data, ConversationThreadCommentHistoryMetadata.Invariant);
			_data = data;
		}

		public static ConversationThreadCommentHistory Create(RecordData data)
		{
			return new ConversationThreadCommentHistory(data);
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

		/// <summary>
		/// Builds the copy through Create, so the result of RecordData.Clone is validated before
		/// being wrapped.
		/// </summary>
		public ConversationThreadCommentHistory Clone()
		{
			return Create(_data.Clone());
		}

		#endregion

		#region Properties

		public Int32 ConversationThreadCommentHistoryId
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

		public Int32 ConversationThreadCommentId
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

		public Int32 ParentThreadId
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

		public Int32 ParentCommentId
		{
			get
			{
				return _data.GetInt32(3);
			}
			set
			{
				_data.SetInt32(3, value);
			}
		}

		public String? Text
		{
			get
			{
				return _data.GetString(4);
			}
			set
			{
				_data.SetString(4, value);
			}
		}

		public Int32 Creator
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

		public Int32 ModifiedBy
		{
			get
			{
				return _data.GetInt32(6);
			}
			set
			{
				_data.SetInt32(6, value);
			}
		}

		public DateTime DateCreatedUtc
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

		public DateTime DateModifiedUtc
		{
			get
			{
				return _data.GetDateTime(8);
			}
			set
			{
				_data.SetDateTime(8, value);
			}
		}

		/// <summary>
		/// Slots 9 and 10 have no counterpart in ConversationThreadComment.
		/// </summary>
		public DateTime DateLastUpdatedUtc
		{
			get
			{
				return _data.GetDateTime(9);
			}
			set
			{
				_data.SetDateTime(9, value);
			}
		}

		public Int32 LastUpdatedById
		{
			get
			{
				return _data.GetInt32(10);
			}
			set
			{
				_data.SetInt32(10, value);
			}
		}


		#endregion

		#region Internal

		private readonly RecordData _data;

		#endregion
	}
}
