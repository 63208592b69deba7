/*
 * Presents one stored code row of code type 3 as a cricket match-length record with typed
 * properties. Each property reads or writes straight through to the wrapped GACode, with the five
 * numeric settings held in the code's integer slots 1 to 5. Find loads into the wrapped code,
 * while AddNew and Update write it back. The static Delete removes a row by id. All of them go
 * through GACodeOrm with the type fixed at 3.
 */
namespace DalneTor.GameAnalysis.DataHelper
{
    using System;
    using DalneTor.GameAnalysis.Metadata;
    using DalneTor.Metadata;

    /// <summary>Manages GACode.CodeId = MatchLength_CodeId, with codeTypeId=3</summary>
    public sealed class MatchLength_Cricket
    {
        private const Int32 _codeTypeId = 3;

        private readonly GACode _code;

        /// <summary>
        /// Starts from a fresh code already tagged with type 3.
        /// </summary>
        public MatchLength_Cricket()
              : this(new GACode { CodeTypeId = _codeTypeId })
        {
        }

        /// <summary>
        /// The given code is wrapped without its type being set; AddNew and Update set the type to
        /// 3 before writing.
        /// </summary>
        public MatchLength_Cricket(GACode code)
        {
            this._code = code;
        }

        public GACode Code
        {
            get
            {
                return this._code;
            }
        }

        public MatchLengthIdCricket MatchLengthId
        {
            get
            {
                // Cast directly from the stored integer, so an id with no matching enum member
                // still comes back carrying that number.
                return (MatchLengthIdCricket)this._code.CodeId;
            }
            set
            {
                this._code.CodeId = (Int32)value;
            }
        }

        public String Description
        {
            get
            {
                return this._code.Description;
            }
            set
            {
                this._code.Description = value;
            }
        }

        public Int32 NumberOfDays
        {
            get
            {
                // Slot layout: 1 is days, 2 innings, 3 innings for fielding statistics, 4 overs, 5
                // hours per day. Changing an ordinal here changes which stored value a property
                // reads and writes.
                return this._code.GetIntegerByOrdinal(1);
            }
            set
            {
                this._code.SetIntegerByOrdinal(1, value);
            }
        }

        public Int32 NumberOfInnings
        {
            get
            {
                return this._code.GetIntegerByOrdinal(2);
            }
            set
            {
                this._code.SetIntegerByOrdinal(2, value);
            }
        }

        public Int32 NumberOfInningsForFieldingStatistics
        {
            get
            {
                return this._code.GetIntegerByOrdinal(3);
            }
            set
            {
                this._code.SetIntegerByOrdinal(3, value);
            }
        }

        public Int32 NumberOfOvers
        {
            get
            {
                return this._code.GetIntegerByOrdinal(4);
            }
            set
            {
                this._code.SetIntegerByOrdinal(4, value);
            }
        }

        public Int32 NumberOfHoursPerDay
        {
            get
            {
                return this._code.GetIntegerByOrdinal(5);
            }
            set
            {
                this._code.SetIntegerByOrdinal(5, value);
            }
        }

        public Int32 SortOrder
        {
            get
            {
                return this._code.SortOrder;
            }
            set
            {
                this._code.SortOrder = value;
            }
        }

        public Boolean Default
        {
            get
            {
                return this._code.Default;
            }
            set
            {
                this._code.Default = value;
            }
        }

        public Boolean Active
        {
            get
            {
                return this._code.Active;
            }
            set
            {
                this._code.Active = value;
            }
        }

        public Boolean Find(IOrm orm, MatchLengthIdCricket matchLengthId, Boolean mustBeFound)
        {
            // Fills the wrapped code from the row with type 3 and the given id, passing
            // mustBeFound through and returning GACodeOrm.Find's result.
            return GACodeOrm.Find(_code, orm, _codeTypeId, (Int32)matchLengthId, mustBeFound);
        }

        public void AddNew(IOrm orm)
        {
            // Forced to 3, so a code passed in with another type is saved as a match length.
            this._code.CodeTypeId = _codeTypeId;
            GACodeOrm.AddNew(this._code, orm);
        }

        public void Update(IOrm orm)
        {
            this._code.CodeTypeId = _codeTypeId;
            GACodeOrm.Update(this._code, orm);
        }

        /// <summary>
        /// Static because it deletes by type 3 and id without loading a row; it returns
        /// GACodeOrm.Delete's result.
        /// </summary>
        public static Boolean Delete(IOrm orm, MatchLengthIdCricket matchLengthId)
        {
            return GACodeOrm.Delete(orm, _codeTypeId, (Int32)matchLengthId, false);
        }
    }
}
