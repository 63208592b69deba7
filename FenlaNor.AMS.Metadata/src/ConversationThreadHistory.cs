/*
 * A typed view over one RecordData row laid out by ConversationThreadHistoryMetadata.Invariant.
 * Each field property reads or writes one slot of _data by casting a
 * ConversationThreadHistoryFieldIndex member to int, so the wrapper keeps no values of its own. A
 * new instance starts from a fresh RecordData built from that metadata; one built around existing
 * data first has it checked against the same metadata. Paired fields such as Rating and Rating2
 * can also be reached by position through small static index tables. A further group of int fields
 * is reached by number through the metadata's GetLongFieldIndexByNumber mapping.
 */
using System;

using DalneTor;
using DalneTor.Utilities;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Sealed, with _data as its only instance state; two instances share values only if they wrap
	/// the same RecordData object.
	/// </summary>
	public sealed class ConversationThreadHistory
	{
		/// <summary>
		/// Starts a new record whose layout comes from ConversationThreadHistoryMetadata.Invariant;
		/// slots keep whatever RecordData gives them until set.
		/// </summary>
		public ConversationThreadHistory()
		{
			_data = new RecordData(ConversationThreadHistoryMetadata.Invariant);
		}

		/// <summary>
		/// Utilities.ValidateRecordData runs before _data is assigned; what counts as a mismatch,
		/// and how it is reported, is up to that method.
		/// </summary>
		public ConversationThreadHistory(RecordData data)
		{
			Utilities.ValidateRecordData(data, ConversationThreadHistoryMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Factory with a method-group shape, so a list of RecordData can be converted with
		/// ConvertAll(Create), the way the comment helpers use ConversationThreadComment.Create.
		/// </summary>
		public static ConversationThreadHistory Create(RecordData data)
		{
			return new ConversationThreadHistory(data);
		}

		/// <summary>
		/// Returns the wrapped object itself, not a copy, so writes through it show in this
		/// instance's properties and the other way round.
		/// </summary>
		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// Copies the record with RecordData.Clone and wraps the copy through Create, so the clone
		/// is validated again; how deep the copy goes depends on RecordData.Clone.
		/// </summary>
		public ConversationThreadHistory Clone()
		{
			return Create(_data.Clone());
		}

		/// <summary>
		/// Each field property is a thin typed accessor: getter and setter use the same field
		/// index, and the Get or Set method (Int32, DateTime or String) matches the property's C#
		/// type.
		/// </summary>
		public int ConversationThreadHistoryId
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldConversationThreadHistoryId);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldConversationThreadHistoryId, value);
			}
		}

		public int ConversationThreadId
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldConversationThreadId);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldConversationThreadId, value);
			}
		}

		public int ConversationId
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldConversationId);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldConversationId, value);
			}
		}

		public int Creator
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldCreator);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldCreator, value);
			}
		}

		public int ModifiedBy
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldModifiedBy);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldModifiedBy, value);
			}
		}

		/// <summary>
		/// No time-zone conversion happens here; the DateTime given is stored as is and returned as
		/// stored.
		/// </summary>
		public DateTime DateCreatedUtc
		{
			get
			{
				return _data.GetDateTime((int)ConversationThreadHistoryFieldIndex.fldDateCreatedUtc);
			}

			set
			{
				_data.SetDateTime((int)ConversationThreadHistoryFieldIndex.fldDateCreatedUtc, value);
			}
		}

		public DateTime DateModifiedUtc
		{
			get
			{
				return _data.GetDateTime((int)ConversationThreadHistoryFieldIndex.fldDateModifiedUtc);
			}

			set
			{
				_data.SetDateTime((int)ConversationThreadHistoryFieldIndex.fldDateModifiedUtc, value);
			}
		}

		/// <summary>
		/// String fields use GetString and SetString on the same index.
		/// </summary>
		public string Text
		{
			get
			{
				return _data.GetString((int)ConversationThreadHistoryFieldIndex.fldText);
			}

			set
			{
				_data.SetString((int)ConversationThreadHistoryFieldIndex.fldText, value);
			}
		}

		public int SortOrder
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldSortOrder);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldSortOrder, value);
			}
		}

		public int MarkInMillisecs
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldMarkInMillisecs);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldMarkInMillisecs, value);
			}
		}

		public int MarkMillisecs
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldMarkMillisecs);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldMarkMillisecs, value);
			}
		}

		public int MarkOutMillisecs
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldMarkOutMillisecs);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldMarkOutMillisecs, value);
			}
		}

		public int Angle
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldAngle);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldAngle, value);
			}
		}

		public int MatchId
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldMatchId);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldMatchId, value);
			}
		}

		public int CallNumber
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldCallNumber);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldCallNumber, value);
			}
		}

		public int TrxId
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldTrxId);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldTrxId, value);
			}
		}

		public int Period
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldPeriod);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldPeriod, value);
			}
		}

		public int TeamBatting
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldTeamBatting);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldTeamBatting, value);
			}
		}

		public int Inning
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldInning);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldInning, value);
			}
		}

		public DateTime DateLastUpdatedUtc
		{
			get
			{
				return _data.GetDateTime((int)ConversationThreadHistoryFieldIndex.fldDateLastUpdatedUtc);
			}

			set
			{
				_data.SetDateTime((int)ConversationThreadHistoryFieldIndex.fldDateLastUpdatedUtc, value);
			}
		}

		public int LastUpdatedById
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldLastUpdatedById);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldLastUpdatedById, value);
			}
		}

		public int LeadInMillisecs
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldLeadInMillisecs);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldLeadInMillisecs, value);
			}
		}

		public int MarkRawMillisecs
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldMarkRawMillisecs);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldMarkRawMillisecs, value);
			}
		}

		public int LeadOutMillisecs
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldLeadOutMillisecs);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldLeadOutMillisecs, value);
			}
		}

		/// <summary>
		/// Same slot as GetRatingByIndex(0) and SetRatingByIndex(0).
		/// </summary>
		public int Rating
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldRating);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldRating, value);
			}
		}

		public int AttachedFileId
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldAttachedFileId);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldAttachedFileId, value);
			}
		}

		public int SourceThreadId
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldSourceThreadId);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldSourceThreadId, value);
			}
		}

		public int TriggerAreaId
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldTriggerAreaId);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldTriggerAreaId, value);
			}
		}

		public string Filename
		{
			get
			{
				return _data.GetString((int)ConversationThreadHistoryFieldIndex.fldFilename);
			}

			set
			{
				_data.SetString((int)ConversationThreadHistoryFieldIndex.fldFilename, value);
			}
		}

		public int RatingCodeTypeId
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldRatingCodeTypeId);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldRatingCodeTypeId, value);
			}
		}

		public int TriggerCodeTypeId
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldTriggerCodeTypeId);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldTriggerCodeTypeId, value);
			}
		}

		/// <summary>
		/// Same slot as GetRatingCodeTypeIdByIndex(1) and SetRatingCodeTypeIdByIndex(1); the named
		/// and the indexed accessors are two routes to one field.
		/// </summary>
		public int RatingCodeTypeId2
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldRatingCodeTypeId2);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldRatingCodeTypeId2, value);
			}
		}

		public int Rating2
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldRating2);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldRating2, value);
			}
		}

		public string TrxType
		{
			get
			{
				return _data.GetString((int)ConversationThreadHistoryFieldIndex.fldTrxType);
			}

			set
			{
				_data.SetString((int)ConversationThreadHistoryFieldIndex.fldTrxType, value);
			}
		}

		public int TriggerAreaId2
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldTriggerAreaId2);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldTriggerAreaId2, value);
			}
		}

		public int TriggerCodeTypeId2
		{
			get
			{
				return _data.GetInt32((int)ConversationThreadHistoryFieldIndex.fldTriggerCodeTypeId2);
			}

			set
			{
				_data.SetInt32((int)ConversationThreadHistoryFieldIndex.fldTriggerCodeTypeId2, value);
			}
		}

		/// <summary>
		/// Position table for the rating code type pair: index 0 is fldRatingCodeTypeId and 1 is
		/// fldRatingCodeTypeId2. This order defines what callers mean by an index. It has to stay
		/// aligned with _ratingIndexes so that a code type and its rating share a position.
		/// </summary>
		private static readonly ConversationThreadHistoryFieldIndex[] _ratingCodeTypeIdIndexes =
			new ConversationThreadHistoryFieldIndex[]
			{
				ConversationThreadHistoryFieldIndex.fldRatingCodeTypeId,
				ConversationThreadHistoryFieldIndex.fldRatingCodeTypeId2
			};

		/// <summary>
		/// Example: SetRatingCodeTypeIdByIndex(1, 7) writes 7 into fldRatingCodeTypeId2. An index
		/// outside 0 to 1 throws IndexOutOfRangeException from the array lookup before _data is
		/// touched.
		/// </summary>
		public void SetRatingCodeTypeIdByIndex(int index, int value)
		{
			_data.SetInt32((int)_ratingCodeTypeIdIndexes[index], value);
		}

		private static readonly ConversationThreadHistoryFieldIndex[] _ratingIndexes =
			new ConversationThreadHistoryFieldIndex[]
			{
				ConversationThreadHistoryFieldIndex.fldRating,
				ConversationThreadHistoryFieldIndex.fldRating2
			};

		/// <summary>
		/// Writes Rating at index 0 or Rating2 at index 1, with the same bounds as the code type
		/// setter.
		/// </summary>
		public void SetRatingByIndex(int index, int value)
		{
			_data.SetInt32((int)_ratingIndexes[index], value);
		}

		/// <summary>
		/// Reads the code type at the given position; same bounds as its setter.
		/// </summary>
		public int GetRatingCodeTypeIdByIndex(int index)
		{
			return _data.GetInt32((int)_ratingCodeTypeIdIndexes[index]);
		}

		/// <summary>
		/// Reads Rating or Rating2 by position.
		/// </summary>
		public int GetRatingByIndex(int index)
		{
			return _data.GetInt32((int)_ratingIndexes[index]);
		}

		/// <summary>
		/// Counts the code type table, which has as many entries as _ratingIndexes (2 as listed).
		/// Loops from 0 to RatingCount - 1 therefore fit both the rating and the code type
		/// accessors.
		/// </summary>
		public static int RatingCount
		{
			get
			{
				return _ratingCodeTypeIdIndexes.Length;
			}
		}

		/// <summary>
		/// Index 0 is fldTriggerCodeTypeId and 1 is fldTriggerCodeTypeId2, paired by position with
		/// _triggerAreaIndexes.
		/// </summary>
		private static readonly ConversationThreadHistoryFieldIndex[] _triggerCodeTypeIdIndexes =
			new ConversationThreadHistoryFieldIndex[]
			{
				ConversationThreadHistoryFieldIndex.fldTriggerCodeTypeId,
				ConversationThreadHistoryFieldIndex.fldTriggerCodeTypeId2
			};

		public void SetTriggerCodeTypeIdByIndex(int index, int value)
		{
			_data.SetInt32((int)_triggerCodeTypeIdIndexes[index], value);
		}

		private static readonly ConversationThreadHistoryFieldIndex[] _triggerAreaIndexes =
			new ConversationThreadHistoryFieldIndex[]
			{
				ConversationThreadHistoryFieldIndex.fldTriggerAreaId,
				ConversationThreadHistoryFieldIndex.fldTriggerAreaId2
			};

		/// <summary>
		/// Example: SetTriggerAreaByIndex(0, 3) writes 3 into TriggerAreaId, while index 1 targets
		/// TriggerAreaId2.
		/// </summary>
		public void SetTriggerAreaByIndex(int index, int value)
		{
			_data.SetInt32((int)_triggerAreaIndexes[index], value);
		}

		/// <summary>
		/// Reads TriggerCodeTypeId or TriggerCodeTypeId2 by position.
		/// </summary>
		public int GetTriggerCodeTypeIdByIndex(int index)
		{
			return _data.GetInt32((int)_triggerCodeTypeIdIndexes[index]);
		}

		/// <summary>
		/// Reads TriggerAreaId or TriggerAreaId2 by position.
		/// </summary>
		public int GetTriggerAreaByIndex(int index)
		{
			return _data.GetInt32((int)_triggerAreaIndexes[index]);
		}

		/// <summary>
		/// Taken from the trigger code type table, whose length equals the trigger area table's, so
		/// it bounds indexes for both the area and the code type accessors.
		/// </summary>
		public static int TriggerAreaCount
		{
			get
			{
				return _triggerCodeTypeIdIndexes.Length;
			}
		}

		/// <summary>
		/// Must equal the count of long fields that
		/// ConversationThreadHistoryMetadata.GetLongFieldIndexByNumber maps, which is 9.
		/// </summary>
		public const int MaxLongNumber = 9;

		/// <summary>
		/// Maps number to a field index with
		/// ConversationThreadHistoryMetadata.GetLongFieldIndexByNumber, then writes an Int32 there.
		/// Which numbers are accepted, and what happens outside them, is decided by that mapping.
		/// </summary>
		public void SetLongByNumber(int number, int value)
		{
			_data.SetInt32((int)ConversationThreadHistoryMetadata.GetLongFieldIndexByNumber(number), value);
		}

		/// <summary>
		/// Reads through the same number-to-field mapping as SetLongByNumber, so both always
		/// address the same slot for a given number.
		/// </summary>
		public int GetLongByNumber(int number)
		{
			return _data.GetInt32((int)ConversationThreadHistoryMetadata.GetLongFieldIndexByNumber(number));
		}

		/// <summary>
		/// Set once in a constructor and never replaced, so the wrapper stays bound to one
		/// RecordData; its contents still change through the setters and through anyone holding the
		/// RecordData property.
		/// </summary>
		readonly RecordData _data;
	}
}
