/*
 * Wraps one RecordData record laid out by PlayerMetadata.Invariant and exposes each player field
 * as a typed property that reads or writes the slot named by a PlayerFieldIndex value. The record
 * is the only state, so a property set is seen by anything else holding the same RecordData.
 * Enum-valued fields are stored as Int32 and cast on the way in and out. Three club slots are kept
 * as an ordered primary, secondary and tertiary list by two shuffle methods. Twelve external-ID
 * slots each hold a packed string handled by ExternalIdsHelper, and static helpers turn cricket
 * hand, bowling style and pace values into short display codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// No instance member caches a field value; each getter reads _data at the moment it is called.
    /// </summary>
    public sealed class Player
    {
        /// <summary>
        /// Starts a fresh record from the player metadata; its initial field values are whatever a
        /// new RecordData holds.
        /// </summary>
        public Player()
        {
            _data = new RecordData(PlayerMetadata.Invariant);
        }

        /// <summary>
        /// Checks the supplied record with Utilities.ValidateRecordData against the player metadata
        /// before storing it; if that call throws, no Player is created.
        /// </summary>
        public Player(RecordData data)
        {
            Utilities.ValidateRecordData(data, PlayerMetadata.Invariant);

            _data = data;
        }

        /// <summary>
        /// Static factory with the same validation as the RecordData constructor; Clone goes
        /// through it.
        /// </summary>
        public static Player Create(RecordData data)
        {
            return new Player(data);
        }

        /// <summary>
        /// Returns the stored _data that every property reads and writes.
        /// </summary>
        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Clones the record, then wraps the clone through Create, so the copy passes the same
        /// metadata validation as a supplied record.
        /// </summary>
        public Player Clone()
        {
            return Create(_data.Clone());
        }

        public int PlayerId
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldPlayer); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldPlayer, value); }
        }

        public string Surname
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldSurname); }
            set { _data.SetString((int)PlayerFieldIndex.fldSurname, value); }
        }

        public bool NameConfirmed_Cricket
        {
            get { return _data.GetBoolean((int)PlayerFieldIndex.fldNameConfirmed); }
            set { _data.SetBoolean((int)PlayerFieldIndex.fldNameConfirmed, value); }
        }

        public string OtherNames
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldOtherNames); }
            set { _data.SetString((int)PlayerFieldIndex.fldOtherNames, value); }
        }

        public string Initials
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldInitials); }
            set { _data.SetString((int)PlayerFieldIndex.fldInitials, value); }
        }

        /// <summary>
        /// Stored as Int32; the enum cast accepts any stored integer, so a value with no matching
        /// PlayerNameFormat member comes back unchanged rather than failing.
        /// </summary>
        public PlayerNameFormat NameFormat
        {
            get { return (PlayerNameFormat)_data.GetInt32((int)PlayerFieldIndex.fldNameFormat); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldNameFormat, (int)value); }
        }

        #region Fields with array indexers

        /// <summary>
        /// Club field indexes in slot order: primary, secondary, tertiary.
        /// </summary>
        private static readonly PlayerFieldIndex[] _clubFieldIndexes = {
            PlayerFieldIndex.fldClub,
            PlayerFieldIndex.fldClub2,
            PlayerFieldIndex.fldClub3,
        };

        /// <summary>
        /// Hands out the club slot indexes through Utilities.CloneFieldIndexArray instead of
        /// returning the static array itself.
        /// </summary>
        public static PlayerFieldIndex[] GetClubFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_clubFieldIndexes);
        }

        #endregion

        #region clubId fields

        /// <summary>Signed primary, secondary and tertiary clubIds.</summary>
        public int ClubId
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldClub); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldClub, value); }
        }


        public int Club2Id
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldClub2); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldClub2, value); }
        }

        public int Club3Id
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldClub3); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldClub3, value); }
        }

        /// <summary>
        /// Removes clubId from the three club slots and moves later clubs up to close the gap,
        /// writing _unknownId into the tertiary slot. The checks run from tertiary to primary, each
        /// on the values left by the one before. With slots (A, B, C), removing B gives (A, C,
        /// unknown) and removing A gives (B, C, unknown). With (A, B, B), removing B clears both
        /// copies to give (A, unknown, unknown). A clubId held in no slot leaves all three
        /// unchanged.
        /// </summary>
        public void RemoveAndShuffleClubId(int clubId)
        {
            if(Club3Id == clubId)
            {
                Club3Id = _unknownId;
            }
            if(Club2Id == clubId)
            {
                Club2Id = Club3Id;
                Club3Id = _unknownId;
            }
            if(ClubId == clubId)
            {
                ClubId = Club2Id;
                Club2Id = Club3Id;
                Club3Id = _unknownId;
            }
        }

        /// <summary>
        /// Makes clubId the primary club first, then moves it to the slot chosen by index, keeping
        /// the other clubs in their relative order. An index of 0 leaves it primary and 1 makes it
        /// secondary. Any other value, including 2 or a negative number, makes it tertiary. With
        /// slots (A, B, C), setting C at index 0 gives (C, A, B), and setting A at index 2 gives
        /// (B, C, A).
        /// </summary>
        public void ShuffleAndSetClubId(int clubId, int index)
        {
            // Step one: if clubId is secondary it swaps with the primary; if it is tertiary, the
            // primary and secondary each shift down one slot. A clubId held in no slot simply
            // overwrites the primary, so with (A, B, C) setting D at index 0 gives (D, B, C).
            if(ClubId != clubId)
            {
                if(Club2Id == clubId)
                {
                    Club2Id = ClubId;
                }
                if(Club3Id == clubId)
                {
                    Club3Id = Club2Id;
                    Club2Id = ClubId;
                }
                ClubId = clubId;
            }
            // Step two relies on step one having left clubId primary. For index 1, slots (C, A, B)
            // become (A, C, B). Otherwise the three rotate so clubId lands last, turning (C, A, B)
            // into (A, B, C). Each inner check skips the move when the target slot already holds
            // clubId.
            if(index != 0)
            {
                if(index == 1)
                {
                    if(Club2Id != clubId)
                    {
                        ClubId = Club2Id;
                        Club2Id = clubId;
                    }
                }
                else
                {
                    if(Club3Id != clubId)
                    {
                        ClubId = Club2Id;
                        Club2Id = Club3Id;
                        Club3Id = clubId;
                    }
                }
            }
        }
        #endregion clubId fields

        public string JumperText
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldJumperText); }
            set { _data.SetString((int)PlayerFieldIndex.fldJumperText, value); }
        }

        public string PositionCode
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldPositionCode); }
            set { _data.SetString((int)PlayerFieldIndex.fldPositionCode, value); }
        }

        public string PositionCode2
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldPositionCode2); }
            set { _data.SetString((int)PlayerFieldIndex.fldPositionCode2, value); }
        }

        public int PositionKey
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldPositionKey); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldPositionKey, value); }
        }

        public int PositionKey2
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldPositionKey2); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldPositionKey2, value); }
        }

        /// <summary>Generic external Ids, indexed 0-N.</summary>
        private static readonly PlayerFieldIndex[] _externalIdsFieldIndexes = {
            PlayerFieldIndex.fldExternalIds0,
            PlayerFieldIndex.fldExternalIds1,
            PlayerFieldIndex.fldExternalIds2,
            PlayerFieldIndex.fldExternalIds3,
            PlayerFieldIndex.fldExternalIds4,
            PlayerFieldIndex.fldExternalIds5,
            PlayerFieldIndex.fldExternalIds6,
            PlayerFieldIndex.fldExternalIds7,
            PlayerFieldIndex.fldExternalIds8,
            PlayerFieldIndex.fldExternalIds9,
            PlayerFieldIndex.fldExternalIds10,
            PlayerFieldIndex.fldExternalIds11,
        };

        /// <summary>
        /// Returns the twelve external-ID field indexes, positions 0 to 11, through
        /// Utilities.CloneFieldIndexArray.
        /// </summary>
        public static PlayerFieldIndex[] GetExternalIdsFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
        }

        /// <summary>
        /// Every index-based external-ID method looks the slot up in the twelve-entry table, so an
        /// index outside 0 to 11 throws IndexOutOfRangeException before the record is touched. This
        /// overload replaces the slot's whole content with the values packed into one string by
        /// ExternalIdsHelper.PackExternalIds.
        /// </summary>
        public void SetExternalIdsByIndex(int index, ICollection<string> values)
        {
            _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        /// <summary>
        /// Same replacement as the string overload, with int values packed by the matching
        /// PackExternalIds overload.
        /// </summary>
        public void SetExternalIdsByIndex(int index, ICollection<int> values)
        {
            _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        /// <summary>
        /// Same replacement for long values.
        /// </summary>
        public void SetExternalIdsByIndex(int index, ICollection<long> values)
        {
            _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        /// <summary>
        /// Unlike SetExternalIdsByIndex, this does not write a freshly packed string. It passes the
        /// record and the slot's field number to ExternalIdsHelper.MergeIntoExternalIdsByIndex,
        /// which reads and writes that slot itself.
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
        /// Converter handed to Utilities.ConvertAll by GetAllExternalIds to turn the enum table
        /// into plain field numbers.
        /// </summary>
        private static int CastFieldIndexToInt(PlayerFieldIndex index) { return (int)index; }

        /// <summary>Returns an array with an entry for each external ID table (different external ID sources).  Entry with
        ///  index matching sourceId contains an array with the associated ID(s) from the source.</summary>
        public string[][] GetAllExternalIds()
        {
            // The helper takes int field numbers, so the enum table is converted first.
            int[] intFieldIndexes = Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt);
            return ExternalIdsHelper.GetAllExternalIds(_data, intFieldIndexes);
        }

        /// <summary>
        /// Reads the slot's packed string and splits it back into IDs with
        /// ExternalIdsHelper.UnpackExternalIds; the Int32 and Int64 variants below read the same
        /// slot and differ only in the unpack call.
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

        public string NaturalFoot
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldNaturalFoot); }
            set { _data.SetString((int)PlayerFieldIndex.fldNaturalFoot, value); }
        }

        public string NaturalHand
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldNaturalHand); }
            set { _data.SetString((int)PlayerFieldIndex.fldNaturalHand, value); }
        }

        public bool IsCaptain
        {
            get { return _data.GetBoolean((int)PlayerFieldIndex.fldCaptain); }
            set { _data.SetBoolean((int)PlayerFieldIndex.fldCaptain, value); }
        }

        public bool ViceCaptain
        {
            get { return _data.GetBoolean((int)PlayerFieldIndex.fldViceCaptain); }
            set { _data.SetBoolean((int)PlayerFieldIndex.fldViceCaptain, value); }
        }

        public bool ActiveFlag
        {
            get { return _data.GetBoolean((int)PlayerFieldIndex.fldActiveFlag); }
            set { _data.SetBoolean((int)PlayerFieldIndex.fldActiveFlag, value); }
        }

        /// <remarks>Date-part only.</remarks>
        public DateTime DOB
        {
            get { return _data.GetDateTime((int)PlayerFieldIndex.fldDOB); }
            set { _data.SetDateTime((int)PlayerFieldIndex.fldDOB, value); }
        }

        public int GenderId
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldGender); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldGender, value); }
        }

        public int JuniorClubId
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldJuniorClub); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldJuniorClub, value); }
        }

        public int HeightCms
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldHeightCms); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldHeightCms, value); }
        }

        public int WeightKgs
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldWeightKgs); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldWeightKgs, value); }
        }

        public string BirthCity
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldBirthCity); }
            set { _data.SetString((int)PlayerFieldIndex.fldBirthCity, value); }
        }

        public int BirthCountryId
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldBirthCountry); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldBirthCountry, value); }
        }

        public int Nationality
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldNationality); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldNationality, value); }
        }

        public int MaxHeartRateBpm
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldMaxHeartRateBpm); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldMaxHeartRateBpm, value); }
        }

        public int MaxSprintSpeedCps
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldMaxSprintSpeedCps); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldMaxSprintSpeedCps, value); }
        }

        public string NickName
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldNickName); }
            set { _data.SetString((int)PlayerFieldIndex.fldNickName, value); }
        }

        public string SponsorName
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldSponsorName); }
            set { _data.SetString((int)PlayerFieldIndex.fldSponsorName, value); }
        }

        /// <summary>
        /// Stored as Int32 like NameFormat; BatsLeftHanded_Cricket reads the same field.
        /// </summary>
        public Laterality BatterHand_Cricket
        {
            get { return (Laterality)_data.GetInt32((int)PlayerFieldIndex.fldBatterHand); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldBatterHand, (int)value); }
        }

        public bool BatterHandConfirmed_Cricket
        {
            get { return _data.GetBoolean((int)PlayerFieldIndex.fldBatterHandConfirmed); }
            set { _data.SetBoolean((int)PlayerFieldIndex.fldBatterHandConfirmed, value); }
        }

        /// <summary>
        /// Read-only view of the batter-hand field: true only when the stored value casts to
        /// Laterality.Left, so Right, Unknown and any unlisted number all give false.
        /// </summary>
        public bool BatsLeftHanded_Cricket
        {
            get { return (((Laterality)_data.GetInt32((int)PlayerFieldIndex.fldBatterHand)) == Laterality.Left); }
        }

        public bool IsBatter_Cricket
        {
            get { return _data.GetBoolean((int)PlayerFieldIndex.fldIsBatter); }
            set { _data.SetBoolean((int)PlayerFieldIndex.fldIsBatter, value); }
        }

        public Laterality BowlerHand_Cricket
        {
            get { return (Laterality)_data.GetInt32((int)PlayerFieldIndex.fldBowlerHand); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldBowlerHand, (int)value); }
        }

        public bool BowlerHandConfirmed_Cricket
        {
            get { return _data.GetBoolean((int)PlayerFieldIndex.fldBowlerHandConfirmed); }
            set { _data.SetBoolean((int)PlayerFieldIndex.fldBowlerHandConfirmed, value); }
        }

        /// <summary>
        /// Collects the bowling styles in effect at dateTime, primary first. The primary style
        /// counts only when it is not Unknown and dateTime is on or after
        /// BowlerStyleDateStart_Cricket. The secondary style counts whenever it is not Unknown,
        /// with no date check. The result holds zero, one or two entries. For example, a primary of
        /// Fast with a start date and a secondary of Medium yields [Medium] for an earlier dateTime
        /// and [Fast, Medium] from that date on.
        /// </summary>
        public BowlingStyle[] GetBowlerStyles_Cricket(DateTime dateTime)
        {
            List<BowlingStyle> styles = new List<BowlingStyle>();
            if ((BowlerStyle_Cricket != BowlingStyle.Unknown) &&
                (dateTime >= BowlerStyleDateStart_Cricket))
            {
                styles.Add(BowlerStyle_Cricket);
            }
            if (BowlerStyle2_Cricket != BowlingStyle.Unknown)
            {
                styles.Add(BowlerStyle2_Cricket);
            }
            return styles.ToArray();
        }

        public BowlingStyle BowlerStyle_Cricket
        {
            get { return (BowlingStyle)_data.GetInt32((int)PlayerFieldIndex.fldBowlerStyle); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldBowlerStyle, (int)value); }
        }

        public bool BowlerStyleConfirmed_Cricket
        {
            get { return _data.GetBoolean((int)PlayerFieldIndex.fldBowlerStyleConfirmed); }
            set { _data.SetBoolean((int)PlayerFieldIndex.fldBowlerStyleConfirmed, value); }
        }

        /// <summary>
        /// Only the primary style is gated by this date in GetBowlerStyles_Cricket.
        /// </summary>
        public DateTime BowlerStyleDateStart_Cricket
        {
            get { return _data.GetDateTime((int)PlayerFieldIndex.fldBowlerStyleDateStart); }
            set { _data.SetDateTime((int)PlayerFieldIndex.fldBowlerStyleDateStart, value); }
        }

        public BowlingStyle BowlerStyle2_Cricket
        {
            get { return (BowlingStyle)_data.GetInt32((int)PlayerFieldIndex.fldBowlerStyle2); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldBowlerStyle2, (int)value); }
        }

        public bool IsBowler_Cricket
        {
            get { return _data.GetBoolean((int)PlayerFieldIndex.fldIsBowler); }
            set { _data.SetBoolean((int)PlayerFieldIndex.fldIsBowler, value); }
        }

        public bool KeeperFlag_Cricket
        {
            get { return _data.GetBoolean((int)PlayerFieldIndex.fldKeeperFlag); }
            set { _data.SetBoolean((int)PlayerFieldIndex.fldKeeperFlag, value); }
        }

        /// <summary>
        /// Passes the id, the three name parts, the stored format and a comma-plus-space separator
        /// to AlvoTix.FormatPlayerName, so the result follows any change to those fields.
        /// </summary>
        public string FullName
        {
            get { return AlvoTix.FormatPlayerName(PlayerId, Surname, OtherNames, Initials, NameFormat, ", "); }
        }

        #region Manager

        public string ManagerName
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldManagerName); }
            set { _data.SetString((int)PlayerFieldIndex.fldManagerName, value); }
        }

        public string ManagerContact
        {
            get { return _data.GetString((int)PlayerFieldIndex.fldManagerContact); }
            set { _data.SetString((int)PlayerFieldIndex.fldManagerContact, value); }
        }

        #endregion

        #region Contract Details

        public int ContractValue
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldContractValue); }

            set { _data.SetInt32((int)PlayerFieldIndex.fldContractValue, value); }

        }

        public DateTime ContractExpiryDate
        {
            get { return _data.GetDateTime((int)PlayerFieldIndex.fldContractExpiryDate); }
            set { _data.SetDateTime((int)PlayerFieldIndex.fldContractExpiryDate, value); }
        }

        #endregion

        #region Update Tracking

        /// <summary>UTC datetime this player's details were last uploaded from this machine.</summary>
        public DateTime UpdateDateTimeUtc
        {
            get { return _data.GetDateTime((int)PlayerFieldIndex.fldUpdateDateTimeUtc); }
            set { _data.SetDateTime((int)PlayerFieldIndex.fldUpdateDateTimeUtc, value); }
        }

        public int UpdateLicenceNumber
        {
            get { return _data.GetInt32((int)PlayerFieldIndex.fldUpdateLicenceNumber); }
            set { _data.SetInt32((int)PlayerFieldIndex.fldUpdateLicenceNumber, value); }
        }

        #endregion

        /// <summary>
        /// Maps a batter hand to its short code: Right gives RHB, Left gives LHB, and Unknown,
        /// AllCombined or a raw 0 give an empty string. Any other value throws
        /// ArgumentOutOfRangeException naming the value.
        /// </summary>
        public static string BatterHandToString(Laterality value)
        {
            switch (value)
            {
                case Laterality.Right: return "RHB";
                case Laterality.Left: return "LHB";
                case Laterality.Unknown:
                case Laterality.AllCombined:
                // C# rejects duplicate case labels, so a raw 0 here is a value distinct from both
                // Unknown and AllCombined.
                case 0: return "";
                default: throw (new ArgumentOutOfRangeException("value", "Unexpected hand = " + value.ToString()));
            }
        }

        /// <summary>
        /// Maps to single-letter codes R and L, with Unknown and AllCombined giving an empty
        /// string. It has no case for a raw 0, so a stored hand of 0 throws here while
        /// BatterHandToString returns an empty string.
        /// </summary>
        public static string BowlerHandToString(Laterality value)
        {
            switch(value)
            {
                case Laterality.Right: return "R";
                case Laterality.Left: return "L";
                case Laterality.Unknown:
                case Laterality.AllCombined:
                    return "";
                default: throw (new ArgumentOutOfRangeException("value", "Unexpected hand = " + value.ToString()));
            }
        }

        /// <summary>
        /// Maps each named bowling style to FM, F, M, OS or WS, with Unknown and AllCombined giving
        /// an empty string and every other value throwing ArgumentOutOfRangeException.
        /// </summary>
        public static string BowlerStyleToString(BowlingStyle value)
        {
            switch(value)
            {
                case BowlingStyle.FastMedium: return "FM";
                case BowlingStyle.Fast:return "F";
                case BowlingStyle.Medium: return "M";
                case BowlingStyle.OrthodoxSpin: return "OS";
                case BowlingStyle.WristSpin: return "WS";
                case BowlingStyle.Unknown:
                case BowlingStyle.AllCombined:
                    return "";
                default: throw (new ArgumentOutOfRangeException("value", "Unexpected style = " + value.ToString()));
            }
        }

        /// <summary>
        /// Groups styles by pace. FastMedium, Fast and Medium give Pace, and OrthodoxSpin and
        /// WristSpin give Spin. Unknown and AllCombined give Unknown, and other values throw.
        /// </summary>
        public static BowlingPace BowlingStyleToPace(BowlingStyle value)
        {
            // A raw 0 returns Unknown before the switch is reached, whatever named style, if any,
            // shares that value.
            if(value == 0)
            {
                return BowlingPace.Unknown;
            }
            switch(value)
            {
                case BowlingStyle.FastMedium:
                case BowlingStyle.Fast:
                case BowlingStyle.Medium: return BowlingPace.Pace;
                case BowlingStyle.OrthodoxSpin:
                case BowlingStyle.WristSpin: return BowlingPace.Spin;
                case BowlingStyle.AllCombined:
                case BowlingStyle.Unknown:
                    return BowlingPace.Unknown;
                default: throw (new ArgumentOutOfRangeException("value", "Unexpected style = " + value.ToString()));
            }
        }

        /// <summary>
        /// Turns a pace into the label Pace or Spin, giving an empty string for Unknown and
        /// AllCombined and throwing for anything else.
        /// </summary>
        public static string BowlingPaceToString(BowlingPace value)
        {
            switch(value)
            {
                case BowlingPace.Pace: return "Pace";
                case BowlingPace.Spin: return "Spin";
                case BowlingPace.AllCombined:
                case BowlingPace.Unknown:
                    return "";
                default: throw (new ArgumentOutOfRangeException("value", "Unexpected pace = " + value.ToString()));
            }
        }

        /// <summary>
        /// Written into whichever club slots RemoveAndShuffleClubId empties.
        /// </summary>
        private const int _unknownId = FP.UnknownId;

        /// <summary>
        /// The only instance state, assigned once in a constructor.
        /// </summary>
        private readonly RecordData _data;
    } // class
}
