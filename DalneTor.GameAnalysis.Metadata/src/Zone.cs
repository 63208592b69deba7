/*
 * Zone is a typed view over one RecordData row laid out by ZoneMetadata.Invariant, and the
 * RecordData is the only state it holds. Every property get and set goes straight to that
 * RecordData, so two Zone objects built on the same data see each other's changes. Rows come in
 * through the RecordData constructor or Create, which check the data against the Zone layout
 * first. RecordData hands the row back to persistence code. Clone wraps whatever _data.Clone
 * returns, so whether the copy shares anything with the original depends on RecordData.Clone.
 */
using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class Zone
    {
        #region Fields - Private

        /// <summary>
        /// It is readonly, so an object stays bound to one RecordData for its whole life, though
        /// the values inside it still change through the setters.
        /// </summary>
        private readonly RecordData _data;

        #endregion

        #region Methods - Construction

        /// <summary>
        /// Initializes a new Zone object.
        /// </summary>
        public Zone()
        {
            // Builds a row from the Zone layout, so the field slots that the properties index into
            // exist before any setter runs.
            _data = new RecordData(ZoneMetadata.Invariant);
        }

        /// <summary>
        /// Constructs a new Zone object bound to the 
        /// supplied data.
        /// </summary>
        /// <param name="data"></param>
        public Zone(RecordData data)
        {
            // The check runs before the assignment, so if ValidateRecordData rejects data made for
            // another record type by throwing, no Zone bound to the wrong layout is created.
            Utilities.ValidateRecordData(data, ZoneMetadata.Invariant);

            // The supplied RecordData is kept, not copied: changes made through this Zone show up
            // in the caller's object, and the other way round.
            _data = data;
        }

        /// <summary>
        /// Creates a new Zone from the supplied data.
        /// </summary>
        /// <param name="data"></param>
        public static Zone Create(RecordData data)
        {
            // This static factory has the RecordData-to-object shape that Utilities.ConvertAll
            // takes, the same way Venue.Create is used when FindAll turns rows into objects.
            return new Zone(data);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the underlying metadata bound data for this
        /// object.
        /// </summary>
        public RecordData RecordData
        {
            // Exposes the live bound data, not a copy, and ORM calls take this value to read or
            // write the row.
            get { return _data; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a shallow copy of this object.
        /// </summary>
        public Zone Clone()
        {
            // Goes through Create, so the cloned data is validated against the Zone layout like
            // any supplied row.
            return Zone.Create(_data.Clone());
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The key property reads the fldZone slot. Each property's slot is picked by its
        /// ZoneFieldIndex value, not by where the property sits in this class, and the order here
        /// differs from the field list in ZoneMetadata.
        /// </summary>
        public Int32 ZoneId
        {
            get { return _data.GetInt32((Int32) ZoneFieldIndex.fldZone); }
            set { _data.SetInt32((Int32) ZoneFieldIndex.fldZone, value); }
        }

        public String DescriptionPreA
        {
            get { return _data.GetString((Int32) ZoneFieldIndex.fldDescriptionPreA); }
            set { _data.SetString((Int32) ZoneFieldIndex.fldDescriptionPreA, value); }

        }

        public String DescriptionPostA
        {
            get { return _data.GetString((Int32) ZoneFieldIndex.fldDescriptionPostA); }
            set { _data.SetString((Int32) ZoneFieldIndex.fldDescriptionPostA, value); }

        }

        public String IncludedTeamA
        {
            get { return _data.GetString((Int32) ZoneFieldIndex.fldIncludedTeamA); }
            set { _data.SetString((Int32) ZoneFieldIndex.fldIncludedTeamA, value); }
        }

        /// <summary>
        /// The A and B groups mirror each other field for field: two descriptions, a one-letter
        /// team, and four Double bounds, with the same getters on different indexes.
        /// </summary>
        public Double XX1A
        {
            get { return _data.GetDouble((Int32) ZoneFieldIndex.fldXX1A); }
            set { _data.SetDouble((Int32) ZoneFieldIndex.fldXX1A, value); }
        }

        public Double XX2A
        {
            get { return _data.GetDouble((Int32) ZoneFieldIndex.fldXX2A); }
            set { _data.SetDouble((Int32) ZoneFieldIndex.fldXX2A, value); }
        }

        public Double YY1A
        {
            get { return _data.GetDouble((Int32) ZoneFieldIndex.fldYY1A); }
            set { _data.SetDouble((Int32) ZoneFieldIndex.fldYY1A, value); }
        }

        public Double YY2A
        {
            get { return _data.GetDouble((Int32) ZoneFieldIndex.fldYY2A); }
            set { _data.SetDouble((Int32) ZoneFieldIndex.fldYY2A, value); }
        }

        public String DescriptionPreB
        {
            get { return _data.GetString((Int32) ZoneFieldIndex.fldDescriptionPreB); }
            set { _data.SetString((Int32) ZoneFieldIndex.fldDescriptionPreB, value); }

        }

        public String DescriptionPostB
        {
            get { return _data.GetString((Int32) ZoneFieldIndex.fldDescriptionPostB); }
            set { _data.SetString((Int32) ZoneFieldIndex.fldDescriptionPostB, value); }

        }

        public String IncludedTeamB
        {
            get { return _data.GetString((Int32) ZoneFieldIndex.fldIncludedTeamB); }
            set { _data.SetString((Int32) ZoneFieldIndex.fldIncludedTeamB, value); }
        }

        public Double XX1B
        {
            get { return _data.GetDouble((Int32) ZoneFieldIndex.fldXX1B); }
            set { _data.SetDouble((Int32) ZoneFieldIndex.fldXX1B, value); }
        }

        public Double XX2B
        {
            get { return _data.GetDouble((Int32) ZoneFieldIndex.fldXX2B); }
            set { _data.SetDouble((Int32) ZoneFieldIndex.fldXX2B, value); }
        }

        public Double YY1B
        {
            get { return _data.GetDouble((Int32) ZoneFieldIndex.fldYY1B); }
            set { _data.SetDouble((Int32) ZoneFieldIndex.fldYY1B, value); }
        }

        public Double YY2B
        {
            get { return _data.GetDouble((Int32) ZoneFieldIndex.fldYY2B); }
            set { _data.SetDouble((Int32) ZoneFieldIndex.fldYY2B, value); }
        }

        public Int32 Channel
        {
            get { return _data.GetInt32((Int32) ZoneFieldIndex.fldChannel); }
            set { _data.SetInt32((Int32) ZoneFieldIndex.fldChannel, value); }
        }

        public String ChannelDescription
        {
            get { return _data.GetString((Int32) ZoneFieldIndex.fldChannelDescription); }
            set { _data.SetString((Int32) ZoneFieldIndex.fldChannelDescription, value); }

        }

        public Int32 ChannelFontSize
        {
            get { return _data.GetInt32((Int32) ZoneFieldIndex.fldChannelFontSize); }
            set { _data.SetInt32((Int32) ZoneFieldIndex.fldChannelFontSize, value); }
        }

        public Int32 Section
        {
            get { return _data.GetInt32((Int32) ZoneFieldIndex.fldSection); }
            set { _data.SetInt32((Int32) ZoneFieldIndex.fldSection, value); }
        }

        public String SectionDescription
        {
            get { return _data.GetString((Int32) ZoneFieldIndex.fldSectionDescription); }
            set { _data.SetString((Int32) ZoneFieldIndex.fldSectionDescription, value); }

        }

        public Int32 SectionFontSize
        {
            get { return _data.GetInt32((Int32) ZoneFieldIndex.fldSectionFontSize); }
            set { _data.SetInt32((Int32) ZoneFieldIndex.fldSectionFontSize, value); }
        }

        /// <summary>
        /// Stored as Int32, separate from the Double XX and YY fields above. Nothing here ties the
        /// two sets together or checks X1 against X2.
        /// </summary>
        public Int32 PhysicalX1
        {
            get { return _data.GetInt32((Int32) ZoneFieldIndex.fldPhysicalX1); }
            set { _data.SetInt32((Int32) ZoneFieldIndex.fldPhysicalX1, value); }
        }

        public Int32 PhysicalY1
        {
            get { return _data.GetInt32((Int32) ZoneFieldIndex.fldPhysicalY1); }
            set { _data.SetInt32((Int32) ZoneFieldIndex.fldPhysicalY1, value); }
        }

        public Int32 PhysicalX2
        {
            get { return _data.GetInt32((Int32) ZoneFieldIndex.fldPhysicalX2); }
            set { _data.SetInt32((Int32) ZoneFieldIndex.fldPhysicalX2, value); }
        }

        public Int32 PhysicalY2
        {
            get { return _data.GetInt32((Int32) ZoneFieldIndex.fldPhysicalY2); }
            set { _data.SetInt32((Int32) ZoneFieldIndex.fldPhysicalY2, value); }
        }

        /// <summary>
        /// Declared last here but listed between the B fields and fldChannel in the field list; the
        /// enum index, not either order, decides the slot.
        /// </summary>
        public bool StartZoneFlag
        {
            get { return _data.GetBoolean((Int32) ZoneFieldIndex.fldStartZoneFlag); }
            set { _data.SetBoolean((Int32) ZoneFieldIndex.fldStartZoneFlag, value); }
        }

        #endregion
    }
}
