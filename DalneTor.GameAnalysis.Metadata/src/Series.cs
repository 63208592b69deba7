/*
 * Gives a series record a typed interface over a generic RecordData whose fields are laid out by
 * SeriesMetadata.Invariant. Scalar properties read and write one field each by its
 * SeriesFieldIndex. The cricket power play lists are stored as '~'-joined number strings and are
 * converted on every get and set. Twelve external id slots are reached by a position from 0 to 11,
 * which is mapped through a static table. Packing and merging of those slots is left to
 * ExternalIdsHelper.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// Keeps no values of its own, so every read and write goes straight to the wrapped record.
	/// </summary>
	public sealed class Series
	{
		private readonly RecordData _data;

		/// <summary>
		/// Starts from a new record built on the series invariant metadata, so no validation step
		/// is needed.
		/// </summary>
		public Series()
		{
			_data = new RecordData(SeriesMetadata.Invariant);
		}

		/// <summary>
		/// Checks the record against the series invariant metadata before keeping it. The given
		/// instance is stored as is, so the caller and this wrapper share it and a set through
		/// either one is seen by both.
		/// </summary>
		public Series(RecordData data)
		{
			Utilities.ValidateRecordData(data, SeriesMetadata.Invariant);

			_data = data;
		}

		public static Series Create(RecordData data)
		{
			return new Series(data);
		}

		public RecordData RecordData { get { return _data; } }

		/// <summary>
		/// Wraps the result of RecordData.Clone through Create, so the cloned record passes the
		/// same validation as the constructor.
		/// </summary>
		public Series Clone()
		{
			return Create(_data.Clone());
		}

		/// <summary>
		/// Reads and writes fldSeries, which SeriesMetadata declares as the record's primary key.
		/// </summary>
		public int SeriesId { get { return _data.GetInt32((int)SeriesFieldIndex.fldSeries); } set { _data.SetInt32((int)SeriesFieldIndex.fldSeries, value); } }
		public string Name { get { return _data.GetString((int)SeriesFieldIndex.fldName); } set { _data.SetString((int)SeriesFieldIndex.fldName, value); } }
		public DateTime DateStart { get { return _data.GetDateTime((int)SeriesFieldIndex.fldDateStart); } set { _data.SetDateTime((int)SeriesFieldIndex.fldDateStart, value); } }
		public DateTime DateEnd { get { return _data.GetDateTime((int)SeriesFieldIndex.fldDateEnd); } set { _data.SetDateTime((int)SeriesFieldIndex.fldDateEnd, value); } }
		public int NumberOfRounds { get { return _data.GetInt32((int)SeriesFieldIndex.fldNumberOfRounds); } set { _data.SetInt32((int)SeriesFieldIndex.fldNumberOfRounds, value); } }
		/// <summary>
		/// Stored as one string of invariant-culture numbers joined by '~': {1, 3} is written as
		/// "1~3" and read back by splitting on '~'. Empty entries are dropped on read, so an empty
		/// string gives an empty array. The getter builds a new array on each call, so changing its
		/// elements does not touch the record; assign the array back instead. A null value makes
		/// Array.ConvertAll throw, and a stored piece outside 0 to 255 makes byte.Parse throw.
		/// </summary>
		public byte[] PowerPlayIds_Cricket { get { return Array.ConvertAll<string, byte>(_data.GetString((int)SeriesFieldIndex.fldPowerPlayIds_Cricket).Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries), (string s) => byte.Parse(s, CultureInfo.InvariantCulture)); } set { _data.SetString((int)SeriesFieldIndex.fldPowerPlayIds_Cricket, String.Join("~", Array.ConvertAll<byte, string>(value, (byte v) => v.ToString(CultureInfo.InvariantCulture)))); } }
		/// <summary>
		/// Uses the same '~' encoding but parses each piece as a short. The four power play lists
		/// are separate fields, and nothing here keeps their lengths in step.
		/// </summary>
		public short[] PowerPlayStartOvers_Cricket { get { return Array.ConvertAll<string, short>(_data.GetString((int)SeriesFieldIndex.fldPowerPlayStartOvers_Cricket).Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries), (string s) => short.Parse(s, CultureInfo.InvariantCulture)); } set { _data.SetString((int)SeriesFieldIndex.fldPowerPlayStartOvers_Cricket, String.Join("~", Array.ConvertAll<short, string>(value, (short v) => v.ToString(CultureInfo.InvariantCulture)))); } }
		public short[] PowerPlayEndOvers_Cricket { get { return Array.ConvertAll<string, short>(_data.GetString((int)SeriesFieldIndex.fldPowerPlayEndOvers_Cricket).Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries), (string s) => short.Parse(s, CultureInfo.InvariantCulture)); } set { _data.SetString((int)SeriesFieldIndex.fldPowerPlayEndOvers_Cricket, String.Join("~", Array.ConvertAll<short, string>(value, (short v) => v.ToString(CultureInfo.InvariantCulture)))); } }
		public byte[] PowerPlayOutfieldMaxFielderCounts_Cricket { get { return Array.ConvertAll<string, byte>(_data.GetString((int)SeriesFieldIndex.fldPowerPlayOutfieldMaxFielderCounts_Cricket).Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries), (string s) => byte.Parse(s, CultureInfo.InvariantCulture)); } set { _data.SetString((int)SeriesFieldIndex.fldPowerPlayOutfieldMaxFielderCounts_Cricket, String.Join("~", Array.ConvertAll<byte, string>(value, (byte v) => v.ToString(CultureInfo.InvariantCulture)))); } }
		/// <summary>
		/// Maps to fldDefaultBallType, the one cricket property whose stored field name has no
		/// _Cricket suffix.
		/// </summary>
		public int DefaultBallTypeId_Cricket { get { return _data.GetInt32((int)SeriesFieldIndex.fldDefaultBallType); } set { _data.SetInt32((int)SeriesFieldIndex.fldDefaultBallType, value); } }
		public int DefaultMatchLength_Cricket { get { return _data.GetInt32((int)SeriesFieldIndex.fldDefaultMatchLength_Cricket); } set { _data.SetInt32((int)SeriesFieldIndex.fldDefaultMatchLength_Cricket, value); } }
		public byte BallsPerOver_Cricket { get { return _data.GetByte((int)SeriesFieldIndex.fldBallsPerOver_Cricket); } set { _data.SetByte((int)SeriesFieldIndex.fldBallsPerOver_Cricket, value); } }
		public int RepLevel { get { return _data.GetInt32((int)SeriesFieldIndex.fldRepLevel); } set { _data.SetInt32((int)SeriesFieldIndex.fldRepLevel, value); } }
		public int Territory { get { return _data.GetInt32((int)SeriesFieldIndex.fldTerritory); } set { _data.SetInt32((int)SeriesFieldIndex.fldTerritory, value); } }
		public int Gender { get { return _data.GetInt32((int)SeriesFieldIndex.fldGender); } set { _data.SetInt32((int)SeriesFieldIndex.fldGender, value); } }
		public bool ActiveFlag { get { return _data.GetBoolean((int)SeriesFieldIndex.fldActiveFlag); } set { _data.SetBoolean((int)SeriesFieldIndex.fldActiveFlag, value); } }
		public int SortOrder { get { return _data.GetInt32((int)SeriesFieldIndex.fldSortOrder); } set { _data.SetInt32((int)SeriesFieldIndex.fldSortOrder, value); } }
		public bool Default { get { return _data.GetBoolean((int)SeriesFieldIndex.fldDefault); } set { _data.SetBoolean((int)SeriesFieldIndex.fldDefault, value); } }
		public bool UsePools { get { return _data.GetBoolean((int)SeriesFieldIndex.fldUsePools); } set { _data.SetBoolean((int)SeriesFieldIndex.fldUsePools, value); } }
		/// <summary>
		/// Passes the slot table through Utilities.CloneFieldIndexArray instead of handing out the
		/// static array itself. Positions in the result are the index values that the other
		/// external id methods take.
		/// </summary>
		public static SeriesFieldIndex[] GetExternalIdsFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray<SeriesFieldIndex>(_externalIdsFieldIndexes);
		}

		/// <summary>
		/// Replaces the whole slot with the packed form of values. An index outside 0 to 11 makes
		/// the array lookup throw IndexOutOfRangeException. The int and long overloads below work
		/// the same way.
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
		/// Unlike the setters, which pack values and store the result themselves, this passes the
		/// record and the slot's field index to ExternalIdsHelper, which does the writing.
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
		/// Turns the slot table into plain int field indexes with CastFieldIndexToInt and gives the
		/// helper all twelve of them in table order.
		/// </summary>
		public String[][] GetAllExternalIds()
		{
			return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll<SeriesFieldIndex, int>(_externalIdsFieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Reads one slot's packed string and unpacks it. The Int32 and Int64 variants below read
		/// the same string and differ only in the helper conversion they call.
		/// </summary>
		public String[] GetExternalIdsByIndex(int index)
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

		public string PermittedLicenceeNames { get { return _data.GetString((int)SeriesFieldIndex.fldPermittedLicenceeNames); } set { _data.SetString((int)SeriesFieldIndex.fldPermittedLicenceeNames, value); } }
		public DateTime PermittedLicenceeNamesDateTimeUpdatedUtc { get { return _data.GetDateTime((int)SeriesFieldIndex.fldPermittedLicenceeNamesDateTimeUpdatedUtc); } set { _data.SetDateTime((int)SeriesFieldIndex.fldPermittedLicenceeNamesDateTimeUpdatedUtc, value); } }
		public DateTime EarliestMatchPlayerDate { get { return _data.GetDateTime((int)SeriesFieldIndex.fldEarliestMatchPlayerDate); } set { _data.SetDateTime((int)SeriesFieldIndex.fldEarliestMatchPlayerDate, value); } }
		public DateTime UpdateDateTimeUtc { get { return _data.GetDateTime((int)SeriesFieldIndex.fldUpdateDateTimeUtc); } set { _data.SetDateTime((int)SeriesFieldIndex.fldUpdateDateTimeUtc, value); } }
		public int UpdateLicenceNumber { get { return _data.GetInt32((int)SeriesFieldIndex.fldUpdateLicenceNumber); } set { _data.SetInt32((int)SeriesFieldIndex.fldUpdateLicenceNumber, value); } }

		/// <summary>
		/// Serves as the converter that GetAllExternalIds passes to Utilities.ConvertAll.
		/// </summary>
		private static int CastFieldIndexToInt(SeriesFieldIndex index) { return (int)index; }
		/// <summary>
		/// Position n holds fldExternalIdsn, so the index argument of each external id method is a
		/// position in this table.
		/// </summary>
		private static readonly SeriesFieldIndex[] _externalIdsFieldIndexes = new[] { SeriesFieldIndex.fldExternalIds0, SeriesFieldIndex.fldExternalIds1, SeriesFieldIndex.fldExternalIds2, SeriesFieldIndex.fldExternalIds3, SeriesFieldIndex.fldExternalIds4, SeriesFieldIndex.fldExternalIds5, SeriesFieldIndex.fldExternalIds6, SeriesFieldIndex.fldExternalIds7, SeriesFieldIndex.fldExternalIds8, SeriesFieldIndex.fldExternalIds9, SeriesFieldIndex.fldExternalIds10, SeriesFieldIndex.fldExternalIds11 };
	}
}
