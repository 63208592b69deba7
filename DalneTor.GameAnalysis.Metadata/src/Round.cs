namespace DalneTor.GameAnalysis.Metadata
{
    using System;
    using System.Collections.Generic;
    using DalneTor.Metadata;

    // Database record class for Round.

    public sealed class Round
    {
        /// <summary>
        /// Every property reads and writes through this one RecordData. The reference never
        /// changes, but its contents can.
        /// </summary>
        private readonly RecordData _data;

        public Round()
        {
            // A new record takes its field layout from RoundMetadata.Invariant, so the slot
            // numbers below index into that layout.
            _data = new RecordData(RoundMetadata.Invariant);
        }

        public Round(RecordData data)
        {
            // The data is checked against the Round layout first, so a record built from another
            // table's metadata is rejected before any slot is read.
            Utilities.ValidateRecordData(data, RoundMetadata.Invariant);
            // The instance is wrapped, not copied, so changes made here show in the caller's
            // RecordData and the other way round.
            _data = data;
        }

        public static Round Create(RecordData data)
        {
            return new Round(data);
        }

        public RecordData RecordData
        {
            get
            {
                return _data;
            }
        }

        public Round Clone()
        {
            // The data is cloned before wrapping, so changes to the clone do not reach this
            // record's data.
            return Create(_data.Clone());
        }

        // Database record get and set methods for field fldSeasonId.

        public int SeasonId
        {
            get
            {
                // Slot numbers are fixed positions in the Round layout and don't follow the order
                // of the properties. The flags, for example, run from 13 down to 11, and
                // MatchesPerRound comes back at 7.
                return _data.GetInt32(0);
            }

            set
            {
                _data.SetInt32(0, value);
            }
        }

        // Database record get and set methods for field fldSeriesId.

        public int SeriesId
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

        // Database record get and set methods for field fldPoolId.

        public int PoolId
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

        // Database record get and set methods for field fldRoundId.

        public int RoundId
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

        // Database record get and set methods for field fldRoundNumber.

        public int RoundNumber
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

        // Database record get and set methods for field fldName.

        public string Name
        {
            get
            {
                return _data.GetString(5);
            }

            set
            {
                _data.SetString(5, value);
            }
        }

        // Database record get and set methods for field fldContemporaryName.

        public string ContemporaryName
        {
            get
            {
                return _data.GetString(6);
            }

            set
            {
                _data.SetString(6, value);
            }
        }

        // Database record get and set methods for field fldIsPlayOff.

        public bool IsPlayOff
        {
            get
            {
                // IsPlayOff is slot 13, not 11; the three finals flags are stored in the reverse
                // of their order here.
                return _data.GetBoolean(13);
            }

            set
            {
                _data.SetBoolean(13, value);
            }
        }

        // Database record get and set methods for field fldIsGrandFinal.

        public bool IsGrandFinal
        {
            get
            {
                return _data.GetBoolean(12);
            }

            set
            {
                _data.SetBoolean(12, value);
            }
        }

        // Database record get and set methods for field fldIsFinal.

        public bool IsFinal
        {
            get
            {
                return _data.GetBoolean(11);
            }

            set
            {
                _data.SetBoolean(11, value);
            }
        }

        // Database record get and set methods for field fldIsCurrentRound.

        public bool IsCurrentRound
        {
            get
            {
                // Slot 14 comes after the other flags, although this property sits between them
                // and MatchesPerRound.
                return _data.GetBoolean(14);
            }

            set
            {
                _data.SetBoolean(14, value);
            }
        }

        // Database record get and set methods for field fldMatchesPerRound.

        public int MatchesPerRound
        {
            get
            {
                return _data.GetInt32(7);
            }

            set
            {
                _data.SetInt32(7, value);
            }
        }

        // Database record get and set methods for field fldActiveFlag.

        public bool ActiveFlag
        {
            get
            {
                return _data.GetBoolean(8);
            }

            set
            {
                _data.SetBoolean(8, value);
            }
        }

        // Database record get and set methods for field fldSortOrder.

        public int SortOrder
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

        // Database record get and set methods for field fldDefault.

        public bool Default
        {
            get
            {
                return _data.GetBoolean(10);
            }

            set
            {
                _data.SetBoolean(10, value);
            }
        }

        // External id helper methods.

        public static RoundFieldIndex[] GetExternalIdsFieldIndexes()
        {
            // A copy is handed out so callers cannot reorder or overwrite the shared static index
            // table.
            return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
        }

        public void SetExternalIdsByIndex(int index, ICollection<string> values)
        {
            // The index is a position in the external id table, from 0 to 11, not a field slot. A
            // value outside that range throws IndexOutOfRangeException before any write.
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

        public string[][] GetAllExternalIds()
        {
            // Returns one unpacked array for each of the twelve external id slots, in table order.
            return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt));
        }

        public string[] GetExternalIdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        public int[] GetExternalInt32IdsByIndex(int index)
        {
            // The typed getters unpack the same stored string as GetExternalIdsByIndex; only the
            // element type of the result changes.
            return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        public long[] GetExternalInt64IdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        // Database record get and set methods for field fldUpdateDateTimeUtc.

        public DateTime UpdateDateTimeUtc
        {
            get
            {
                // The timestamp and licence number sit at slots 27 and 28, after the external id
                // slots in the layout.
                return _data.GetDateTime(27);
            }

            set
            {
                _data.SetDateTime(27, value);
            }
        }

        // Database record get and set methods for field fldUpdateLicenceNumber.

        public int UpdateLicenceNumber
        {
            get
            {
                return _data.GetInt32(28);
            }

            set
            {
                _data.SetInt32(28, value);
            }
        }

        private static int CastFieldIndexToInt(RoundFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// The order here sets the meaning of the index in the ExternalIds methods: index 0 is
        /// fldExternalIds0 and index 11 is fldExternalIds11. Reordering it would move stored ids to
        /// other slots.
        /// </summary>
        private static readonly RoundFieldIndex[] _externalIdsFieldIndexes = new RoundFieldIndex[] { RoundFieldIndex.fldExternalIds0, RoundFieldIndex.fldExternalIds1, RoundFieldIndex.fldExternalIds2, RoundFieldIndex.fldExternalIds3, RoundFieldIndex.fldExternalIds4, RoundFieldIndex.fldExternalIds5, RoundFieldIndex.fldExternalIds6, RoundFieldIndex.fldExternalIds7, RoundFieldIndex.fldExternalIds8, RoundFieldIndex.fldExternalIds9, RoundFieldIndex.fldExternalIds10, RoundFieldIndex.fldExternalIds11 };
    }
}
