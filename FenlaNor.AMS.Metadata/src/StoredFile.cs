/*
 * Wraps one RecordData row laid out by StoredFileMetadata.Invariant and exposes its columns as
 * typed properties. Each property reads or writes one fixed column ordinal, and the enum-typed
 * ones are kept as Int32 and cast in both directions. The wrapper keeps the same RecordData
 * instance it was given or created, so changes made through RecordData and through the properties
 * show up in each other. Clone is the way to get an instance with its own row.
 */
#pragma warning disable 1591

using System;
using System.Text;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class StoredFile
    {
        /// <summary>
        /// The row every property reads and writes; readonly, so a StoredFile stays bound to one
        /// RecordData for its whole life, while that row's values can still change.
        /// </summary>
        private readonly RecordData _data;


        // 1. Construction

        public StoredFile()
        {
            // Starts from a new row shaped by the StoredFile metadata.
            _data = new RecordData( StoredFileMetadata.Invariant );
        }
        public StoredFile( RecordData data )
        {
            // Checks the given row against the StoredFile metadata before keeping a reference to
            // it.
            Utilities.ValidateRecordData( data, StoredFileMetadata.Invariant );
            _data = data;
        }
        public static StoredFile Create( RecordData data )
        {
            return new StoredFile( data );
        }


        // 2. Mapping operations

        public RecordData RecordData
        {
            // Returns the live row, not a copy; writes made through it change what this
            // StoredFile's properties return.
            get { return _data; }
        }
        public StoredFile Clone()
        {
            // Clones the row and wraps it through Create, so the copy passes the same metadata
            // check as any incoming row.
            return Create( _data.Clone() );
        }


        // 3. Strongly typed properties

        public int StoredFileId
        {
            // Ordinal 0. The column ordinals below do not follow declaration order:
            // DateModifiedUTC is 8, ResourceDate 9 and IsTactical 10, while the upload dates are
            // 11 to 13. A new property must take its ordinal from the metadata, not from its
            // position in this class.
            get { return _data.GetInt32( 0 ); }
            set { _data.SetInt32( 0, value ); }
        }
        public string FileName
        {
            get { return _data.GetString( 1 ); }
            set { _data.SetString( 1, value ); }
        }
        public string Description
        {
            get { return _data.GetString( 2 ); }
            set { _data.SetString( 2, value ); }
        }
        public double FileSize
        {
            get { return _data.GetDouble( 3 ); }
            set { _data.SetDouble( 3, value ); }
        }
        public bool IsSensitive
        {
            get { return _data.GetBoolean( 4 ); }
            set { _data.SetBoolean( 4, value ); }
        }
        public string ObfuscatedFileName
        {
            get { return _data.GetString( 5 ); }
            set { _data.SetString( 5, value ); }
        }
        public int CreatorId
        {
            get { return _data.GetInt32( 6 ); }
            set { _data.SetInt32( 6, value ); }
        }
        public int ModifiedById
        {
            get { return _data.GetInt32( 7 ); }
            set { _data.SetInt32( 7, value ); }
        }
        public DateTime DateUploadStartedUTC
        {
            get { return _data.GetDateTime( 11 ); }
            set { _data.SetDateTime( 11, value ); }
        }
        public DateTime DateUploadFailedUTC
        {
            get { return _data.GetDateTime( 12 ); }
            set { _data.SetDateTime( 12, value ); }
        }
        public DateTime DateUploadedUTC
        {
            get { return _data.GetDateTime( 13 ); }
            set { _data.SetDateTime( 13, value ); }
        }
        public DateTime DateModifiedUTC
        {
            get { return _data.GetDateTime( 8 ); }
            set { _data.SetDateTime( 8, value ); }
        }
        public DateTime ResourceDate
        {
            get { return _data.GetDateTime( 9 ); }
            set { _data.SetDateTime( 9, value ); }
        }
        public bool IsTactical
        {
            get { return _data.GetBoolean( 10 ); }
            set { _data.SetBoolean( 10, value ); }
        }
        public DateTime DateEncodingStartedUTC
        {
            get { return _data.GetDateTime( 14 ); }
            set { _data.SetDateTime( 14, value ); }
        }
        public DateTime DateEncodingFailedUTC
        {
            get { return _data.GetDateTime( 15 ); }
            set { _data.SetDateTime( 15, value ); }
        }
        public DateTime DateEncodedUTC
        {
            get { return _data.GetDateTime( 16 ); }
            set { _data.SetDateTime( 16, value ); }
        }
        public int Folder
        {
            get { return _data.GetInt32( 17 ); }
            set { _data.SetInt32( 17, value ); }
        }
        public int DurationMilliseconds
        {
            get { return _data.GetInt32( 18 ); }
            set { _data.SetInt32( 18, value ); }
        }
        public bool AllowDownload
        {
            get { return _data.GetBoolean( 19 ); }
            set { _data.SetBoolean( 19, value ); }
        }
        public StoredFileEncodedFormat EncodedFormats
        {
            // Kept as Int32; the cast does not check the value, so an int with no matching enum
            // member comes back as that raw number rather than failing.
            get { return (StoredFileEncodedFormat)_data.GetInt32( 20 ); }
            set { _data.SetInt32( 20, (int)value ); }
        }
        public StoredFileServers Server
        {
            // Server, ServerPreEncoding and ServerEncoded share the StoredFileServers type but sit
            // in separate ordinals 21, 22 and 23, each cast the same way.
            get { return (StoredFileServers)_data.GetInt32( 21 ); }
            set { _data.SetInt32( 21, (int)value ); }
        }
        public StoredFileServers ServerPreEncoding
        {
            get { return (StoredFileServers)_data.GetInt32( 22 ); }
            set { _data.SetInt32( 22, (int)value ); }
        }
        public StoredFileServers ServerEncoded
        {
            get { return (StoredFileServers)_data.GetInt32( 23 ); }
            set { _data.SetInt32( 23, (int)value ); }
        }
        public string EncodeErrorMessage
        {
            get { return _data.GetString( 24 ); }
            set { _data.SetString( 24, value ); }
        }
        public int EncryptionVersion
        {
            get { return _data.GetInt32( 25 ); }
            set { _data.SetInt32( 25, value ); }
        }
        public string EncryptionKey
        {
            get { return _data.GetString( 26 ); }
            set { _data.SetString( 26, value ); }
        }
        public string EncryptionIV
        {
            get { return _data.GetString( 27 ); }
            set { _data.SetString( 27, value ); }
        }
        public StoredFileEncodeFlags EncodeFlags
        {
            // Kept as Int32 like EncodedFormats, with an unchecked cast in both directions.
            get { return (StoredFileEncodeFlags)_data.GetInt32( 28 ); }
            set { _data.SetInt32( 28, (int)value ); }
        }
        public string EncodeThumbnailPayload
        {
            get { return _data.GetString( 29 ); }
            set { _data.SetString( 29, value ); }
        }
        public int ThumbnailId
        {
            get { return _data.GetInt32( 30 ); }
            set { _data.SetInt32( 30, value ); }
        }
    }
}
