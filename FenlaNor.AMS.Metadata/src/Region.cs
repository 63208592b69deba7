/*
 * Wraps one RecordData row laid out by RegionMetadata.Invariant and exposes typed get and set
 * properties that read and write fixed field positions. Values live only in _data, so this object
 * and anything else holding the same RecordData see each other's changes. Three groups of five
 * related fields (code types, code values and texts) are reached by a 0-based slot through lookup
 * arrays of RegionFieldIndex values.
 */
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// HEY!  This class was generated and any change will disappear.
    /// </summary>
    public sealed class Region
    {
        #region Schema - see also RegionMetadata class
        /// <summary>
        /// The only state; every property is a view onto it.
        /// </summary>
        private readonly RecordData _data;
        public Region() { _data = new RecordData(RegionMetadata.Invariant); }
        /// <summary>
        /// Incoming data is checked against RegionMetadata.Invariant before it is stored, and the
        /// instance itself is kept, not a copy.
        /// </summary>
        public Region(RecordData data) { Utilities.ValidateRecordData(data, RegionMetadata.Invariant); _data = data; }
        public static Region Create(RecordData data) { return new Region(data); }
        public RecordData RecordData { get { return _data; } }
        /// <summary>
        /// Clone goes through Create, so the cloned data passes the same validation as any other
        /// input.
        /// </summary>
        public Region Clone() { return Create(_data.Clone()); }
        
        /// <summary>
        /// Positions do not follow declaration order: ParentRegionId below reads position 1 while
        /// Text reads 2.
        /// </summary>
        public int RegionId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }
        public string Text { get { return _data.GetString(2); } set { _data.SetString(2, value); } }
        public int SortOrder { get { return _data.GetInt32(3); } set { _data.SetInt32(3, value); } }
        public bool IsActive { get { return _data.GetBoolean(4); } set { _data.SetBoolean(4, value); } }
        public string CssFileName { get { return _data.GetString(5); } set { _data.SetString(5, value); } }
        public int ParentRegionId { get { return _data.GetInt32(1); } set { _data.SetInt32(1, value); } }
        /// <summary>
        /// Slot i maps to fldCodeType(i+1); for example, GetCodeTypeIdByIndex(0) reads
        /// fldCodeType1. An index outside 0 to 4 throws IndexOutOfRangeException from the array
        /// lookup before _data is touched.
        /// </summary>
        private static readonly RegionFieldIndex[] _codeTypeFieldIndexes = { RegionFieldIndex.fldCodeType1, RegionFieldIndex.fldCodeType2, RegionFieldIndex.fldCodeType3, RegionFieldIndex.fldCodeType4, RegionFieldIndex.fldCodeType5 };
        public void SetCodeTypeIdByIndex(int index, int value) { _data.SetInt32((int)_codeTypeFieldIndexes[index], value); }
        public int GetCodeTypeIdByIndex(int index) { return _data.GetInt32((int)_codeTypeFieldIndexes[index]); }
        /// <summary>
        /// Same slot rule for code values: SetCodeIdByIndex(4, v) writes fldCodeValue5.
        /// </summary>
        private static readonly RegionFieldIndex[] _codeValueFieldIndexes = { RegionFieldIndex.fldCodeValue1, RegionFieldIndex.fldCodeValue2, RegionFieldIndex.fldCodeValue3, RegionFieldIndex.fldCodeValue4, RegionFieldIndex.fldCodeValue5 };
        public void SetCodeIdByIndex(int index, int value) { _data.SetInt32((int)_codeValueFieldIndexes[index], value); }
        public int GetCodeIdByIndex(int index) { return _data.GetInt32((int)_codeValueFieldIndexes[index]); }
        /// <summary>
        /// Same slot rule for text fields: SetTextByIndex(2, "x") writes fldText3.
        /// </summary>
        private static readonly RegionFieldIndex[] _textFieldIndexes = { RegionFieldIndex.fldText1, RegionFieldIndex.fldText2, RegionFieldIndex.fldText3, RegionFieldIndex.fldText4, RegionFieldIndex.fldText5 };
        public void SetTextByIndex(int index, string value) { _data.SetString((int)_textFieldIndexes[index], value); }
        public string GetTextByIndex(int index) { return _data.GetString((int)_textFieldIndexes[index]); }
        /// <summary>
        /// Positions 6 to 20 have no named property; the indexed accessors above reach fields
        /// through RegionFieldIndex values instead.
        /// </summary>
        public int CreatedBy { get { return _data.GetInt32(21); } set { _data.SetInt32(21, value); } }
        public System.DateTime DateCreatedUtc { get { return _data.GetDateTime(22); } set { _data.SetDateTime(22, value); } }
        public int UpdatedBy { get { return _data.GetInt32(23); } set { _data.SetInt32(23, value); } }
        public System.DateTime DateUpdatedUtc { get { return _data.GetDateTime(24); } set { _data.SetDateTime(24, value); } }
        public string DnsHint { get { return _data.GetString(25); } set { _data.SetString(25, value); } }
        public string GameAnalysisConnectionStringName { get { return _data.GetString(26); } set { _data.SetString(26, value); } }
        public string GameAnalysisCallType { get { return _data.GetString(27); } set { _data.SetString(27, value); } }
        public int GameAnalysisCodingLevel { get { return _data.GetInt32(28); } set { _data.SetInt32(28, value); } }
        public int ProductNumber { get { return _data.GetInt32(29); } set { _data.SetInt32(29, value); } }
        public string GridXmlReportTemplate { get { return _data.GetString(30); } set { _data.SetString(30, value); } }
        public int BackgroundColor { get { return _data.GetInt32(31); } set { _data.SetInt32(31, value); } }
        public int ForegroundColor { get { return _data.GetInt32(32); } set { _data.SetInt32(32, value); } }
        public string ShortName { get { return _data.GetString(33); } set { _data.SetString(33, value); } }
        #endregion
    }
}
