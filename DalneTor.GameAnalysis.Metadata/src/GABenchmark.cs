/*
 * GABenchmark is a typed view over one RecordData container laid out by GABenchmarkMetadata,
 * reading and writing values by field position. Five id-like properties use fixed positions 0 to
 * 4, matching the first five fields the metadata declares. The cut-off values and their ARGB
 * colours are reached by a small index that is mapped through static tables of field indexes.
 */
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class GABenchmark
	{
		/// <summary>
		/// Highest valid index for the cut-off accessors, which have ten entries from 0 to 9. The
		/// colour table has eleven entries, from 0 to 10. An index outside these ranges throws
		/// IndexOutOfRangeException from the array lookup.
		/// </summary>
		public const int MaxCutOffIndex = 9;
		public const int MaxCutOffColorArgbIndex = 10;

		/// <summary>
		/// Maps cut-off index n to field fldCutOff followed by n; the enum value is cast to int and
		/// used as the container position.
		/// </summary>
		private static readonly GABenchmarkFieldIndex[] _cutOffFieldIndexes = new[]
		{
			GABenchmarkFieldIndex.fldCutOff0, GABenchmarkFieldIndex.fldCutOff1, GABenchmarkFieldIndex.fldCutOff2,
			GABenchmarkFieldIndex.fldCutOff3, GABenchmarkFieldIndex.fldCutOff4, GABenchmarkFieldIndex.fldCutOff5,
			GABenchmarkFieldIndex.fldCutOff6, GABenchmarkFieldIndex.fldCutOff7, GABenchmarkFieldIndex.fldCutOff8,
			GABenchmarkFieldIndex.fldCutOff9
		};

		private static readonly GABenchmarkFieldIndex[] _cutOffColorArgbFieldIndexes = new[]
		{
			GABenchmarkFieldIndex.fldCutOffColorARGB0, GABenchmarkFieldIndex.fldCutOffColorARGB1, GABenchmarkFieldIndex.fldCutOffColorARGB2,
			GABenchmarkFieldIndex.fldCutOffColorARGB3, GABenchmarkFieldIndex.fldCutOffColorARGB4, GABenchmarkFieldIndex.fldCutOffColorARGB5,
			GABenchmarkFieldIndex.fldCutOffColorARGB6, GABenchmarkFieldIndex.fldCutOffColorARGB7, GABenchmarkFieldIndex.fldCutOffColorARGB8,
			GABenchmarkFieldIndex.fldCutOffColorARGB9, GABenchmarkFieldIndex.fldCutOffColorARGB10
		};

		#region fields

		/// <summary>
		/// The single storage for all values. Properties read and write it directly, so a
		/// GABenchmark and any other holder of the same RecordData see the same changes.
		/// </summary>
		private readonly RecordData _data;

		#endregion

		#region Constructors

		public GABenchmark()
		{
			_data = new RecordData(GABenchmarkMetadata.Invariant);
		}

		/// <summary>
		/// The supplied container is checked against the GABenchmark invariant metadata before it
		/// is stored.
		/// </summary>
		public GABenchmark(RecordData data)
		{
			Utilities.ValidateRecordData(data, GABenchmarkMetadata.Invariant);

			_data = data;
		}

		#endregion

		#region Static methods

		public static GABenchmark Create(RecordData data)
		{
			return new GABenchmark(data);
		}

		/// <summary>
		/// Returns the result of CloneFieldIndexArray rather than the static table itself, so
		/// callers are not handed the array that the accessors use.
		/// </summary>
		public static GABenchmarkFieldIndex[] GetCutOffFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_cutOffFieldIndexes);
		}

		public static GABenchmarkFieldIndex[] GetCutOffColorArgbFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_cutOffColorArgbFieldIndexes);
		}

		#endregion

		#region Public instance properties

		/// <summary>
		/// Gets record's data-container.
		/// </summary>
		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		#endregion

		#region Member methods

		#region Value member methods

		/// <summary>
		/// Copies the container and wraps the copy through Create, which runs the same validation
		/// as the constructor.
		/// </summary>
		public GABenchmark Clone()
		{
			return Create(_data.Clone());
		}

		#endregion

		#region Member properties

		/// <summary>
		/// Position 0 matches fldBenchmark, which defaults to 0 in the metadata.
		/// </summary>
		public int BenchmarkId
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

		public int MatchId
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

		public int ClubId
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

		public int PlayerId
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

		public int BenchmarkType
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

		#endregion

		/// <summary>
		/// For example, index 3 looks up fldCutOff3 in the table and reads that field as a double.
		/// </summary>
		public double GetCutOffByIndex(int index)
		{
			return RecordData.GetDouble((int)_cutOffFieldIndexes[index]);
		}

		public void SetCutOffByIndex(int index, double value)
		{
			RecordData.SetDouble((int)_cutOffFieldIndexes[index], value);
		}

		public int GetCutOffColorArgbByIndex(int index)
		{
			return RecordData.GetInt32((int)_cutOffColorArgbFieldIndexes[index]);
		}

		public void SetCutOffColorArgbByIndex(int index, int value)
		{
			RecordData.SetInt32((int)_cutOffColorArgbFieldIndexes[index], value);
		}

		#endregion
	}
}
