/*
 * Wraps one RecordData record laid out by LegalAgreementMetadata.Invariant and exposes each stored
 * slot as a typed property that reads and writes straight through to that record. The
 * record-taking constructor runs Utilities.ValidateRecordData against the same layout before
 * keeping the record, and both Create and Clone go through that constructor.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;
namespace FenlaNor.AMS.Metadata
{
    public sealed class LegalAgreement
    {
        /// <summary>
        /// This is the wrapper's only state, and every property reads and writes it by slot index.
        /// </summary>
        private readonly RecordData _data;
        
        public LegalAgreement() { _data = new RecordData(LegalAgreementMetadata.Invariant); }
        
        /// <summary>
        /// Validation runs before assignment, so if it throws, no wrapper is built.
        /// </summary>
        public LegalAgreement(RecordData data) { Utilities.ValidateRecordData(data, LegalAgreementMetadata.Invariant); _data = data; }
        
        public static LegalAgreement Create(RecordData data) { return new LegalAgreement(data); }
        
        public RecordData RecordData { get { return _data; } }
        
        /// <summary>
        /// Goes through Create, and therefore through the validating constructor, so the copied
        /// record is checked against the layout like any other input.
        /// </summary>
        public LegalAgreement Clone() { return Create(_data.Clone()); }
        
        /// <summary>
        /// Slot indices are fixed positions in the record layout, not declaration order.
        /// CancelButtonText uses slot 7 although it is declared after slot 13, and the privacy pair
        /// at 14 and 15 comes before the click-through pair at 16 and 17.
        /// </summary>
        public int LegalAgreementId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }
        public string Text { get { return _data.GetString(1); } set { _data.SetString(1, value); } }
        public string Url { get { return _data.GetString(2); } set { _data.SetString(2, value); } }
        public int Frequency { get { return _data.GetInt32(3); } set { _data.SetInt32(3, value); } }
        public string Title { get { return _data.GetString(4); } set { _data.SetString(4, value); } }
        public string PrivacyTitle { get { return _data.GetString(5); } set { _data.SetString(5, value); } }
        public string AcceptButtonText { get { return _data.GetString(6); } set { _data.SetString(6, value); } }
        public string PrivacyButtonText { get { return _data.GetString(8); } set { _data.SetString(8, value); } }
        public bool ShowPrivacyAcceptButton { get { return _data.GetBoolean(9); } set { _data.SetBoolean(9, value); } }
        public string PrivacyConfirmationText { get { return _data.GetString(10); } set { _data.SetString(10, value); } }
        public string PrivacyNotificationEmailToList { get { return _data.GetString(11); } set { _data.SetString(11, value); } }
        public string PrivacyNotificationEmailSubject { get { return _data.GetString(12); } set { _data.SetString(12, value); } }
        public string PrivacyNotificationEmailBody { get { return _data.GetString(13); } set { _data.SetString(13, value); } }
        public string CancelButtonText { get { return _data.GetString(7); } set { _data.SetString(7, value); } }
        public bool UseForClickThrough { get { return _data.GetBoolean(16); } set { _data.SetBoolean(16, value); } }
        public int ClickThroughSortOrder { get { return _data.GetInt32(17); } set { _data.SetInt32(17, value); } }
        public bool UseForPrivacy { get { return _data.GetBoolean(14); } set { _data.SetBoolean(14, value); } }
        public int PrivacySortOrder { get { return _data.GetInt32(15); } set { _data.SetInt32(15, value); } }
        public int UpdatedById { get { return _data.GetInt32(18); } set { _data.SetInt32(18, value); } }
        public DateTime DateUpdatedUtc { get { return _data.GetDateTime(19); } set { _data.SetDateTime(19, value); } }
    }
}
