/*
 * Wraps a single RecordData built for SCSessionElementMetadata.Invariant and exposes its 62 slots,
 * positions 0 through 61, as typed properties that read and write the record directly. Creation,
 * validation, cloning and record access work as in SCSession: either a blank record from the
 * metadata or an existing one checked by Utilities.ValidateRecordData, with Clone copying the
 * record and wrapping the copy through Create. Most values come in up to five numbered variants,
 * and many are paired with a string slot of the same name ending in Text. Slot numbers mostly
 * follow declaration order, but Load1, Reps1 to Reps5 and Distance do not, so read each number
 * from its property.
 */
using System;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Provides the ORM metadata managed class for SCSessionElement
    /// </summary>
    public sealed class SCSessionElement
    {
        #region Members

        /// <summary>
        /// The single record behind every property; readonly, so the instance never switches to
        /// another record.
        /// </summary>
        private readonly RecordData _data;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the SCSessionElement class.
        /// </summary>
        public SCSessionElement()
        {
            // New blank record laid out by the element metadata.
            _data = new RecordData(SCSessionElementMetadata.Invariant);
        }

        /// <summary>
        /// Creates a new instance of the SCSessionElement class.
        /// </summary>
        public SCSessionElement(RecordData data)
        {
            // Checked against the element metadata before it is kept; what happens on a mismatch
            // depends on Utilities.ValidateRecordData.
            Utilities.ValidateRecordData(data, SCSessionElementMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Creates a new instance of the SCSessionElement class.
        /// </summary>
        public static SCSessionElement Create(RecordData data)
        {
            // The constructor exposed as a method group, so it can be passed to converters such as
            // Utilities.ConvertAll.
            return new SCSessionElement(data);
        }

        #endregion

        #region RecordData

        public RecordData RecordData
        {
            // Returns the stored record, not a copy made here; record-level operations work
            // through this.
            get { return _data; }
        }

        /// <summary>
        /// Creates and returns a new identical instance of SCSessionElement
        /// </summary>
        public SCSessionElement Clone()
        {
            // Wraps _data.Clone() through Create, so the copy is validated like any adopted
            // record.
            return Create(_data.Clone());
        }

        #endregion

        #region SessionElementId

        #region SessionElementId

        public int SessionElementId
        {
            // Int slot 0.
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        #endregion
        #endregion

        #region SessionId

        #region SessionId

        public int SessionId
        {
            // SessionId is at slot 1 here, while SCSession keeps its SessionId at slot 0;
            // positions belong to each class separately.
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        #endregion
        #endregion

        #region Name

        #region Name

        public string Name
        {
            get { return _data.GetString(2); }
            set { _data.SetString(2, value); }
        }

        #endregion
        #endregion

        #region CreatedById

        #region CreatedById

        public int CreatedById
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        #endregion
        #endregion

        #region UpdatedById

        #region UpdatedById

        public int UpdatedById
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        #endregion
        #endregion

        #region DateCreated

        #region DateCreated

        public DateTime DateCreated
        {
            // DateCreated and DateUpdated keep the same slots, 5 and 6, as in SCSession and are
            // the only DateTime slots in this class.
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        #endregion
        #endregion

        #region DateUpdated

        #region DateUpdated

        public DateTime DateUpdated
        {
            get { return _data.GetDateTime(6); }
            set { _data.SetDateTime(6, value); }
        }

        #endregion
        #endregion

        #region Description

        #region Description

        public string Description
        {
            get { return _data.GetString(7); }
            set { _data.SetString(7, value); }
        }

        #endregion
        #endregion

        #region Sets

        #region Sets

        public int Sets
        {
            // Sets is a plain int slot at 8 with no matching Text slot.
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }

        #endregion
        #endregion

        #region Time

        #region Time

        public double Time
        {
            // Time is a double at 9, while its string form TimeText is at 27 and Time2 to Time5
            // are at 46 to 49.
            get { return _data.GetDouble(9); }
            set { _data.SetDouble(9, value); }
        }

        #endregion
        #endregion

        #region RecoveryTime

        #region RecoveryTime

        public int RecoveryTime
        {
            // RecoveryTime is stored as an int, unlike the double Time slots; RecoveryTimeText is
            // at 29.
            get { return _data.GetInt32(10); }
            set { _data.SetInt32(10, value); }
        }

        #endregion
        #endregion

        #region Tempo

        #region Tempo

        public string Tempo
        {
            // Tempo at 11 and Intensity at 12 are plain strings with no numeric counterpart.
            get { return _data.GetString(11); }
            set { _data.SetString(11, value); }
        }

        #endregion
        #endregion

        #region Intensity

        #region Intensity

        public string Intensity
        {
            get { return _data.GetString(12); }
            set { _data.SetString(12, value); }
        }

        #endregion
        #endregion

        #region Load1

        #region Load1

        public double Load1
        {
            // Declared before Reps1 but stored at slot 18, after Reps1 to Reps5 at 13 to 17. Load2
            // to Load5 continue at 32 to 35, so the load values do not sit together.
            get { return _data.GetDouble(18); }
            set { _data.SetDouble(18, value); }
        }

        #endregion
        #endregion

        #region Reps1

        #region Reps1

        public int Reps1
        {
            // Reps1 to Reps5 take slots 13 to 17 as ints; their Text forms are at 21 to 25 in the
            // same order, an offset of 8.
            get { return _data.GetInt32(13); }
            set { _data.SetInt32(13, value); }
        }

        #endregion
        #endregion

        #region Reps2

        #region Reps2

        public int Reps2
        {
            get { return _data.GetInt32(14); }
            set { _data.SetInt32(14, value); }
        }

        #endregion
        #endregion

        #region Reps3

        #region Reps3

        public int Reps3
        {
            get { return _data.GetInt32(15); }
            set { _data.SetInt32(15, value); }
        }

        #endregion
        #endregion

        #region Reps4

        #region Reps4

        public int Reps4
        {
            get { return _data.GetInt32(16); }
            set { _data.SetInt32(16, value); }
        }

        #endregion
        #endregion

        #region Reps5

        #region Reps5

        public int Reps5
        {
            get { return _data.GetInt32(17); }
            set { _data.SetInt32(17, value); }
        }

        #endregion
        #endregion

        #region Distance

        #region Distance

        public double Distance
        {
            // Distance here is a double at slot 19, unlike the int Distance in SCSession.
            // Distance2 to Distance5 are at 54 to 57 and DistanceText is at 30.
            get { return _data.GetDouble(19); }
            set { _data.SetDouble(19, value); }
        }

        #endregion
        #endregion

        #region SuperSetText

        #region SuperSetText

        public string SuperSetText
        {
            // From slot 20 onward, positions follow declaration order.
            get { return _data.GetString(20); }
            set { _data.SetString(20, value); }
        }

        #endregion
        #endregion

        #region Reps1Text

        #region Reps1Text

        public string Reps1Text
        {
            get { return _data.GetString(21); }
            set { _data.SetString(21, value); }
        }

        #endregion
        #endregion

        #region Reps2Text

        #region Reps2Text

        public string Reps2Text
        {
            get { return _data.GetString(22); }
            set { _data.SetString(22, value); }
        }

        #endregion
        #endregion

        #region Reps3Text

        #region Reps3Text

        public string Reps3Text
        {
            get { return _data.GetString(23); }
            set { _data.SetString(23, value); }
        }

        #endregion
        #endregion

        #region Reps4Text

        #region Reps4Text

        public string Reps4Text
        {
            get { return _data.GetString(24); }
            set { _data.SetString(24, value); }
        }

        #endregion
        #endregion

        #region Reps5Text

        #region Reps5Text

        public string Reps5Text
        {
            get { return _data.GetString(25); }
            set { _data.SetString(25, value); }
        }

        #endregion
        #endregion

        #region Load1Text

        #region Load1Text

        public string Load1Text
        {
            // Load1Text at 26 sits apart from Load2Text to Load5Text at 36 to 39.
            get { return _data.GetString(26); }
            set { _data.SetString(26, value); }
        }

        #endregion
        #endregion

        #region TimeText

        #region TimeText

        public string TimeText
        {
            get { return _data.GetString(27); }
            set { _data.SetString(27, value); }
        }

        #endregion
        #endregion

        #region SortOrder

        #region SortOrder

        public int SortOrder
        {
            // Plain int slot 28; this class does not use it to order anything.
            get { return _data.GetInt32(28); }
            set { _data.SetInt32(28, value); }
        }

        #endregion
        #endregion

        #region RecoveryTimeText

        #region RecoveryTimeText

        public string RecoveryTimeText
        {
            get { return _data.GetString(29); }
            set { _data.SetString(29, value); }
        }

        #endregion
        #endregion

        #region DistanceText

        #region DistanceText

        public string DistanceText
        {
            get { return _data.GetString(30); }
            set { _data.SetString(30, value); }
        }

        #endregion
        #endregion

        #region Url

        #region Url

        public string Url
        {
            // String slot 31; this class stores the value as given and does not check its format.
            get { return _data.GetString(31); }
            set { _data.SetString(31, value); }
        }

        #endregion
        #endregion

        #region Load2

        #region Load2

        public double Load2
        {
            // Load2 to Load5 at 32 to 35 are doubles like Load1.
            get { return _data.GetDouble(32); }
            set { _data.SetDouble(32, value); }
        }

        #endregion
        #endregion

        #region Load3

        #region Load3

        public double Load3
        {
            get { return _data.GetDouble(33); }
            set { _data.SetDouble(33, value); }
        }

        #endregion
        #endregion

        #region Load4

        #region Load4

        public double Load4
        {
            get { return _data.GetDouble(34); }
            set { _data.SetDouble(34, value); }
        }

        #endregion
        #endregion

        #region Load5

        #region Load5

        public double Load5
        {
            get { return _data.GetDouble(35); }
            set { _data.SetDouble(35, value); }
        }

        #endregion
        #endregion

        #region Load2Text

        #region Load2Text

        public string Load2Text
        {
            get { return _data.GetString(36); }
            set { _data.SetString(36, value); }
        }

        #endregion
        #endregion

        #region Load3Text

        #region Load3Text

        public string Load3Text
        {
            get { return _data.GetString(37); }
            set { _data.SetString(37, value); }
        }

        #endregion
        #endregion

        #region Load4Text

        #region Load4Text

        public string Load4Text
        {
            get { return _data.GetString(38); }
            set { _data.SetString(38, value); }
        }

        #endregion
        #endregion

        #region Load5Text

        #region Load5Text

        public string Load5Text
        {
            get { return _data.GetString(39); }
            set { _data.SetString(39, value); }
        }

        #endregion
        #endregion

        #region Loading1

        #region Loading1

        public double Loading1
        {
            // Loading1 to Loading5 at 40 to 44 are doubles with no Text slots, unlike the Load
            // values.
            get { return _data.GetDouble(40); }
            set { _data.SetDouble(40, value); }
        }

        #endregion
        #endregion

        #region Loading2

        #region Loading2

        public double Loading2
        {
            get { return _data.GetDouble(41); }
            set { _data.SetDouble(41, value); }
        }

        #endregion
        #endregion

        #region Loading3

        #region Loading3

        public double Loading3
        {
            get { return _data.GetDouble(42); }
            set { _data.SetDouble(42, value); }
        }

        #endregion
        #endregion

        #region Loading4

        #region Loading4

        public double Loading4
        {
            get { return _data.GetDouble(43); }
            set { _data.SetDouble(43, value); }
        }

        #endregion
        #endregion

        #region Loading5

        #region Loading5

        public double Loading5
        {
            get { return _data.GetDouble(44); }
            set { _data.SetDouble(44, value); }
        }

        #endregion
        #endregion

        #region ExerciseLinkId

        #region ExerciseLinkId

        public int ExerciseLinkId
        {
            // Int slot 45, between the Loading and Time2 groups.
            get { return _data.GetInt32(45); }
            set { _data.SetInt32(45, value); }
        }

        #endregion
        #endregion

        #region Time2

        #region Time2

        public double Time2
        {
            // Time2 to Time5 at 46 to 49 pair with Time2Text to Time5Text at 50 to 53, an offset
            // of 4.
            get { return _data.GetDouble(46); }
            set { _data.SetDouble(46, value); }
        }

        #endregion
        #endregion

        #region Time3

        #region Time3

        public double Time3
        {
            get { return _data.GetDouble(47); }
            set { _data.SetDouble(47, value); }
        }

        #endregion
        #endregion

        #region Time4

        #region Time4

        public double Time4
        {
            get { return _data.GetDouble(48); }
            set { _data.SetDouble(48, value); }
        }

        #endregion
        #endregion

        #region Time5

        #region Time5

        public double Time5
        {
            get { return _data.GetDouble(49); }
            set { _data.SetDouble(49, value); }
        }

        #endregion
        #endregion

        #region Time2Text

        #region Time2Text

        public string Time2Text
        {
            get { return _data.GetString(50); }
            set { _data.SetString(50, value); }
        }

        #endregion
        #endregion

        #region Time3Text

        #region Time3Text

        public string Time3Text
        {
            get { return _data.GetString(51); }
            set { _data.SetString(51, value); }
        }

        #endregion
        #endregion

        #region Time4Text

        #region Time4Text

        public string Time4Text
        {
            get { return _data.GetString(52); }
            set { _data.SetString(52, value); }
        }

        #endregion
        #endregion

        #region Time5Text

        #region Time5Text

        public string Time5Text
        {
            get { return _data.GetString(53); }
            set { _data.SetString(53, value); }
        }

        #endregion
        #endregion

        #region Distance2

        #region Distance2

        public double Distance2
        {
            // Distance2 to Distance5 at 54 to 57 pair with Distance2Text to Distance5Text at 58 to
            // 61, again an offset of 4.
            get { return _data.GetDouble(54); }
            set { _data.SetDouble(54, value); }
        }

        #endregion
        #endregion

        #region Distance3

        #region Distance3

        public double Distance3
        {
            get { return _data.GetDouble(55); }
            set { _data.SetDouble(55, value); }
        }

        #endregion
        #endregion

        #region Distance4

        #region Distance4

        public double Distance4
        {
            get { return _data.GetDouble(56); }
            set { _data.SetDouble(56, value); }
        }

        #endregion
        #endregion

        #region Distance5

        #region Distance5

        public double Distance5
        {
            get { return _data.GetDouble(57); }
            set { _data.SetDouble(57, value); }
        }

        #endregion
        #endregion

        #region Distance2Text

        #region Distance2Text

        public string Distance2Text
        {
            get { return _data.GetString(58); }
            set { _data.SetString(58, value); }
        }

        #endregion
        #endregion

        #region Distance3Text

        #region Distance3Text

        public string Distance3Text
        {
            get { return _data.GetString(59); }
            set { _data.SetString(59, value); }
        }

        #endregion
        #endregion

        #region Distance4Text

        #region Distance4Text

        public string Distance4Text
        {
            get { return _data.GetString(60); }
            set { _data.SetString(60, value); }
        }

        #endregion
        #endregion

        #region Distance5Text

        #region Distance5Text

        public string Distance5Text
        {
            // Slot 61, the highest position this class reads or writes.
            get { return _data.GetString(61); }
            set { _data.SetString(61, value); }
        }

        #endregion
        #endregion
    }
}
