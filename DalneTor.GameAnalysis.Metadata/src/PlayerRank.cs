using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// PlayerRank record type (proxy to untyped RecordData).
	/// </summary>
	public sealed partial class PlayerRank
	{
		private readonly RecordData _data;

		/// <summary>
		/// Initializes new instance (with no record data reference) that should be added to ORM.
		/// </summary>
		public PlayerRank()
		{
			// A new instance owns a fresh record built from the PlayerRank invariant metadata.
			_data = new RecordData(PlayerRankMetadata.Invariant);
		}

		/// <summary>
		/// Initializes new instance with exising record data reference for use in a query.
		/// </summary>
		public PlayerRank(RecordData data)
		{
			// Data passed in from outside is checked against PlayerRank metadata before it is
			// wrapped. The reference is shared with the caller, not copied.
			Utilities.ValidateRecordData(data, PlayerRankMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Creates new instance with exising record data reference for use in a query.
		/// </summary>
		public static PlayerRank Create(RecordData data)
		{
			return new PlayerRank(data);
		}

		/// <summary>
		/// Gets underlying record data reference.
		/// </summary>
		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// Makes a clone of this instance (also with a cloned record data reference).
		/// </summary>
		public PlayerRank Clone()
		{
			// The clone gets its own copy of the data, so changes to it do not reach the original.
			return Create(_data.Clone());
		}

		#region Accessors: PlayerId

		/// <summary>
		/// Gets or sets PlayerId value.
		/// Licensed player id.
		/// Foreign key to: tblPlayer
		/// </summary>
		public int PlayerId
		{
			get
			{
				return _data.GetInt32((int) PlayerRankFieldIndex.fldPlayer);
			}
			set
			{
				_data.SetInt32((int) PlayerRankFieldIndex.fldPlayer, value);
			}
		}

		#endregion

		#region Accessors: RankCategoryId

		/// <summary>
		/// Gets or sets RankCategoryId value.
		/// Rank category id.
		/// Foreign key to: tblRankCategory
		/// </summary>
		public int RankCategoryId
		{
			get
			{
				return _data.GetInt32((int) PlayerRankFieldIndex.fldRankCategory);
			}
			set
			{
				_data.SetInt32((int) PlayerRankFieldIndex.fldRankCategory, value);
			}
		}

		#endregion

		#region Accessors: Rating

		/// <summary>
		/// Gets collection of rating field indexes (first index denotes the first rating field, etc).
		/// </summary>
		public static PlayerRankFieldIndex[] GetRatingFieldIndexes()
		{
			//Note: for future compatability, we return always cloned array, even though elements are read-only by the caller's code.
			return Utilities.CloneFieldIndexArray(_ratingFieldIndexes);
		}

		/// <summary>
		/// Set value of rating field by rating index.
		/// First rating index is 0, second rating index is 1, etc.
		/// </summary>
		public void SetRatingByIndex(int ratingIndex, int value)
		{
			// The rating index maps through _ratingFieldIndexes. Only 0 and 1 are valid, and 0 is
			// fldRating. Any other index throws from the array access.
			_data.SetInt32((int) _ratingFieldIndexes[ratingIndex], value);
		}

		/// <summary>
		/// Get value of rating field by rating index.
		/// First rating index is 0, second rating index is 1, etc.
		/// </summary>
		public int GetRatingByIndex(int ratingIndex)
		{
			return _data.GetInt32((int) _ratingFieldIndexes[ratingIndex]);
		}

		/// <summary>
		/// The order here defines rating slot numbers. Reordering it would silently swap which
		/// field each slot index reads and writes.
		/// </summary>
		private static readonly PlayerRankFieldIndex[] _ratingFieldIndexes = new []
		{
			PlayerRankFieldIndex.fldRating,
			PlayerRankFieldIndex.fldRating2
		};

		#endregion
	}
}
