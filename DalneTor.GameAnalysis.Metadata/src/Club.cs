/*
 * Typed view over a single RecordData laid out by ClubMetadata.Invariant. Every property reads or
 * writes one fixed field position, and those positions do not follow declaration order. Twelve
 * external-id slots are reached through _externalIdsFieldIndexes, each storing a packed string
 * that ExternalIdsHelper builds and splits. The record is held by reference, so changes made
 * through the properties and through RecordData are the same changes.
 */
using System;
using System.Text;
using System.Collections.Generic;

using DalneTor;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class Club
	{
		/// <summary>
		/// The only instance state. Every property works on it, and RecordData hands out this same
		/// instance.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Starts from an empty record built with the Club layout.
		/// </summary>
		public Club()
		{
			_data = new RecordData(ClubMetadata.Invariant);
		}

		/// <summary>
		/// Checks the supplied record against the Club metadata, then keeps the caller's instance
		/// rather than copying it, so both sides share edits.
		/// </summary>
		public Club(RecordData data)
		{
			Utilities.ValidateRecordData(data, ClubMetadata.Invariant);
			_data = data;
		}

		public static Club Create(RecordData data)
		{
			return new Club(data);
		}

		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// Clones the underlying record, so edits to the copy don't reach this Club. Going through
		/// Create also repeats the metadata check.
		/// </summary>
		public Club Clone()
		{
			return Club.Create(_data.Clone());
		}

		public int ClubId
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

		public string Code
		{
			get
			{
				return _data.GetString(1);
			}
			set
			{
				_data.SetString(1, value);
			}
		}

		public string Name
		{
			get
			{
				return _data.GetString(2);
			}
			set
			{
				_data.SetString(2, value);
			}
		}

		#region _externalIds methods

		/// <summary>
		/// Returns a copy of the static slot table, so callers can't reorder the mapping all Club
		/// instances share.
		/// </summary>
		public static ClubFieldIndex[] GetExternalIdsFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
		}

		/// <summary>
		/// index is a slot position from 0 to 11 in _externalIdsFieldIndexes, not a field position.
		/// Any other value throws on the array access. Set replaces the stored packed string
		/// outright.
		/// </summary>
		public void SetExternalIdsByIndex(int index, ICollection<string> values)
		{
			_data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
		}

		public void SetExternalIdsByIndex(int index, ICollection<int> values)
		{
			_data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
		}

		public void SetExternalIdsByIndex(int index, ICollection<long> values)
		{
			_data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
		}

		/// <summary>
		/// Unlike Set, the helper works from the value already stored in that field, given the
		/// record and the resolved field position.
		/// </summary>
		public void MergeIntoExternalIdsByIndex(int index, ICollection<string> values)
		{
			ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
		}

		public void MergeIntoExternalIdsByIndex(int index, ICollection<int> values)
		{
			ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
		}

		public void MergeIntoExternalIdsByIndex(int index, ICollection<long> values)
		{
			ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
		}

		/// <summary>
		/// Resolves every slot to its int field position and lets ExternalIdsHelper read them all
		/// in one call.
		/// </summary>
		public string[][] GetAllExternalIds()
		{
			return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Reads the packed string from the slot's field and splits it. The Int32 and Int64
		/// variants below parse the same stored string into numbers.
		/// </summary>
		public string[] GetExternalIdsByIndex(int index)
		{
			return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_externalIdsFieldIndexes[index]));
		}

		public int[] GetExternalInt32IdsByIndex(int index)
		{
			return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_externalIdsFieldIndexes[index]));
		}

		public long[] GetExternalInt64IdsByIndex(int index)
		{
			return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((int)_externalIdsFieldIndexes[index]));
		}

		#endregion

		public string NickName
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

		/// <summary>
		/// Stored at field 8 while LadderPosition, declared after it, uses field 4. Match the
		/// position, not the order, when adding properties.
		/// </summary>
		public int CoachId
		{
			get
			{
				return _data.GetInt32(8);
			}
			set
			{
				_data.SetInt32(8, value);
			}
		}

		public int LadderPosition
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

		public int RepLevelId
		{
			get
			{
				return _data.GetInt32(9);
			}
			set
			{
				_data.SetInt32(9, value);
			}
		}

		public int GenderId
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

		public string Province
		{
			get
			{
				return _data.GetString(10);
			}
			set
			{
				_data.SetString(10, value);
			}
		}

		public int CountryId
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

		public bool ActiveFlag
		{
			get
			{
				return _data.GetBoolean(5);
			}
			set
			{
				_data.SetBoolean(5, value);
			}
		}

		public int SortOrder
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

		public bool Default
		{
			get
			{
				return _data.GetBoolean(7);
			}
			set
			{
				_data.SetBoolean(7, value);
			}
		}

		/// <summary>
		/// The colour properties are held as plain Int32 values. No colour conversion happens in
		/// this class.
		/// </summary>
		public int ButtonForeColorOle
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

		public int ButtonBackColorOle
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

		public int ButtonInterchangeForeColorOle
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

		public int ButtonInterchangeBackColorOle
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

		public int PrintForeColorOle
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

		public int ForeColorOle
		{
			get
			{
				return _data.GetInt32(30);
			}
			set
			{
				_data.SetInt32(30, value);
			}
		}

		public int BackColorOle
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

		/// <summary>
		/// The value goes to SetDateTime unchanged. Its Kind is not converted to UTC here.
		/// </summary>
		public DateTime UpdateDateTimeUtc
		{
			get
			{
				return _data.GetDateTime(32);
			}
			set
			{
				_data.SetDateTime(32, value);
			}
		}

		public int UpdateLicenceNumber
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

		private static int CastFieldIndexToInt(ClubFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Order matters: array position n is external-id slot n, and the ByIndex methods and
		/// GetExternalIdsFieldIndexes all index into it.
		/// </summary>
		private static readonly ClubFieldIndex[] _externalIdsFieldIndexes = {
			ClubFieldIndex.fldExternalIds0,
			ClubFieldIndex.fldExternalIds1,
			ClubFieldIndex.fldExternalIds2,
			ClubFieldIndex.fldExternalIds3,
			ClubFieldIndex.fldExternalIds4,
			ClubFieldIndex.fldExternalIds5,
			ClubFieldIndex.fldExternalIds6,
			ClubFieldIndex.fldExternalIds7,
			ClubFieldIndex.fldExternalIds8,
			ClubFieldIndex.fldExternalIds9,
			ClubFieldIndex.fldExternalIds10,
			ClubFieldIndex.fldExternalIds11
		};
	}
}
