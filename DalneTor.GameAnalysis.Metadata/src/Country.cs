/*
 * Wraps one RecordData laid out by CountryMetadata, exposes typed properties over its fields, and
 * defines that layout: table name, field list, primary key and export behaviour. Country reads and
 * writes through _data by casting CountryFieldIndex values to ints. The twelve external ID slots
 * are reached through _externalIdsFieldIndexes, and each slot holds its IDs packed into one string
 * field. CountryMetadata builds its invariant metadata once in a static initializer and pairs it
 * with the Specific singleton, which answers the game-analysis export questions.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
	#region State.

	public sealed class Country
	{
		/// <summary>
		/// The single store behind every property; RecordData exposes it and Clone duplicates it.
		/// </summary>
		readonly RecordData _data;

		public Country()
		{
			_data = new RecordData(CountryMetadata.Invariant);
		}
		/// <summary>
		/// Checks the incoming data against CountryMetadata.Invariant with ValidateRecordData
		/// before storing it.
		/// </summary>
		public Country(RecordData data)
		{
			data.ValidateRecordData(CountryMetadata.Invariant);

			_data = data;
		}
		/// <summary>
		/// Method-group form for wrapping RecordData rows returned by batch reads.
		/// </summary>
		public static Country Create(RecordData data)
		{
			return new Country(data);
		}

		public RecordData RecordData
		{
			get { return _data; }
		}

		public Country Clone()
		{
			return Create(_data.Clone()); 
		}

		/// <summary>
		/// Backed by the field fldCountry.
		/// </summary>
		public int CountryId
		{
			get { return _data.GetInt32((int)CountryFieldIndex.fldCountry); }
			set { _data.SetInt32((int)CountryFieldIndex.fldCountry, value); }
		}
		public string Code
		{
			get { return _data.GetString((int)CountryFieldIndex.fldCode); }
			set { _data.SetString((int)CountryFieldIndex.fldCode, value); }
		}
		public string Description
		{
			get { return _data.GetString((int)CountryFieldIndex.fldDescription); }
			set { _data.SetString((int)CountryFieldIndex.fldDescription, value); }
		}
		public int SortOrder
		{
			get { return _data.GetInt32((int)CountryFieldIndex.fldSortOrder); }
			set { _data.SetInt32((int)CountryFieldIndex.fldSortOrder, value); }
		}
		public bool Default
		{
			get { return _data.GetBoolean((int)CountryFieldIndex.fldDefault); }
			set { _data.SetBoolean((int)CountryFieldIndex.fldDefault, value); }
		}

    /// <summary>
    /// Gives callers the slot-to-field mapping, passed through CloneFieldIndexArray.
    /// </summary>
    public static CountryFieldIndex[] GetExternalIdsFieldIndexes()
    {
      return _externalIdsFieldIndexes.CloneFieldIndexArray();
    }
		/// <summary>
		/// index selects slot 0 to 11 in _externalIdsFieldIndexes; any other value makes the array
		/// access throw IndexOutOfRangeException. The values replace the slot's content, packed
		/// into one string by PackExternalIds.
		/// </summary>
		public void SetExternalIdsByIndex(int index, System.Collections.Generic.ICollection<string> values)
		{
      _data.SetString((int)_externalIdsFieldIndexes[index], values.PackExternalIds());
		}
		public void SetExternalIdsByIndex(int index, System.Collections.Generic.ICollection<int> values)
		{
      _data.SetString((int)_externalIdsFieldIndexes[index], values.PackExternalIds());
		}
		public void SetExternalIdsByIndex(int index, System.Collections.Generic.ICollection<long> values)
		{
      _data.SetString((int)_externalIdsFieldIndexes[index], values.PackExternalIds());
		}
    /// <summary>
    /// The merge overloads hand the slot's field and the new values to the RecordData helper
    /// instead of overwriting the slot.
    /// </summary>
    public void MergeIntoExternalIdsByIndex(int index, System.Collections.Generic.ICollection<string> values)
    {
      _data.MergeIntoExternalIdsByIndex((int)_externalIdsFieldIndexes[index], values);
    }
    public void MergeIntoExternalIdsByIndex(int index, System.Collections.Generic.ICollection<int> values)
    {
      _data.MergeIntoExternalIdsByIndex((int)_externalIdsFieldIndexes[index], values);
    }
    public void MergeIntoExternalIdsByIndex(int index, System.Collections.Generic.ICollection<long> values)
    {
      _data.MergeIntoExternalIdsByIndex((int)_externalIdsFieldIndexes[index], values);
    }
		/// <summary>
		/// Converts all twelve slot indexes to ints and returns one string array per slot.
		/// </summary>
		public string[][] GetAllExternalIds()
		{
      return _data.GetAllExternalIds(_externalIdsFieldIndexes.ConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// Unpacks the slot's packed string; the Int32 and Int64 variants below parse the same
		/// string into numbers.
		/// </summary>
		public string[] GetExternalIdsByIndex(int index)
		{
      return _data.GetString((int)_externalIdsFieldIndexes[index]).UnpackExternalIds();
		}
        public int[] GetExternalInt32IdsByIndex(int index)
        {
            return _data.GetString((int)_externalIdsFieldIndexes[index]).UnpackExternalIdsToInt32();
        }
        public long[] GetExternalInt64IdsByIndex(int index)
        {
            return _data.GetString((int)_externalIdsFieldIndexes[index]).UnpackExternalIdsToInt64();
        }

    public System.DateTime UpdateDateTimeUtc
    {
      get { return _data.GetDateTime((int)CountryFieldIndex.fldUpdateDateTimeUtc); }
      set { _data.SetDateTime((int)CountryFieldIndex.fldUpdateDateTimeUtc, value); }
    }
    public int UpdateLicenceNumber
    {
      get { return _data.GetInt32((int)CountryFieldIndex.fldUpdateLicenceNumber); }
      set { _data.SetInt32((int)CountryFieldIndex.fldUpdateLicenceNumber, value); }
    }

		#region Private methods.

		private static int CastFieldIndexToInt(CountryFieldIndex index)
		{
			return (int)(index);
		}

		#endregion

		#region Static data.

		/// <summary>
		/// Position in this array is the slot number the ByIndex methods take, so fldExternalIds0
		/// is slot 0; reordering entries remaps every slot.
		/// </summary>
		private static readonly CountryFieldIndex[] _externalIdsFieldIndexes = new CountryFieldIndex[]
		{
            CountryFieldIndex.fldExternalIds0,
            CountryFieldIndex.fldExternalIds1,
            CountryFieldIndex.fldExternalIds2,
            CountryFieldIndex.fldExternalIds3,
            CountryFieldIndex.fldExternalIds4,
            CountryFieldIndex.fldExternalIds5,
            CountryFieldIndex.fldExternalIds6,
            CountryFieldIndex.fldExternalIds7,
            CountryFieldIndex.fldExternalIds8,
            CountryFieldIndex.fldExternalIds9,
            CountryFieldIndex.fldExternalIds10,
            CountryFieldIndex.fldExternalIds11
		};

		#endregion
	}

	#endregion
	#region RecordMetadata.

	public static class CountryMetadata
	{
		#region General.

    public const string TableName = "tblCountry";

		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}
		public static RecordMetadata Instance
		{
			get { return _instance; }
		}

		#endregion
		#region Private methods.

		/// <summary>
		/// Assembles the invariant metadata from the table name and the helpers below; it is called
		/// only from the _invariantInstance initializer.
		/// </summary>
		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata
			(
        TableName,
				GetInvariantFieldMetadata(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes()
			);
		}
		/// <summary>
		/// Each entry names a column and supplies the further arguments FieldInvariantMetadata
		/// takes for it.
		/// </summary>
		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			return new FieldInvariantMetadata[] 
			{
				new FieldInvariantMetadata("fldCountry", 0),												// fldCountryId
        new FieldInvariantMetadata("fldCode", "??", 12),						// fldCode
        new FieldInvariantMetadata("fldDescription", "Unknown", 50),		// fldDescription
				new FieldInvariantMetadata("fldSortOrder", 0),												// fldSortOrder
				new FieldInvariantMetadata("fldDefault", false),												// fldDefault
        new FieldInvariantMetadata("fldExternalIds0", "", 0),										// fldExternalIds0
        new FieldInvariantMetadata("fldExternalIds1", "", 0),										// fldExternalIds1
        new FieldInvariantMetadata("fldExternalIds2", "", 0),										// fldExternalIds2
        new FieldInvariantMetadata("fldExternalIds3", "", 0),										// fldExternalIds3
        new FieldInvariantMetadata("fldExternalIds4", "", 0),										// fldExternalIds4
        new FieldInvariantMetadata("fldExternalIds5", "", 0),										// fldExternalIds5
        new FieldInvariantMetadata("fldExternalIds6", "", 0),										// fldExternalIds6
        new FieldInvariantMetadata("fldExternalIds7", "", 0),										// fldExternalIds7
        new FieldInvariantMetadata("fldExternalIds8", "", 0),										// fldExternalIds8
        new FieldInvariantMetadata("fldExternalIds9", "", 0),										// fldExternalIds9
        new FieldInvariantMetadata("fldExternalIds10", "", 0),										// fldExternalIds10
        new FieldInvariantMetadata("fldExternalIds11", "", 0),										// fldExternalIds11
        new FieldInvariantMetadata("fldUpdateDateTimeUtc", DalneTor.Core.FP.UnknownDate),							// fldUpdateDateTimeUtc
        new FieldInvariantMetadata("fldUpdateLicenceNumber", 28)						// fldUpdateLicenceNumber
			};
		}
		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}
		/// <summary>
		/// Returns null rather than an empty array; RecordInvariantMetadata receives null for
		/// indexes, and likewise for foreign keys below.
		/// </summary>
		private static RecordIndex[] GetIndexes()
		{
			return null;
		}
		private static RecordForeignKey[] GetForeignKeys()
		{
			return null;
		}

		#endregion
		#region Private classes.

		/// <summary>
		/// Singleton: the private constructor and the static _instance make Instance the only way
		/// to reach it.
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			private Specific() 
      { 
      }

			public static Specific Instance
			{
				get { return _instance; }
			}

			#region IRecordMetadataGameAnalysis Members

			public bool ImportableAcrossCallTypes
			{
				get { return true; }
			}

            /// <summary>
            /// context is not read. ImportExport and Standalone both yield an empty condition
            /// string; any other export type throws NotSupportedException naming the type.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				switch (exportType)
				{
                    case RecordExportTypeGameAnalysis.ImportExport:
                    case RecordExportTypeGameAnalysis.Standalone:
						return "";
					default:
                        throw new System.NotSupportedException("Unsupported export type = " + exportType.ToString());
				}
			}

			#endregion

			#region Data members

			private static readonly Specific _instance = new Specific();

			#endregion
		}

		#endregion
		#region Data members.

    /// <summary>
    /// Static initializers run in textual order, so _invariantInstance is built before _instance
    /// uses it; swapping these two lines would pass null to the RecordMetadata constructor.
    /// </summary>
    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
    private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

		#endregion
	}

	#endregion
}
