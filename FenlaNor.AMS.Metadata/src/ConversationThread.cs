/*
 * Wraps one RecordData laid out by ConversationThreadMetadata.Invariant and exposes each value as
 * a typed property read or written at a fixed slot number. Most properties are read/write, but the
 * six timing values (MarkIn, Mark, MarkOut, LeadIn, MarkRaw, LeadOut) are written together through
 * SetRowMarkPoints. The paired rating and trigger fields are also reachable by a 0-based index
 * through small tables of ConversationThreadFieldIndex values. The nine long fields are reachable
 * by a 1-based number. The wrapped RecordData is shared with whoever supplied it or reads the
 * RecordData property.
 */
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
	public sealed class ConversationThread
	{
		#region Constructors

		public ConversationThread()
		{
			_data = new RecordData(ConversationThreadMetadata.Invariant);
		}

		/// <summary>
		/// Validates the supplied record against ConversationThreadMetadata.Invariant, then stores
		/// that same reference. Later property writes are therefore visible to every holder of the
		/// RecordData.
		/// </summary>
		public ConversationThread(RecordData data)
		{
			Utilities.ValidateRecordData(data, ConversationThreadMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Has the RecordData-to-object shape that converters take, like the Conversation.Create
		/// method group used by FindAll.
		/// </summary>
		public static ConversationThread Create(RecordData data)
		{
			return new ConversationThread(data);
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
		/// Goes through Create, so the copy is validated like any record given to the constructor
		/// and gets its own wrapper around what RecordData.Clone returns.
		/// </summary>
		public ConversationThread Clone()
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

		public Int32 ConversationId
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

		public Int32 Creator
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

		public Int32 ModifiedBy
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

		public DateTime DateCreatedUtc
		{
			get
			{
				return _data.GetDateTime(4);
			}
			set
			{
				_data.SetDateTime(4, value);
			}
		}

		public DateTime DateModifiedUtc
		{
			get
			{
				return _data.GetDateTime(5);
			}
			set
			{
				_data.SetDateTime(5, value);
			}
		}

		public String? Text
		{
			get
			{
				return _data.GetString(6);
			}
			set
			{
				_data.SetString(6, value);
			}
		}

		public Int32 SortOrder
		{
			get
			{
				return _data.GetInt32(7);
			}
			set
			{
				_data.SetInt32(7, value);
			}
		}

		/// <summary>
		/// Has no setter; slot 8 is written by SetRowMarkPoints together with the other timing
		/// slots.
		/// </summary>
		public Int32 MarkInMillisecs
		{
			get
			{
				return _data.GetInt32(8);
			}
		}

		public Int32 MarkMillisecs
		{
			get
			{
				return _data.GetInt32(9);
			}
		}

		public Int32 MarkOutMillisecs
		{
			get
			{
				return _data.GetInt32(10);
			}
		}

		public Int32 Angle
		{
			get
			{
				return _data.GetInt32(11);
			}
			set
			{
				_data.SetInt32(11, value);
			}
		}

		public Int32 MatchId
		{
			get
			{
				return _data.GetInt32(12);
			}
			set
			{
				_data.SetInt32(12, value);
			}
		}

		public Int32 CallNumber
		{
			get
			{
				return _data.GetInt32(13);
			}
			set
			{
				_data.SetInt32(13, value);
			}
		}

		public Int32 TrxId
		{
			get
			{
				return _data.GetInt32(14);
			}
			set
			{
				_data.SetInt32(14, value);
			}
		}

		public Int32 Period
		{
			get
			{
				return _data.GetInt32(15);
			}
			set
			{
				_data.SetInt32(15, value);
			}
		}

		public Int32 TeamBatting
		{
			get
			{
				return _data.GetInt32(16);
			}
			set
			{
				_data.SetInt32(16, value);
			}
		}

		public Int32 Inning
		{
			get
			{
				return _data.GetInt32(17);
			}
			set
			{
				_data.SetInt32(17, value);
			}
		}

		public Int32 Rating
		{
			get
			{
				return _data.GetInt32(18);
			}
			set
			{
				_data.SetInt32(18, value);
			}
		}

		public Int32 AttachedFileId
		{
			get
			{
				return _data.GetInt32(19);
			}
			set
			{
				_data.SetInt32(19, value);
			}
		}


		/// <summary>
		/// Slot 23 is declared between AttachedFileId at 19 and the timing slots 20 to 22, so slot
		/// numbers cannot be inferred from property order.
		/// </summary>
		public Int32 SourceThreadId
		{
			get
			{
				return _data.GetInt32(23);
			}
			set
			{
				_data.SetInt32(23, value);
			}
		}


		public Int32 LeadInMillisecs
		{
			get
			{
				return _data.GetInt32(20);
			}
		}

		public Int32 MarkRawMillisecs
		{
			get
			{
				return _data.GetInt32(21);
			}
		}

		public Int32 LeadOutMillisecs
		{
			get
			{
				return _data.GetInt32(22);
			}
		}

		/// <summary>
		/// Arguments map to slots as follows: markRaw to 21, leadIn to 20, leadOut to 22, markIn to
		/// 8, mark to 9 and markOut to 10. The parameter order therefore differs from both the slot
		/// order and the property order.
		/// </summary>
		public void SetRowMarkPoints(Int32 markRawMilliSecs, Int32 leadInMilliSecs, Int32 leadOutMilliSecs, Int32 markInMilliSecs, Int32 markMilliSecs, Int32 markOutMilliSecs)
		{
			_data.SetInt32(21, markRawMilliSecs);
			_data.SetInt32(20, leadInMilliSecs);
			_data.SetInt32(22, leadOutMilliSecs);
			_data.SetInt32(8, markInMilliSecs);
			_data.SetInt32(9, markMilliSecs);
			_data.SetInt32(10, markOutMilliSecs);
		}

		public Int32 TriggerAreaId
		{
			get
			{
				return _data.GetInt32(24);
			}
			set
			{
				_data.SetInt32(24, value);
			}
		}

		public String? Filename
		{
			get
			{
				return _data.GetString(25);
			}
			set
			{
				_data.SetString(25, value);
			}
		}

		public Int32 RatingCodeTypeId
		{
			get
			{
				return _data.GetInt32(26);
			}
			set
			{
				_data.SetInt32(26, value);
			}
		}


		public Int32 TriggerCodeTypeId
		{
			get
			{
				return _data.GetInt32(27);
			}
			set
			{
				_data.SetInt32(27, value);
			}
		}

		public Int32 RatingCodeTypeId2
		{
			get
			{
				return _data.GetInt32(28);
			}
			set
			{
				_data.SetInt32(28, value);
			}
		}

		public Int32 RoleCodeTypeId
		{
			get
			{
				return _data.GetInt32(31);
			}
			set
			{
				_data.SetInt32(31, value);
			}
		}

		public Int32 Rating2
		{
			get
			{
				return _data.GetInt32(29);
			}
			set
			{
				_data.SetInt32(29, value);
			}
		}

		public String? TrxType
		{
			get
			{
				return _data.GetString(30);
			}
			set
			{
				_data.SetString(30, value);
			}
		}

		public Int32 TriggerAreaId2
		{
			get
			{
				return _data.GetInt32(32);
			}
			set
			{
				_data.SetInt32(32, value);
			}
		}

		public Int32 TriggerCodeTypeId2
		{
			get
			{
				return _data.GetInt32(33);
			}
			set
			{
				_data.SetInt32(33, value);
			}
		}

		/// <summary>
		/// Index 0 selects the first field of the pair and 1 the second, so index 1 reaches
		/// fldRatingCodeTypeId2. Any other index throws IndexOutOfRangeException from the array
		/// lookup before the record is touched.
		/// </summary>
		public void SetRatingCodeTypeIdByIndex(Int32 index, Int32 value)
		{
			_data.SetInt32((Int32)_ratingCodeTypeIdIndexes[index], value);
		}

		public void SetRatingByIndex(Int32 index, Int32 value)
		{
			_data.SetInt32((Int32)_ratingIndexes[index], value);
		}

		public Int32 GetRatingCodeTypeIdByIndex(Int32 index)
		{
			return _data.GetInt32((Int32)_ratingCodeTypeIdIndexes[index]);
		}

		public Int32 GetRatingByIndex(Int32 index)
		{
			return _data.GetInt32((Int32)_ratingIndexes[index]);
		}

		/// <summary>
		/// This is the length of the code-type table, 2, so valid indexes for the rating accessors
		/// run from 0 to RatingCount - 1.
		/// </summary>
		public static Int32 RatingCount
		{
			get
			{
				return _ratingCodeTypeIdIndexes.Length;
			}
		}

		public void SetTriggerCodeTypeIdByIndex(Int32 index, Int32 value)
		{
			_data.SetInt32((Int32)_triggerCodeTypeIdIndexes[index], value);
		}

		public void SetTriggerAreaIdByIndex(Int32 index, Int32 value)
		{
			_data.SetInt32((Int32)_triggerAreaIdIndexes[index], value);
		}

		public Int32 GetTriggerCodeTypeIdByIndex(Int32 index)
		{
			return _data.GetInt32((Int32)_triggerCodeTypeIdIndexes[index]);
		}

		public Int32 GetTriggerAreaIdByIndex(Int32 index)
		{
			return _data.GetInt32((Int32)_triggerAreaIdIndexes[index]);
		}

		/// <summary>
		/// Counts the trigger code-type table, whose length of 2 matches the trigger area table, so
		/// it bounds all four trigger by-index methods.
		/// </summary>
		public static Int32 TriggerAreaCount
		{
			get
			{
				return _triggerCodeTypeIdIndexes.Length;
			}
		}

		/// <summary>
		/// number is 1-based: 1 maps to fldLong1 at array index 0, and 9 maps to fldLong9. A number
		/// of 0, or anything above MaxLongNumber, throws IndexOutOfRangeException.
		/// </summary>
		public void SetLongByNumber(Int32 number, Int32 value) => _data.SetInt32((Int32)LongFieldIndexes[number - 1], value);

		public Int32 GetLongByNumber(Int32 number) => _data.GetInt32((Int32)LongFieldIndexes[number - 1]);

		#endregion

		#region Internal

		private readonly RecordData _data;

		/// <summary>
		/// Each pair lists the primary field first, matching index 0 of the by-index accessors. The
		/// enum values are cast to Int32 to address RecordData slots.
		/// </summary>
		private static readonly ConversationThreadFieldIndex[] _ratingCodeTypeIdIndexes = { ConversationThreadFieldIndex.fldRatingCodeTypeId, ConversationThreadFieldIndex.fldRatingCodeTypeId2 };

		private static readonly ConversationThreadFieldIndex[] _ratingIndexes = { ConversationThreadFieldIndex.fldRating, ConversationThreadFieldIndex.fldRating2 };

		private static readonly ConversationThreadFieldIndex[] _triggerCodeTypeIdIndexes = { ConversationThreadFieldIndex.fldTriggerCodeTypeId, ConversationThreadFieldIndex.fldTriggerCodeTypeId2 };

		private static readonly ConversationThreadFieldIndex[] _triggerAreaIdIndexes = { ConversationThreadFieldIndex.fldTriggerAreaId, ConversationThreadFieldIndex.fldTriggerAreaId2 };

		/// <summary>
		/// Matches the nine entries of LongFieldIndexes and is the highest number GetLongByNumber
		/// and SetLongByNumber accept.
		/// </summary>
		public const Int32 MaxLongNumber = 9;

		private static readonly ConversationThreadFieldIndex[] LongFieldIndexes =
		[
			ConversationThreadFieldIndex.fldLong1,
			ConversationThreadFieldIndex.fldLong2,
			ConversationThreadFieldIndex.fldLong3,
			ConversationThreadFieldIndex.fldLong4,
			ConversationThreadFieldIndex.fldLong5,
			ConversationThreadFieldIndex.fldLong6,
			ConversationThreadFieldIndex.fldLong7,
			ConversationThreadFieldIndex.fldLong8,
			ConversationThreadFieldIndex.fldLong9,
		];

		#endregion
	}
}
