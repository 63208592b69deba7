/*
 * Defines a typed row whose properties read and write fixed ordinals 0 to 5 of a RecordData. It
 * also defines that table's metadata: field names with defaults, the primary key, a foreign key to
 * tblMatch and export conditions. A record built without data gets fresh RecordData from the
 * invariant metadata, while one built from data is validated against it first.
 */
using System;
using DalneTor.Core;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class GpsDataMatchOffset
	{
		private readonly RecordData _data;

		public GpsDataMatchOffset()
		{
			_data = new RecordData(GpsDataMatchOffsetMetadata.Invariant);
		}

		public GpsDataMatchOffset(RecordData data)
		{
			// The data is checked against this table's invariant metadata before it is kept.
			Utilities.ValidateRecordData(data, GpsDataMatchOffsetMetadata.Invariant);
			_data = data;
		}

		public static GpsDataMatchOffset Create(RecordData data)
		{
			return new GpsDataMatchOffset(data);
		}

		public RecordData RecordData
		{
			get { return _data; }
		}

		public GpsDataMatchOffset Clone()
		{
			return Create(_data.Clone());
		}

		/// <summary>
		/// Ordinal 0 matches fldMatchId, the first entry of GetInvariantFieldMetadata, and each
		/// later property follows that array's order. Reordering either side breaks the mapping.
		/// </summary>
		public Int32 MatchId
		{
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		public Int32 Period
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}

		public DateTime PeriodAbsStartTime
		{
			get { return _data.GetDateTime(2); }
			set { _data.SetDateTime(2, value); }
		}

		public DateTime PeriodAbsEndTime
		{
			get { return _data.GetDateTime(3); }
			set { _data.SetDateTime(3, value); }
		}

		public Int32 PeriodRelStartTime
		{
			get { return _data.GetInt32(4); }
			set { _data.SetInt32(4, value); }
		}

		public Int32 PeriodRelEndTime
		{
			get { return _data.GetInt32(5); }
			set { _data.SetInt32(5, value); }
		}
	}

	public static class GpsDataMatchOffsetMetadata
	{
		public const string TableName = "tblGpsDataMatchOffset";

		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			private Specific() { }

			private static readonly Specific _instance = new Specific();

			public static Specific Instance
			{
				get { return _instance; }
			}

			public bool ImportableAcrossCallTypes
			{
				get { return true; }
			}

			/// <summary>
			/// Both supported export types need context to be an ExportContext_Match, and the
			/// condition filters fldMatchId over its MatchCalls. Any other context type fails the
			/// cast with InvalidCastException, and other export types throw NotSupportedException.
			/// </summary>
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, Object context)
			{
				switch (exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
					case RecordExportTypeGameAnalysis.Standalone:
					{
						var matchCalls = ((ExportContext_Match)context).MatchCalls;
						return ExtractGameAnalysis.BuildMatchExportSqlCondition(matchCalls, GpsDataMatchOffsetFieldIndex.fldMatchId, null);
					}
					default:
						throw new NotSupportedException("Unsupported export type = " + exportType);
				}
			}
		}

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			return new FieldInvariantMetadata[] {
				new FieldInvariantMetadata("fldMatchId", FP.UnknownId),
				new FieldInvariantMetadata("fldPeriod", 0),
				new FieldInvariantMetadata("fldPeriodAbsStartTime", FP.UnknownDate),
				new FieldInvariantMetadata("fldPeriodAbsEndTime", FP.UnknownDate),
				new FieldInvariantMetadata("fldPeriodRelStartTime", 0),
				new FieldInvariantMetadata("fldPeriodRelEndTime", 0)
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(2);
		}

		private static RecordIndex[] GetIndexes()
		{
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// FP.UnknownId, the default of fldMatchId, is listed as a value the foreign key to
			// tblMatch.fldMatch ignores.
			var ignoreValues = new int[] { FP.UnknownId };
			return new RecordForeignKey[] {
				new RecordForeignKey(
					new RecordForeignKeyField((int)GpsDataMatchOffsetFieldIndex.fldMatchId, "fldMatch", ignoreValues),
					"tblMatch"
					)
			};
		}

		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}

		/// <summary>
		/// Static initializers run in textual order, so _invariantInstance is already built here.
		/// Moving this line above it would pass null.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, GpsDataMatchOffsetMetadata.Specific.Instance);

		public static RecordMetadata Instance
		{
			get { return _instance; }
		}
	}
}
