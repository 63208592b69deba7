/*
 * Exposes one session-state record as typed properties over a RecordData laid out by
 * SessionStateMetadata.Invariant. Each property reads or writes a fixed slot, 0 through 10, in the
 * order the metadata declares its fields. A new instance gets a fresh record built from that
 * layout, while a supplied record is checked against it before being wrapped.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System;
using System.Text;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// SessionState (Table, Standard)
    /// </summary>
    public sealed class SessionState
    {
        /// <summary>
        /// Holds every value; instances wrapping the same RecordData see each other's writes.
        /// </summary>
        private readonly RecordData _data;

        public SessionState()
        {
            _data  = new RecordData( SessionStateMetadata.Invariant );
        }
    
        public SessionState( RecordData data )
        {
            // The check runs for records from outside and for clones, since Clone goes through
            // Create into this constructor.
            Utilities.ValidateRecordData( data, SessionStateMetadata.Invariant );
            _data = data;
        }

        public static SessionState Create( RecordData data )
        {
            return new SessionState( data );
        }

        /// <summary>
        /// The underlying data for this class.
        /// </summary>
        public RecordData RecordData
        {
            get { return _data; }
        }
        
        public SessionState Clone()
        {
            // Wraps the result of _data.Clone() through Create, so the clone passes the same
            // validation as any outside record.
            return Create( _data.Clone() );
        }
    
        public string SessionId
        {
            get { return _data.GetString(0); }
            set { _data.SetString( 0, value ); }
        }
        
        public int PersonId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32( 1, value ); }
        }
        
        public DateTime DateTimeCreatedUtc
        {
            get { return _data.GetDateTime(2); }
            set { _data.SetDateTime( 2, value ); }
        }
        
        public int IdentityProviderId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32( 3, value ); }
        }
        
        /// <summary>
        /// Mechanism (SessionStateMechanism)
        /// </summary>
        public SessionStateMechanism Mechanism
        {
            // Stored as an Int16 in slot 4, and the getter casts whatever number is there, so a
            // value with no named SessionStateMechanism member still returns without error.
            get { return ( SessionStateMechanism )_data.GetInt16(4); }
            set { _data.SetInt16( 4, ( Int16 )value ); }
        }
        
        public Int16 TimeZoneOffsetMinutes
        {
            // The metadata default for this slot is -1, distinct from 0, which is an ordinary
            // offset.
            get { return _data.GetInt16(5); }
            set { _data.SetInt16( 5, value ); }
        }
        
        public string CultureString
        {
            get { return _data.GetString(6); }
            set { _data.SetString( 6, value ); }
        }
        
        /// <summary>
        /// FirstName [Denormalized]
        /// </summary>
        public string FirstName
        {
            get { return _data.GetString(7); }
            set { _data.SetString( 7, value ); }
        }
        
        /// <summary>
        /// LastName [Denormalized]
        /// </summary>
        public string LastName
        {
            get { return _data.GetString(8); }
            set { _data.SetString( 8, value ); }
        }
        
        public string IPAddress
        {
            get { return _data.GetString(9); }
            set { _data.SetString( 9, value ); }
        }
        
        public string IPAddressOriginal
        {
            get { return _data.GetString(10); }
            set { _data.SetString( 10, value ); }
        }
    }
}
