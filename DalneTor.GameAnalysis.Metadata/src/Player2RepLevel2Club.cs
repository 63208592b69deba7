/*
 * Wraps one RecordData record laid out by Player2RepLevel2ClubMetadata.Invariant that links a
 * player, a rep level and a club, and exposes each field as a typed property that reads or writes
 * its slot by Player2RepLevel2ClubFieldIndex. Besides the link and its sequence number, it keeps
 * two parallel groups of debut details, selection debut and run-on debut, each with season, match,
 * opposition, venue and a note. It also holds the last season and an active flag. The record is
 * the only state: construction either starts a new record or validates a supplied one, and Clone
 * wraps a cloned record through Create.
 */
using System.Text;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
   /// <summary>
   /// No field is cached; every getter reads _data when called and every setter writes straight
   /// into it.
   /// </summary>
   public sealed class Player2RepLevel2Club
    {
        public Player2RepLevel2Club()
        {
            _data = new RecordData(Player2RepLevel2ClubMetadata.Invariant);
        }

        /// <summary>
        /// Passes the record to Utilities.ValidateRecordData against this type's metadata before
        /// storing it; if that call throws, no instance is created.
        /// </summary>
        public Player2RepLevel2Club(RecordData data)
        {
            Utilities.ValidateRecordData(data, Player2RepLevel2ClubMetadata.Invariant);

            _data = data;
        }

        public static Player2RepLevel2Club Create(RecordData data)
        {
            return new Player2RepLevel2Club(data);
        }

        /// <summary>
        /// Returns the stored _data that every property reads and writes.
        /// </summary>
        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Clones the record and wraps the result through Create, so the copy goes through the same
        /// validation as a supplied record.
        /// </summary>
        public Player2RepLevel2Club Clone()
        {
            return Create(_data.Clone());
        }

        #region Member Values

        public int PlayerId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldPlayer); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldPlayer, value); }
        }

        public int RepLevelId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldRepLevel); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldRepLevel, value); }
        }

        public int ClubId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldClub); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldClub, value); }
        }

        /// <summary>
        /// Stored alongside the player, rep level and club IDs; nothing in this type assigns or
        /// checks it.
        /// </summary>
        public int SeqNo
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldSeqNo); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldSeqNo, value); }
        }

        #region Selection Debut Fields

        /// <summary>
        /// The selection debut fields and the run-on debut fields below carry the same four IDs and
        /// a note, each group in its own record fields, so setting one group never changes the
        /// other.
        /// </summary>
        public int SelectionDebutSeasonId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutSeason); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutSeason, value); }
        }

        public int SelectionDebutMatchId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutMatch); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutMatch, value); }
        }

        public int SelectionDebutOppositionId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutOpposition); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutOpposition, value); }
        }

        public int SelectionDebutVenueId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutVenue); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutVenue, value); }
        }

        public string SelectionDebutNote
        {
            get { return _data.GetString((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutNote); }
            set { _data.SetString((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutNote, value); }
        }

        #endregion

        #region Run On Debut Fields

        public int RunOnDebutSeasonId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutSeason); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutSeason, value); }
        }

        public int RunOnDebutMatchId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutMatch); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutMatch, value); }
        }

        public int RunOnDebutOppositionId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutOpposition); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutOpposition, value); }
        }

        public int RunOnDebutVenueId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutVenue); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutVenue, value); }
        }

        public string RunOnDebutNote
        {
            get { return _data.GetString((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutNote); }
            set { _data.SetString((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutNote, value); }
        }

        #endregion

        public int LastSeasonId
        {
            get { return _data.GetInt32((int)Player2RepLevel2ClubFieldIndex.fldLastSeason); }
            set { _data.SetInt32((int)Player2RepLevel2ClubFieldIndex.fldLastSeason, value); }
        }

        public bool ActiveFlag
        {
            get { return _data.GetBoolean((int)Player2RepLevel2ClubFieldIndex.fldActiveFlag); }
            set { _data.SetBoolean((int)Player2RepLevel2ClubFieldIndex.fldActiveFlag, value); }
        }

        #endregion
        #region Members

        /// <summary>
        /// Assigned only in a constructor.
        /// </summary>
        private readonly RecordData _data;

        #endregion
    }
}
