/*
 * Wraps a data reader together with the command that produced it, so that disposing the reader
 * also disposes that command. Every reading member forwards to the inner reader through
 * GetInnerReader, which throws ObjectDisposedException once Dispose has cleared the inner
 * reference. Close only closes the inner reader and keeps both objects referenced. Dispose
 * releases the reader, then the command, and nulls each field, so a second call finds nothing left
 * to do.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace DalneTor.Data
{
    /// <summary>
    /// Wrapper to return a DBCommand with its DbDataReader,
    /// and give the DbDataReader "autoclose" behavior like
    /// ADO.NET 1.x provided.
    /// </summary>
    sealed internal class DBDataReaderWrapper : DbDataReader
    {
        /// <summary>
        /// Inner reader that every member forwards to. Dispose sets it to null, and GetInnerReader
        /// checks that to report the wrapper as disposed.
        /// </summary>
        private DbDataReader _reader;
        /// <summary>
        /// Command that produced the reader, held only so Dispose can dispose it after the reader.
        /// No reading member uses it.
        /// </summary>
        private DbCommand _command;

        /// <summary>
        /// Both arguments are required, so a null fails here rather than surfacing later as an
        /// ObjectDisposedException or a skipped dispose.
        /// </summary>
        public DBDataReaderWrapper(DbDataReader reader, DbCommand command)
        {
            // Only null is rejected. Whether the reader is open, or belongs to this command, is
            // not checked.
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (command == null)
                throw new ArgumentNullException("command");

            _reader = reader;
            _command = command;
        }

        /// <inheritdoc />
        public override Object this[int ordinal] { get { return GetInnerReader()[ordinal]; } }

        /// <inheritdoc />
        public override Object this[String name] { get { return GetInnerReader()[name]; } }

        /// <inheritdoc />
        public override Int32 Depth { get { return GetInnerReader().Depth; } }

        /// <inheritdoc />
        public override Int32 FieldCount { get { return GetInnerReader().FieldCount; } }

        /// <inheritdoc />
        public override Int32 VisibleFieldCount { get { return GetInnerReader().VisibleFieldCount; } }

        /// <inheritdoc />
        public override Boolean HasRows { get { return GetInnerReader().HasRows; } }

        /// <inheritdoc />
        public override Boolean IsClosed { get { return GetInnerReader().IsClosed; } }

        /// <inheritdoc />
        public override Int32 RecordsAffected { get { return GetInnerReader().RecordsAffected; } }

        /// <inheritdoc />
        public override void Close()
        {
            // Close leaves _reader set, so afterwards the forwarding members still reach the
            // closed inner reader (IsClosed reports true) rather than throwing
            // ObjectDisposedException. After Dispose this does nothing, because _reader is null.
            if (_reader != null)
                _reader.Close();
        }

        /// <inheritdoc />
        public override Boolean GetBoolean(Int32 ordinal) { return GetInnerReader().GetBoolean(ordinal); }

        /// <inheritdoc />
        public override Byte GetByte(Int32 ordinal) { return GetInnerReader().GetByte(ordinal); }

        /// <inheritdoc />
        public override Int64 GetBytes(Int32 ordinal, Int64 dataOffset, Byte[] buffer, Int32 bufferOffset, Int32 length) { return GetInnerReader().GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }

        /// <inheritdoc />
        public override Char GetChar(Int32 ordinal) { return GetInnerReader().GetChar(ordinal); }

        /// <inheritdoc />
        public override Int64 GetChars(Int32 ordinal, Int64 dataOffset, Char[] buffer, Int32 bufferOffset, Int32 length) { return GetInnerReader().GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }

        /// <inheritdoc />
        public override String GetDataTypeName(Int32 ordinal) { return GetInnerReader().GetDataTypeName(ordinal); }

        /// <inheritdoc />
        public override DateTime GetDateTime(Int32 ordinal) { return GetInnerReader().GetDateTime(ordinal); }

        /// <inheritdoc />
        public override Decimal GetDecimal(Int32 ordinal) { return GetInnerReader().GetDecimal(ordinal); }

        /// <inheritdoc />
        public override Double GetDouble(Int32 ordinal) { return GetInnerReader().GetDouble(ordinal); }

        /// <inheritdoc />
        public override IEnumerator GetEnumerator() { return GetInnerReader().GetEnumerator(); }

        /// <inheritdoc />
        public override Type GetFieldType(Int32 ordinal) { return GetInnerReader().GetFieldType(ordinal); }

        /// <inheritdoc />
        public override Single GetFloat(Int32 ordinal) { return GetInnerReader().GetFloat(ordinal); }

        /// <inheritdoc />
        public override Guid GetGuid(Int32 ordinal) { return GetInnerReader().GetGuid(ordinal); }

        /// <inheritdoc />
        public override Int16 GetInt16(Int32 ordinal) { return GetInnerReader().GetInt16(ordinal); }

        /// <inheritdoc />
        public override Int32 GetInt32(Int32 ordinal) { return GetInnerReader().GetInt32(ordinal); }

        /// <inheritdoc />
        public override Int64 GetInt64(Int32 ordinal) { return GetInnerReader().GetInt64(ordinal); }

        /// <inheritdoc />
        public override String GetName(Int32 ordinal) { return GetInnerReader().GetName(ordinal); }

        /// <inheritdoc />
        public override Int32 GetOrdinal(String name) { return GetInnerReader().GetOrdinal(name); }

        /// <inheritdoc />
        public override DataTable GetSchemaTable() { return GetInnerReader().GetSchemaTable(); }

        /// <inheritdoc />
        public override String GetString(Int32 ordinal) { return GetInnerReader().GetString(ordinal); }

        /// <inheritdoc />
        public override Stream GetStream(Int32 ordinal) { return GetInnerReader().GetStream(ordinal); }

        /// <inheritdoc />
        public override TextReader GetTextReader(Int32 ordinal) { return GetInnerReader().GetTextReader(ordinal); }

        /// <inheritdoc />
        public override Object GetValue(Int32 ordinal) { return GetInnerReader().GetValue(ordinal); }

        /// <inheritdoc />
        public override Int32 GetValues(Object[] values) { return GetInnerReader().GetValues(values); }

        /// <summary>
        /// Generic typed reads and their async forms are forwarded as well, so typed access goes to
        /// the provider's own implementation rather than the base class default.
        /// </summary>
        public override T GetFieldValue<T>(int ordinal) { return GetInnerReader().GetFieldValue<T>(ordinal); }
        public override Task<T> GetFieldValueAsync<T>(int ordinal, CancellationToken cancellationToken) { return GetInnerReader().GetFieldValueAsync<T>(ordinal, cancellationToken); }

        /// <inheritdoc />
        public override Boolean IsDBNull(Int32 ordinal) { return GetInnerReader().IsDBNull(ordinal); }
        /// <summary>
        /// The disposed check runs when the method is called, so a disposed wrapper throws
        /// synchronously instead of returning a faulted task.
        /// </summary>
        public override Task<Boolean> IsDBNullAsync(Int32 ordinal, CancellationToken cancellationToken) { return GetInnerReader().IsDBNullAsync(ordinal, cancellationToken); }

        /// <inheritdoc />
        public override Boolean NextResult() { return GetInnerReader().NextResult(); }

        /// <inheritdoc />
        public override Task<Boolean> NextResultAsync(CancellationToken cancellationToken) { return GetInnerReader().NextResultAsync(cancellationToken); }

        /// <inheritdoc />
        public override Boolean Read() { return GetInnerReader().Read(); }

        /// <inheritdoc />
        public override Task<Boolean> ReadAsync(CancellationToken cancellationToken) { return GetInnerReader().ReadAsync(cancellationToken); }

        /// <inheritdoc />
        public override Type GetProviderSpecificFieldType(Int32 ordinal) { return GetInnerReader().GetProviderSpecificFieldType(ordinal); }

        /// <inheritdoc />
        public override Object GetProviderSpecificValue(Int32 ordinal) { return GetInnerReader().GetProviderSpecificValue(ordinal); }

        /// <inheritdoc />
        public override Int32 GetProviderSpecificValues(Object[] values) { return GetInnerReader().GetProviderSpecificValues(values); }

        /// <summary>
        /// Single gate for all forwarding members: it returns the live inner reader, or throws
        /// ObjectDisposedException named after the wrapper once Dispose has nulled the field.
        /// </summary>
        private DbDataReader GetInnerReader()
        {
            if (_reader == null)
                throw new ObjectDisposedException("DBDataReaderWrapper");

            return _reader;
        }

        // It is OK for Dispose to be called more than once; we simply do nothing the second time through.

        /// <summary>
        /// Disposes the object and any enclosed member variables.
        /// </summary>
        public void Dispose()
        {
            // Routes to Dispose(bool) with disposing true, the same path the base class disposal
            // uses, so both entry points release the reader and the command the same way.
            Dispose(true);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The reader is disposed before the command that created it. Each field is nulled
            // right after its dispose, so a repeated call skips both blocks and only reaches the
            // base call.
            if (_reader != null)
            {
                _reader.Dispose();
                _reader = null;
            }
            if (_command != null)
            {
                _command.Dispose();
                _command = null;
            }
            // Base disposal runs on every call, including repeats after both fields are already
            // null.
            base.Dispose(disposing);
        }
    }
}
