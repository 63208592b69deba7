/*
 * Wraps a RecordData laid out by BenchmarkMetadata.Invariant and exposes its fields as typed
 * properties, each reading or writing one field by its BenchmarkFieldIndex ordinal, so the object
 * holds no state beyond _data. A benchmark stores up to ten cut-off values, counted by
 * CutOffCount, plus one name and four ARGB colours per band, with one more band than there are
 * cut-offs. The static index tables map a position to the matching field. FindCutOffIndex places a
 * value into a band, and SelectBestMatchBenchmarkNoDB picks, from benchmarks already in memory,
 * the one whose person, gender and age limits fit an athlete best.
 */
using System;
using System.Text;

using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class Benchmark
    {
        public Benchmark()
        {
            _data = new RecordData(BenchmarkMetadata.Invariant);
        }
        /// <summary>
        /// Rejects RecordData that does not match BenchmarkMetadata.Invariant via
        /// Utilities.ValidateRecordData before keeping it. The instance then shares that RecordData
        /// with the caller, so later writes on either side are seen by both.
        /// </summary>
        public Benchmark(RecordData data)
        {
            Utilities.ValidateRecordData(data, BenchmarkMetadata.Invariant);
            _data = data;
        }

        public static Benchmark Create(RecordData data)
        {
            return new Benchmark(data);
        }

        /// <summary>
        /// Returns the live backing record, the same reference held in _data, so setting a property
        /// changes what this returns.
        /// </summary>
        public RecordData RecordData { get { return _data; } }
        private readonly RecordData _data;

        /// <summary>
        /// Wraps _data.Clone() through Create, so the clone passes the same validation as any other
        /// RecordData.
        /// </summary>
        public Benchmark Clone()
        {
            return Benchmark.Create(_data.Clone());
        }

	    /// <summary>
	    /// Each property reads or writes one field of _data through its enum ordinal; nothing is
	    /// cached, so values always come from the backing record.
	    /// </summary>
	    public int BenchmarkId
	    {
		    get { return _data.GetInt32((int)BenchmarkFieldIndex.fldBenchmark); }
		    set { _data.SetInt32((int)BenchmarkFieldIndex.fldBenchmark, value); }
	    }
	
	    public int BenchmarkSetId
	    {
		    get { return _data.GetInt32((int)BenchmarkFieldIndex.fldBenchmarkSet); }
		    set { _data.SetInt32((int)BenchmarkFieldIndex.fldBenchmarkSet, value); }
	    }
	
	    public int Group
	    {
		    get { return _data.GetInt32((int)BenchmarkFieldIndex.fldGroup); }
		    set { _data.SetInt32((int)BenchmarkFieldIndex.fldGroup, value); }
	    }
	
	    /// <summary>
	    /// Number of cut-off values in use. GetCutOffs reads this many entries, and the name and
	    /// colour getters read one more. The tables hold ten cut-off slots and eleven per-band
	    /// slots, so a count above ten makes those loops throw IndexOutOfRangeException.
	    /// </summary>
	    public int CutOffCount
	    {
		    get { return _data.GetInt32((int)BenchmarkFieldIndex.fldCutOffCount); }
		    set { _data.SetInt32((int)BenchmarkFieldIndex.fldCutOffCount, value); }
	    }

        /// <summary>
        /// Reads the cut-offs in position order; a negative CutOffCount makes the array allocation
        /// throw.
        /// </summary>
        public double[] GetCutOffs()
        {
            int count = this.CutOffCount;
            double[] values = new double[count];
            for (int i = 0; i < count; i++)
                values[i] = this.GetCutOffByIndex(i);
            return values;
        }
        /// <summary>
        /// The index is a position into _cutOffFieldIndexes, 0 to 9. It is not checked against
        /// CutOffCount, so a slot beyond the count can be written.
        /// </summary>
        public void SetCutOffByIndex(int index, double value)
        {
            _data.SetDouble((int)_cutOffFieldIndexes[index], value);
        }
        public double GetCutOffByIndex(int index)
        {
            return _data.GetDouble((int)_cutOffFieldIndexes[index]);
        }
        /// <summary>
        /// Names are per band, so there are CutOffCount + 1 of them. With two cut-offs there are
        /// three names: below the first, between the two, and at or above the second.
        /// </summary>
        public string[] GetCutOffNames()
        {
            int count = this.CutOffCount + 1;
            string[] values = new string[count];
            for (int i = 0; i < count; i++)
                values[i] = this.GetCutOffFieldNameByIndex(i);
            return values;
        }
        public void SetCutOffFieldNameByIndex(int index, string value)
        {
            _data.SetString((int)_cutOffNameFieldIndexes[index], value);
        }
        public string GetCutOffFieldNameByIndex(int index)
        {
            return _data.GetString((int)_cutOffNameFieldIndexes[index]);
        }
        /// <summary>
        /// Follows the same count + 1 rule as the names, giving one background colour per band; the
        /// four colour getters differ only in which index table they read.
        /// </summary>
        public int[] GetCutOffBackColorsArgb()
        {
            int count = this.CutOffCount + 1;
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
                values[i] = this.GetCutOffFieldBackColorByIndex(i);
            return values;
        }
        public void SetCutOffFieldBackColorByIndex(int index, int value)
        {
            _data.SetInt32((int)_cutOffBackColorArgbFieldIndexes[index], value);
        }
        public int GetCutOffFieldBackColorByIndex(int index)
        {
            return _data.GetInt32((int)_cutOffBackColorArgbFieldIndexes[index]);
        }
        public int[] GetCutOffForeColorsArgb()
        {
            int count = this.CutOffCount + 1;
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
                values[i] = this.GetCutOffFieldForeColorByIndex(i);
            return values;
        }
        public void SetCutOffFieldForeColorByIndex(int index, int value)
        {
            _data.SetInt32((int)_cutOffForeColorArgbFieldIndexes[index], value);
        }
        public int GetCutOffFieldForeColorByIndex(int index)
        {
            return _data.GetInt32((int)_cutOffForeColorArgbFieldIndexes[index]);
        }
        public int[] GetCutOffBackColorHoversArgb()
        {
            int count = this.CutOffCount + 1;
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
                values[i] = this.GetCutOffFieldBackColorHoverByIndex(i);
            return values;
        }
        public void SetCutOffFieldBackColorHoverByIndex(int index, int value)
        {
            _data.SetInt32((int)_cutOffBackColorHoverArgbFieldIndexes[index], value);
        }
        public int GetCutOffFieldBackColorHoverByIndex(int index)
        {
            return _data.GetInt32((int)_cutOffBackColorHoverArgbFieldIndexes[index]);
        }
        public int[] GetCutOffForeColorHoversArgb()
        {
            int count = this.CutOffCount + 1;
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
                values[i] = this.GetCutOffFieldForeColorHoverByIndex(i);
            return values;
        }
        public void SetCutOffFieldForeColorHoverByIndex(int index, int value)
        {
            _data.SetInt32((int)_cutOffForeColorHoverArgbFieldIndexes[index], value);
        }
        public int GetCutOffFieldForeColorHoverByIndex(int index)
        {
            return _data.GetInt32((int)_cutOffForeColorHoverArgbFieldIndexes[index]);
        }
        		
        public int Creator
		{
			get { return _data.GetInt32((int)BenchmarkFieldIndex.fldCreator); }
			set { _data.SetInt32((int)BenchmarkFieldIndex.fldCreator, value); }
		}
		public int ModifiedBy
		{
			get { return _data.GetInt32((int)BenchmarkFieldIndex.fldModifiedBy); }
			set { _data.SetInt32((int)BenchmarkFieldIndex.fldModifiedBy, value); }
		}
		public DateTime DateCreatedUTC
		{
			get { return _data.GetDateTime((int)BenchmarkFieldIndex.fldDateCreatedUTC); }
			set { _data.SetDateTime((int)BenchmarkFieldIndex.fldDateCreatedUTC, value); }
		}
		public DateTime DateModifiedUtc
		{
			get { return _data.GetDateTime((int)BenchmarkFieldIndex.fldDateModifiedUtc); }
			set { _data.SetDateTime((int)BenchmarkFieldIndex.fldDateModifiedUtc, value); }
		}

        /// <summary>
        /// Gender, MinAge, MaxAge and Person are the criteria SelectBestMatchBenchmarkNoDB tests.
        /// An age limit of -1 means unset, while Gender and Person count as unset when zero or
        /// below, or when equal to FP.UnknownId.
        /// </summary>
        public int Gender
        {
            get { return _data.GetInt32((int)BenchmarkFieldIndex.fldGender); }
            set { _data.SetInt32((int)BenchmarkFieldIndex.fldGender, value); }
        }
        public int MinAge
        {
            get { return _data.GetInt32((int)BenchmarkFieldIndex.fldMinAge); }
            set { _data.SetInt32((int)BenchmarkFieldIndex.fldMinAge, value); }
        }
        public int MaxAge
        {
            get { return _data.GetInt32((int)BenchmarkFieldIndex.fldMaxAge); }
            set { _data.SetInt32((int)BenchmarkFieldIndex.fldMaxAge, value); }
        }
        public int Person
        {
            get { return _data.GetInt32((int)BenchmarkFieldIndex.fldPerson); }
            set { _data.SetInt32((int)BenchmarkFieldIndex.fldPerson, value); }
        }
        public double MinimumReasonableValue
        {
            get { return _data.GetDouble((int)BenchmarkFieldIndex.fldMinimumReasonableValue); }
            set { _data.SetDouble((int)BenchmarkFieldIndex.fldMinimumReasonableValue, value); }
        }
        public double MaximumReasonableValue
        {
            get { return _data.GetDouble((int)BenchmarkFieldIndex.fldMaximumReasonableValue); }
            set { _data.SetDouble((int)BenchmarkFieldIndex.fldMaximumReasonableValue, value); }
        }
        /// <summary>
        /// Returns the band a value falls in, from 0 to CutOffCount, which indexes the name and
        /// colour arrays. It walks the cut-offs in order and stops at the first one greater than
        /// the value, so they must be ascending. Example with cut-offs 10, 20, 30: value 25 passes
        /// 10 and 20, stops at 30 and returns 2; value 5 returns 0; value 30 returns 3, because
        /// equality counts as reaching a cut-off.
        /// </summary>
        public int FindCutOffIndex(double value)
        {
            int cutOffCount = this.CutOffCount;
            // Starts at -1 so that a value below the first cut-off, or a CutOffCount of zero,
            // yields band 0 after the +1.
            int selectedCutOffIndex = -1;
            for (int i = 0; i < cutOffCount; i++)
            {
                if (value >= this.GetCutOffByIndex(i))
                    selectedCutOffIndex = i;
                else
                    break;
            }
            return selectedCutOffIndex + 1;
        }

        /// <summary>
        /// Chooses among in-memory benchmarks without any database call. Each set criterion acts as
        /// a filter: a Person, Gender, MinAge or MaxAge that does not fit rules the benchmark out.
        /// One that fits adds to its score, 100 for Person and 1 for each of the others, so a
        /// person-specific match outranks any generic one. Returns null when benchmarks is null or
        /// empty or none fits; on equal scores the earliest in the array wins, because the
        /// comparison is strict.
        /// </summary>
        public static Benchmark SelectBestMatchBenchmarkNoDB(Benchmark[] benchmarks, int selectedAthleteId, int genderId, DateTime asAt, DateTime dob)
        {
            Benchmark bm = null;
            if (benchmarks != null && benchmarks.Length != 0)
            {
                // Starts below zero so that a benchmark with no criteria at all, scoring 0, can
                // still be chosen.
                int score_sel = -1;
                for (int bi = 0; bi < benchmarks.Length; bi++)
                {
                    int score = 0;
                    bool isbenchmarkmatching = true;
                    // Person counts as set only when positive and not FP.UnknownId; otherwise it
                    // neither filters nor scores.
                    if (benchmarks[bi].Person > 0 && benchmarks[bi].Person != FP.UnknownId)
                    {
                        if (benchmarks[bi].Person == selectedAthleteId)
                            score = score + 100;
                        else
                            isbenchmarkmatching = false;
                    }
                    if (benchmarks[bi].Gender > 0 && benchmarks[bi].Gender != FP.UnknownId)
                    {
                        if (benchmarks[bi].Gender == genderId)
                            score++;
                        else
                            isbenchmarkmatching = false;
                    }
                    // Age in whole years is computed only when both dates are known and an age
                    // limit is set. Example: someone born on day 200 of a year and assessed on day
                    // 150 eighteen years later gives 18 - 1 = 17, since the birthday has not yet
                    // come that year.
                    int age = 0;
                    if (asAt != DalneTor.Core.FP.UnknownDate && dob != DalneTor.Core.FP.UnknownDate)
                    {
                        if (benchmarks[bi].MinAge != -1 || benchmarks[bi].MaxAge != -1)
                        {
                            age = asAt.Year - dob.Year;
                            if (asAt.DayOfYear < dob.DayOfYear)
                                age--;
                        }
                    }
                    // When an age limit is set, unknown dates fail the check rather than pass it,
                    // and the short-circuit means the zero left in age is never compared.
                    if (benchmarks[bi].MinAge != -1)
                    {
                        if (asAt != DalneTor.Core.FP.UnknownDate && dob != DalneTor.Core.FP.UnknownDate && benchmarks[bi].MinAge <= age)
                            score++;
                        else
                            isbenchmarkmatching = false;
                    }
                    if (benchmarks[bi].MaxAge != -1)
                    {
                        if (asAt != DalneTor.Core.FP.UnknownDate && dob != DalneTor.Core.FP.UnknownDate && benchmarks[bi].MaxAge >= age)
                            score++;
                        else
                            isbenchmarkmatching = false;
                    }
                    if (isbenchmarkmatching == true && score > score_sel)
                    {
                        bm = benchmarks[bi];
                        score_sel = score;
                    }
                }
            }
            return bm;
        }

        /// <summary>
        /// Ten cut-off value fields in position order; position i is the threshold read by
        /// GetCutOffByIndex(i) and FindCutOffIndex.
        /// </summary>
        private static readonly BenchmarkFieldIndex[] _cutOffFieldIndexes = new BenchmarkFieldIndex[]{BenchmarkFieldIndex.fldCutOff0, BenchmarkFieldIndex.fldCutOff1, BenchmarkFieldIndex.fldCutOff2, BenchmarkFieldIndex.fldCutOff3, BenchmarkFieldIndex.fldCutOff4, BenchmarkFieldIndex.fldCutOff5, BenchmarkFieldIndex.fldCutOff6, BenchmarkFieldIndex.fldCutOff7, BenchmarkFieldIndex.fldCutOff8, BenchmarkFieldIndex.fldCutOff9
        };
        /// <summary>
        /// Eleven entries, one more than the cut-off table, because CutOffCount thresholds split
        /// values into CutOffCount + 1 bands; the colour tables below follow the same layout.
        /// </summary>
        private static readonly BenchmarkFieldIndex[] _cutOffNameFieldIndexes = new BenchmarkFieldIndex[]{BenchmarkFieldIndex.fldCutOffName0, BenchmarkFieldIndex.fldCutOffName1, BenchmarkFieldIndex.fldCutOffName2, BenchmarkFieldIndex.fldCutOffName3, BenchmarkFieldIndex.fldCutOffName4, BenchmarkFieldIndex.fldCutOffName5, BenchmarkFieldIndex.fldCutOffName6, BenchmarkFieldIndex.fldCutOffName7, BenchmarkFieldIndex.fldCutOffName8, BenchmarkFieldIndex.fldCutOffName9, BenchmarkFieldIndex.fldCutOffName10
        };
        private static readonly BenchmarkFieldIndex[] _cutOffBackColorArgbFieldIndexes = new BenchmarkFieldIndex[] { BenchmarkFieldIndex.fldCutOffColorARGB0, BenchmarkFieldIndex.fldCutOffColorARGB1, BenchmarkFieldIndex.fldCutOffColorARGB2, BenchmarkFieldIndex.fldCutOffColorARGB3, BenchmarkFieldIndex.fldCutOffColorARGB4, BenchmarkFieldIndex.fldCutOffColorARGB5, BenchmarkFieldIndex.fldCutOffColorARGB6, BenchmarkFieldIndex.fldCutOffColorARGB7, BenchmarkFieldIndex.fldCutOffColorARGB8, BenchmarkFieldIndex.fldCutOffColorARGB9, BenchmarkFieldIndex.fldCutOffColorARGB10
        };
        private static readonly BenchmarkFieldIndex[] _cutOffForeColorArgbFieldIndexes = new BenchmarkFieldIndex[]{BenchmarkFieldIndex.fldCutOffForeColorARGB0, BenchmarkFieldIndex.fldCutOffForeColorARGB1, BenchmarkFieldIndex.fldCutOffForeColorARGB2, BenchmarkFieldIndex.fldCutOffForeColorARGB3, BenchmarkFieldIndex.fldCutOffForeColorARGB4, BenchmarkFieldIndex.fldCutOffForeColorARGB5, BenchmarkFieldIndex.fldCutOffForeColorARGB6, BenchmarkFieldIndex.fldCutOffForeColorARGB7, BenchmarkFieldIndex.fldCutOffForeColorARGB8, BenchmarkFieldIndex.fldCutOffForeColorARGB9, BenchmarkFieldIndex.fldCutOffForeColorARGB10
        };
        private static readonly BenchmarkFieldIndex[] _cutOffBackColorHoverArgbFieldIndexes = new BenchmarkFieldIndex[]{BenchmarkFieldIndex.fldCutOffColorHoverARGB0, BenchmarkFieldIndex.fldCutOffColorHoverARGB1, BenchmarkFieldIndex.fldCutOffColorHoverARGB2, BenchmarkFieldIndex.fldCutOffColorHoverARGB3, BenchmarkFieldIndex.fldCutOffColorHoverARGB4, BenchmarkFieldIndex.fldCutOffColorHoverARGB5, BenchmarkFieldIndex.fldCutOffColorHoverARGB6, BenchmarkFieldIndex.fldCutOffColorHoverARGB7, BenchmarkFieldIndex.fldCutOffColorHoverARGB8, BenchmarkFieldIndex.fldCutOffColorHoverARGB9, BenchmarkFieldIndex.fldCutOffColorHoverARGB10
        };
        private static readonly BenchmarkFieldIndex[] _cutOffForeColorHoverArgbFieldIndexes = new BenchmarkFieldIndex[]{BenchmarkFieldIndex.fldCutOffForeColorHoverARGB0, BenchmarkFieldIndex.fldCutOffForeColorHoverARGB1, BenchmarkFieldIndex.fldCutOffForeColorHoverARGB2, BenchmarkFieldIndex.fldCutOffForeColorHoverARGB3, BenchmarkFieldIndex.fldCutOffForeColorHoverARGB4, BenchmarkFieldIndex.fldCutOffForeColorHoverARGB5, BenchmarkFieldIndex.fldCutOffForeColorHoverARGB6, BenchmarkFieldIndex.fldCutOffForeColorHoverARGB7, BenchmarkFieldIndex.fldCutOffForeColorHoverARGB8, BenchmarkFieldIndex.fldCutOffForeColorHoverARGB9, BenchmarkFieldIndex.fldCutOffForeColorHoverARGB10
        };
    }
}
