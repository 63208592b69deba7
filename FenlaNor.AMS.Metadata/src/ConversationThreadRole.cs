/*
 * Gives a typed view over one RecordData row of tblConversationThreadRole. Its properties read and
 * write ordinals 0, 1 and 2, which match fldThreadId, fldRoleTypeId and fldPersonId in
 * ConversationThreadRoleMetadata. The parameterless constructor builds a new row from that
 * metadata, while the other constructor first checks the supplied data against it.
 */
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class ConversationThreadRole
    {
        private readonly RecordData _data;

        public ConversationThreadRole()
        {
            _data = new RecordData(ConversationThreadRoleMetadata.Invariant);
        }

        /// <summary>
        /// Keeps the caller's RecordData object itself, so later writes through either reference
        /// affect both.
        /// </summary>
        public ConversationThreadRole(RecordData data)
        {
            Utilities.ValidateRecordData(data, ConversationThreadRoleMetadata.Invariant);
            _data = data;
        }

        public static ConversationThreadRole Create(RecordData data)
        {
            return new ConversationThreadRole(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public ConversationThreadRole Clone()
        {
            return Create(_data.Clone());
        }

        public int ThreadId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int RoleTypeId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public int PersonId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

    }
}
