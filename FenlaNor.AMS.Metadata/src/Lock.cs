/*
 * Wraps one record laid out by LockMetadata.Invariant and exposes its five slots as typed
 * properties that read and write straight through. The record-taking constructor validates against
 * that layout, and Create and Clone reuse it.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;
namespace FenlaNor.AMS.Metadata
{
    public sealed class Lock
    {
        private readonly RecordData _data;
        
        public Lock() { _data = new RecordData(LockMetadata.Invariant); }
        
        public Lock(RecordData data) { Utilities.ValidateRecordData(data, LockMetadata.Invariant); _data = data; }
        
        public static Lock Create(RecordData data) { return new Lock(data); }
        
        public RecordData RecordData { get { return _data; } }
        
        public Lock Clone() { return Create(_data.Clone()); }
        
        /// <summary>
        /// Enums are stored as their int value, and the getter casts back without a check, so a
        /// stored number with no named member comes back as an unnamed LockType value.
        /// </summary>
        public LockType LockType { get { return (LockType)_data.GetInt32(0); } set { _data.SetInt32(0, (int)value); } }
        public int LockValue { get { return _data.GetInt32(1); } set { _data.SetInt32(1, value); } }
        public int UserId { get { return _data.GetInt32(2); } set { _data.SetInt32(2, value); } }
        public DateTime DateTimeRelease { get { return _data.GetDateTime(3); } set { _data.SetDateTime(3, value); } }
        public LockStrength LockStrength { get { return (LockStrength)_data.GetInt32(4); } set { _data.SetInt32(4, (int)value); } }
    }
}
