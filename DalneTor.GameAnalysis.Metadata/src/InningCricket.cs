/*
 * Holds one inning row of the tblInning table as a RecordData laid out by
 * InningCricketMetadata.Invariant. It exposes the row's fields as typed properties that read and
 * write that record directly by InningCricketFieldIndex position. The wrapper keeps no other
 * state, so every setter change shows through RecordData and reaches anyone else holding that
 * record. Power-play lists are stored as '~'-joined text. External ids live in ten string fields
 * addressed by slot 0 to 9 and are packed or unpacked by ExternalIdsHelper.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class InningCricket
	{
		/// <summary>
		/// The only state: properties, Clone and the external-id methods all work on this record,
		/// and the RecordData property returns this same field.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Builds a new record from the invariant layout instead of checking one supplied by the
		/// caller.
		/// </summary>
		public InningCricket()
		{
			_data = new RecordData(InningCricketMetadata.Invariant);
		}

		/// <summary>
		/// Checks the supplied record against the inning layout through
		/// Utilities.ValidateRecordData before adopting it, then keeps the record as given, so the
		/// caller and this wrapper share it.
		/// </summary>
		public InningCricket(RecordData data)
		{
			Utilities.ValidateRecordData(data, InningCricketMetadata.Invariant);

			_data = data;
		}

		public static InningCricket Create(RecordData data)
		{
			return new InningCricket(data);
		}

		public RecordData RecordData => _data;

		/// <summary>
		/// Clones the record with RecordData.Clone and wraps the result through Create, so the copy
		/// also passes through the validating constructor.
		/// </summary>
		public InningCricket Clone()
		{
			return Create(_data.Clone());
		}

		public int MatchId
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldMatch); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldMatch, value); }
		}

		public int InningId
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldInning); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldInning, value); }
		}

		public int TeamBattingId
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldTeamBatting); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldTeamBatting, value); }
		}

		public int TeamBowlingId
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldTeamBowling); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldTeamBowling, value); }
		}

		public int SessionNumber
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldSession); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldSession, value); }
		}

		public int PitchConditionId
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldPitchCondition); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldPitchCondition, value); }
		}

		public int OutfieldConditionId
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldOutfieldCondition); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldOutfieldCondition, value); }
		}

		public int DayCount
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldDayCount); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldDayCount, value); }
		}

		public int Mins
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldMins); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldMins, value); }
		}

		public int NEndUmpireId
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldNEndUmpire); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldNEndUmpire, value); }
		}

		public int SEndUmpireId
		{
			get { return _data.GetInt32((int)InningCricketFieldIndex.fldSEndUmpire); }
			set { _data.SetInt32((int)InningCricketFieldIndex.fldSEndUmpire, value); }
		}


		public bool NorthAtTop
		{
			get { return _data.GetBoolean((int)InningCricketFieldIndex.fldNorthAtTop); }
			set { _data.SetBoolean((int)InningCricketFieldIndex.fldNorthAtTop, value); }
		}

		public byte TemperatureId
		{
			get { return _data.GetByte((int)InningCricketFieldIndex.fldTemperatureId); }
			set { _data.SetByte((int)InningCricketFieldIndex.fldTemperatureId, value); }
		}

		public byte HumidityId
		{
			get { return _data.GetByte((int)InningCricketFieldIndex.fldHumidityId); }
			set { _data.SetByte((int)InningCricketFieldIndex.fldHumidityId, value); }
		}

		public byte WindConditionId
		{
			get { return _data.GetByte((int)InningCricketFieldIndex.fldWindConditionId); }
			set { _data.SetByte((int)InningCricketFieldIndex.fldWindConditionId, value); }
		}

		public byte CloudCoverId
		{
			get { return _data.GetByte((int)InningCricketFieldIndex.fldCloudCoverId); }
			set { _data.SetByte((int)InningCricketFieldIndex.fldCloudCoverId, value); }
		}

		public byte CloudColorId
		{
			get { return _data.GetByte((int)InningCricketFieldIndex.fldCloudColorId); }
			set { _data.SetByte((int)InningCricketFieldIndex.fldCloudColorId, value); }
		}

		/// <summary>
		/// The getter splits the stored text on '~', drops empty pieces and parses each one with
		/// the invariant culture: "1~3" gives {1, 3}, and empty text gives an empty array. A
		/// non-numeric piece throws FormatException, and a piece above 255 throws
		/// OverflowException. The setter joins the values back, so {1, 3} is stored as "1~3" and an
		/// empty array as an empty string. A null array makes Array.ConvertAll throw
		/// ArgumentNullException.
		/// </summary>
		public byte[] PowerPlayIds
		{
			get { return Array.ConvertAll(_data.GetString((int)InningCricketFieldIndex.fldPowerPlayIds).Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries), s => byte.Parse(s, System.Globalization.CultureInfo.InvariantCulture)); }
			set { _data.SetString((int)InningCricketFieldIndex.fldPowerPlayIds, string.Join("~", Array.ConvertAll(value, v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)))); }
		}

		/// <summary>
		/// Uses the same '~' encoding as PowerPlayIds but parses each piece as short, so negative
		/// values round-trip ("-2~10" gives {-2, 10}) and a piece outside -32768 to 32767 throws
		/// OverflowException on read.
		/// </summary>
		public short[] PowerPlayStartOvers
		{
			get { return Array.ConvertAll(_data.GetString((int)InningCricketFieldIndex.fldPowerPlayStartOvers).Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries), s => short.Parse(s, System.Globalization.CultureInfo.InvariantCulture)); }
			set { _data.SetString((int)InningCricketFieldIndex.fldPowerPlayStartOvers, string.Join("~", Array.ConvertAll(value, v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)))); }
		}

		public short[] PowerPlayEndOvers
		{
			get { return Array.ConvertAll(_data.GetString((int)InningCricketFieldIndex.fldPowerPlayEndOvers).Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries), s => short.Parse(s, System.Globalization.CultureInfo.InvariantCulture)); }
			set { _data.SetString((int)InningCricketFieldIndex.fldPowerPlayEndOvers, string.Join("~", Array.ConvertAll(value, v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)))); }
		}

		/// <summary>
		/// Uses the same '~' encoding as PowerPlayIds, with each entry limited to 0 to 255.
		/// </summary>
		public byte[] PowerPlayOutfieldMaxFielderCounts
		{
			get { return Array.ConvertAll(_data.GetString((int)InningCricketFieldIndex.fldPowerPlayOutfieldMaxFielderCounts).Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries), s => byte.Parse(s, System.Globalization.CultureInfo.InvariantCulture)); }
			set { _data.SetString((int)InningCricketFieldIndex.fldPowerPlayOutfieldMaxFielderCounts, string.Join("~", Array.ConvertAll(value, v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)))); }
		}

		public byte BattingReferralsLimit
		{
			get { return _data.GetByte((int)InningCricketFieldIndex.fldBattingReferralsLimit); }
			set { _data.SetByte((int)InningCricketFieldIndex.fldBattingReferralsLimit, value); }
		}

		public byte BowlingReferralsLimit
		{
			get { return _data.GetByte((int)InningCricketFieldIndex.fldBowlingReferralsLimit); }
			set { _data.SetByte((int)InningCricketFieldIndex.fldBowlingReferralsLimit, value); }
		}

		/// <summary>
		/// Maps external-id slots 0 to 9 onto ten record fields. Every by-index method looks up its
		/// field here, so an index outside 0 to 9 throws IndexOutOfRangeException before the record
		/// is touched.
		/// </summary>
		private static readonly InningCricketFieldIndex[] _externalIdsFieldIndexes =
		{
			InningCricketFieldIndex.fldExternalIds0,
			InningCricketFieldIndex.fldExternalIds1,
			InningCricketFieldIndex.fldExternalIds2,
			InningCricketFieldIndex.fldExternalIds3,
			InningCricketFieldIndex.fldExternalIds4,
			InningCricketFieldIndex.fldExternalIds5,
			InningCricketFieldIndex.fldExternalIds6,
			InningCricketFieldIndex.fldExternalIds7,
			InningCricketFieldIndex.fldExternalIds8,
			InningCricketFieldIndex.fldExternalIds9,
		};

		/// <summary>
		/// Passes the slot table through Utilities.CloneFieldIndexArray instead of returning this
		/// private static array, which all instances share.
		/// </summary>
		public static InningCricketFieldIndex[] GetExternalIdsFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
		}

		/// <summary>
		/// Overwrites the whole slot with the packed form of the values, whereas the
		/// MergeIntoExternalIdsByIndex overloads hand the record and field number to
		/// ExternalIdsHelper. The int and long overloads below differ only in the element type
		/// passed to PackExternalIds.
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
		/// Turns the slot table into plain field numbers through CastFieldIndexToInt and lets
		/// ExternalIdsHelper read all ten fields from the record.
		/// </summary>
		public string[][] GetAllExternalIds()
		{
			return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt));
		}

		public string[] GetExternalIdsByIndex(int index)
		{
			return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_externalIdsFieldIndexes[index]));
		}

		/// <summary>
		/// Reads the same packed text as GetExternalIdsByIndex but has ExternalIdsHelper convert it
		/// to int. The Int64 variant below does the same for long.
		/// </summary>
		public int[] GetExternalInt32IdsByIndex(int index)
		{
			return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_externalIdsFieldIndexes[index]));
		}

		public long[] GetExternalInt64IdsByIndex(int index)
		{
			return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((int)_externalIdsFieldIndexes[index]));
		}

		/// <summary>
		/// A named method so it can be passed as the conversion delegate to Utilities.ConvertAll in
		/// GetAllExternalIds.
		/// </summary>
		private static int CastFieldIndexToInt(InningCricketFieldIndex index)
		{
			return (int)index;
		}
	}
}
