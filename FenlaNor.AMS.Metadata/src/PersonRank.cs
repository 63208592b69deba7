#region Using Directives

using System;
using System.Text;

using DalneTor.Core;
using DalneTor.Metadata;

using FenlaNor.AMS.Core;

#endregion Using Directives

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Manages rank of people at various positions in the depth chart.
	/// </summary>
	/// <remarks>
	/// Record is mutable, reference-type.
	/// </remarks>
    public sealed class PersonRank
    {
        /// <summary>
        /// Every typed property reads and writes this one buffer, so a PersonRank and its
        /// RecordData always share state.
        /// </summary>
        private readonly RecordData _data;

        #region Constructors
        /// <summary>
        /// Use this constructor to create a new, empty instance that is not associated with
        /// any particular table.
        /// </summary>
        public PersonRank()
        {
            _data = new RecordData( PersonRankMetadata.Invariant );
        }
    
        /// <summary>
        /// Use this constructor to instantiate a typed Record instance from a generic
        /// RecordData instance.
        /// </summary>
        public PersonRank( RecordData data )
        {
            // Rejects data built for another record layout before it is wrapped.
            Utilities.ValidateRecordData( data, PersonRankMetadata.Invariant );
            _data = data;
        }

        public static PersonRank Create( RecordData data )
        {
            return new PersonRank( data );
        }
        #endregion

        public RecordData RecordData { get { return _data; } }

        public PersonRank Clone()
        {
            // The copy gets its own RecordData, so later changes to the clone do not reach this
            // instance.
            return Create( _data.Clone() );
        }

        #region Properties
        /// <summary>
        /// Field positions 0 to 9 match the order of fields in PersonRankMetadata.GetFields; both
        /// must change together.
        /// </summary>
        public Int32 PersonRankId
        {
            get { return _data.GetInt32( 0 ); }
            set { _data.SetInt32( 0, value ); }
        }

        public Int32 DepthChartId
        {
            get { return _data.GetInt32( 1 ); }
            set { _data.SetInt32( 1, value ); }
        }

        public Int32 RankAreaId
        {
            get { return _data.GetInt32( 2 ); }
            set { _data.SetInt32( 2, value ); }
        }

        public Int32 SkillId
        {
            get { return _data.GetInt32( 3 ); }
            set { _data.SetInt32( 3, value ); }
        }

        public Int32 RankId
        {
            get { return _data.GetInt32( 4 ); }
            set { _data.SetInt32( 4, value ); }
        }

        public Int32 PersonId
        {
            get { return _data.GetInt32( 5 ); }
            set { _data.SetInt32( 5, value ); }
        }

        /// <summary>
        /// Position 6 is the only string field; its metadata default is an empty string.
        /// </summary>
        public String Comment
        {
            get { return _data.GetString( 6 ); }
            set { _data.SetString( 6, value ); }
        }

        public Int32 RankerId
        {
            get { return _data.GetInt32( 7 ); }
            set { _data.SetInt32( 7, value ); }
        }

        /// <summary>
        /// The metadata default for this field is FP.UnknownDate.
        /// </summary>
        public DateTime DateRanked
        {
            get { return _data.GetDateTime( 8 ); }
            set { _data.SetDateTime( 8, value ); }
        }

        public Int32 Status
        {
            get { return _data.GetInt32( 9 ); }
            set { _data.SetInt32( 9, value ); }
        }
        #endregion
    }
}
