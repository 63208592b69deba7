/*
 * Typed view over a RecordData laid out by MatchPlayerPositionMetadata.Invariant, where each
 * property reads or writes one field by its MatchPlayerPositionFieldIndex value. Playing seconds
 * are kept in six per-period fields addressed by a period number counted from 1.
 */
using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class MatchPlayerPosition
	{
		private readonly RecordData _data;

		// Constructors

		public MatchPlayerPosition()
		{
			_data = new RecordData(MatchPlayerPositionMetadata.Invariant);
		}

		/// <summary>
		/// The data is validated against the metadata before being kept, so a record of a different
		/// layout is rejected when the wrapper is built.
		/// </summary>
		public MatchPlayerPosition(RecordData data)
		{
			Utilities.ValidateRecordData(data, MatchPlayerPositionMetadata.Invariant);
			_data = data;
		}

		public static MatchPlayerPosition Create(RecordData data)
		{
			return new MatchPlayerPosition(data);
		}

		public RecordData RecordData
		{
			get { return _data; }
		}

		// Methods

		public MatchPlayerPosition Clone()
		{
			return Create(_data.Clone());
		}

		// Properties

		public int MatchId
		{
			get { return _data.GetInt32((int)MatchPlayerPositionFieldIndex.fldMatch); }
			set { _data.SetInt32((int)MatchPlayerPositionFieldIndex.fldMatch, value); }
		}

		public int ClubId
		{
			get { return _data.GetInt32((int)MatchPlayerPositionFieldIndex.fldClub); }
			set { _data.SetInt32((int)MatchPlayerPositionFieldIndex.fldClub, value); }
		}

		public int PlayerId
		{
			get { return _data.GetInt32((int)MatchPlayerPositionFieldIndex.fldPlayer); }
			set { _data.SetInt32((int)MatchPlayerPositionFieldIndex.fldPlayer, value); }
		}

		public int PositionId
		{
			get { return _data.GetInt32((int)MatchPlayerPositionFieldIndex.fldPosition); }
			set { _data.SetInt32((int)MatchPlayerPositionFieldIndex.fldPosition, value); }
		}

		/// <summary>
		/// Position in this array is the period number minus 1: entry 0 is period 1 and entry 5 is
		/// period 6.
		/// </summary>
		static readonly MatchPlayerPositionFieldIndex[] _playingSecsFieldIndexes = new MatchPlayerPositionFieldIndex[]{
			MatchPlayerPositionFieldIndex.fldPlayingSecs1,
			MatchPlayerPositionFieldIndex.fldPlayingSecs2,
			MatchPlayerPositionFieldIndex.fldPlayingSecs3,
			MatchPlayerPositionFieldIndex.fldPlayingSecs4,
			MatchPlayerPositionFieldIndex.fldPlayingSecs5,
			MatchPlayerPositionFieldIndex.fldPlayingSecs6
		};

		/// <summary>
		/// Handed out through CloneFieldIndexArray instead of returning the shared static array
		/// itself.
		/// </summary>
		public static MatchPlayerPositionFieldIndex[] GetPlayingSecsFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray<MatchPlayerPositionFieldIndex>(_playingSecsFieldIndexes);
		}

		/// <summary>
		/// Valid periods are 1 to 6: period 1 maps to index 0, fldPlayingSecs1. Periods 0 or 7 fall
		/// outside the array and throw IndexOutOfRangeException, and checked makes int.MinValue
		/// throw OverflowException.
		/// </summary>
		public void SetPlayingSecs(int periodId, int value)
		{
			_data.SetInt32((int)_playingSecsFieldIndexes[checked(periodId-1)], value);
		}

		/// <summary>
		/// Same mapping and range as SetPlayingSecs.
		/// </summary>
		public int GetPlayingSecs(int periodId)
		{
			return _data.GetInt32((int)_playingSecsFieldIndexes[checked(periodId-1)]);
		}

		/// <summary>
		/// Stored as a double, not an int.
		/// </summary>
		public double MatchCount
		{
			get { return _data.GetDouble((int)MatchPlayerPositionFieldIndex.fldMatchCount); }
			set { _data.SetDouble((int)MatchPlayerPositionFieldIndex.fldMatchCount, value); }
		}

		public DateTime UpdateDateTimeUtc
		{
			get { return _data.GetDateTime((int)MatchPlayerPositionFieldIndex.fldUpdateDateTimeUtc); }
			set { _data.SetDateTime((int)MatchPlayerPositionFieldIndex.fldUpdateDateTimeUtc, value); }
		}

		public int UpdateLicenceNumber
		{
			get { return _data.GetInt32((int)MatchPlayerPositionFieldIndex.fldUpdateLicenceNumber); }
			set { _data.SetInt32((int)MatchPlayerPositionFieldIndex.fldUpdateLicenceNumber, value); }
		}
	}
}
