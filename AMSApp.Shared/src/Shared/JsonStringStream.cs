/*
 * Exposes the contents of one JSON string literal, read from a base stream, as a forward-only byte
 * stream. The constructor skips leading whitespace and the opening quote. Read copies plain bytes
 * and decodes each escape into a single byte, and the closing quote ends the stream, after which
 * only whitespace may remain. Bytes pass through a 4096-byte buffer refilled by RefillBuffer,
 * whose _bufferIndex and _bufferCount are shared by Read, ReadEscape and ReadHelper. When the base
 * length is known, Read raises GetDataProgress as the whole-percent position in the base stream
 * changes.
 */
using System;
using System.IO;
using System.Globalization;
using FenlaNor.AMS.App;

namespace AMSApp.Shared
{
    /// <summary>
    /// Implements a stream where everything between the first double and the last double quote is exposed.
    /// The stream does proper conversion of escape sequences.
    /// </summary>
    public sealed class JsonStringStream : Stream
    {
        //- Constructor methods -------------------------------------------------------------------

        public JsonStringStream(Stream baseStream, long baseStreamLengthIfKnown)
        {
            // A length taken from the base stream replaces the caller's value; when Length throws,
            // as it does on non-seekable streams, the supplied value is kept.
            try
            {
                baseStreamLengthIfKnown = baseStream.Length;
            }
            catch
            {
            }

            // Position is probed only when progress may be reported, since Read then queries it
            // after every call.
            if (baseStreamLengthIfKnown > 0)
            {
                try
                {
                    long position = baseStream.Position;
                }
                catch
                {
                    // If the position is not quickly available, then wrap the base stream with a quickly calculable position.
                    baseStream = new ProgressStream(baseStream, baseStreamLengthIfKnown);
                }
            }

            _baseStream = baseStream;
            _baseStreamLengthIfKnown = baseStreamLengthIfKnown;

            // Consumes everything up to and including the opening quote now, so the first Read
            // starts at the string's content; invalid leading data throws from the constructor.
            this.ReadOpeningDoubleQuote();
        }

        //- Public properties ---------------------------------------------------------------------

        public override bool CanRead
        {
            get { return (true); }
        }

        public override bool CanSeek
        {
            get { return (false); }
        }

        public override bool CanWrite
        {
            get { return (false); }
        }

        public override long Length
        {
            get
            {
                // Refills only when nothing is buffered. The result is the decoded bytes returned
                // so far plus the raw, still-encoded bytes in the buffer, not the decoded total
                // length.
                if (_bufferIndex >= _bufferCount)
                {
                    this.RefillBuffer();
                }
                return (_position + _bufferCount - _bufferIndex);
            }
        }

        public override long Position
        {
            get { return (_position); }
            set
            {
                // Setting the current value is accepted as a no-op so that a Seek to the present
                // position works; any other value throws.
                if (_position != value)
                {
                    throw new NotSupportedException("Seeking not supported");
                }
            }
        }

        public event EventHandler<ProgressEventArgs> GetDataProgress;

        //- Public methods ------------------------------------------------------------------------

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (offset < 0 || offset > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            if (count < 0 || offset + count > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count == 0)
            {
                return 0;
            }

            // Once the closing quote has been handled, every later call returns 0.
            if (_eof)
            {
                return 0;
            }

            bool didRefillBuffer = false;

            int actualCount = 0;

            for (; ; )
            {
                if (_bufferIndex >= _bufferCount)
                {
                    didRefillBuffer = true;
                }

                if (didRefillBuffer)
                {
                    // A refill must leave more unread bytes than before; if the base stream
                    // returned nothing, the literal ended without its closing quote.
                    int remainingLengthBeforeRefill = _bufferCount - _bufferIndex;
                    this.RefillBuffer();
                    if (remainingLengthBeforeRefill >= (_bufferCount - _bufferIndex))
                    {
                        throw new InvalidOperationException("EOF before final double quote");
                    }
                    didRefillBuffer = false;
                }


                int bytesToCopy = _bufferCount - _bufferIndex;
                // Scanning is capped at the caller's remaining room, so a quote or backslash past
                // that point is left for a later call.
                if (bytesToCopy > (count - actualCount))
                {
                    bytesToCopy = (count - actualCount);
                }

                // Copies until it either runs out of source or destination bytes or encounters one double quote or a back slash.
                bool isEscapePendingInBuffer = false;
                int i;
                for (i = 0; i < bytesToCopy; ++i)
                {
                    if (_buffer[_bufferIndex + i] == '"' || _buffer[_bufferIndex + i] == '\\')
                    {
                        isEscapePendingInBuffer = true;
                        break;
                    }
                }

                // Copies as many ordinary bytes as possible.
                if (i > 0)
                {
                    Array.Copy(_buffer, _bufferIndex, buffer, offset, i);
                    _bufferIndex += i;
                    offset += i;
                    actualCount += i;
                    if (actualCount >= count)
                    {
                        break;
                    }
                }

                // Successfully handles the closing double quote or handles an escape sequence.
                if (_bufferIndex < _bufferCount)
                {
                    // On the closing quote the rest of the base stream is read and may hold only
                    // whitespace; after that, _eof stops further reads.
                    if (_buffer[_bufferIndex] == '"')
                    {
                        _bufferIndex += 1;
                        this.ReadTrailingWhiteSpace();
                        _eof = true;
                        break;
                    }
                    else if (_buffer[_bufferIndex] == '\\')
                    {
                        char escape;
                        if (ReadEscape(out escape))
                        {
                            int iEscape = escape;
                            if (iEscape > 255)
                            {
                                throw new NotSupportedException("Unsupported escape value = " + iEscape);
                            }
                            byte bEscape = (byte)iEscape;

                            buffer[offset] = bEscape;
                            offset += 1;
                            actualCount += 1;

                            if (actualCount >= count)
                            {
                                break;
                            }
                        }
                        else
                        {
                            didRefillBuffer = true;
                        }
                    }
                }
            }

            // Send a progress notification.
            if (_baseStreamLengthIfKnown > 0 && this.GetDataProgress != null)
            {
                long basePosition = _baseStream.Position;
                // At or past the end, the event is raised on every call with 0 as its first
                // argument. Otherwise it is raised only when the rounded percentage changes: for
                // example, base position 1024 of 4096 gives 25.
                if (basePosition >= _baseStreamLengthIfKnown)
                {
                    this.GetDataProgress(this, new ProgressEventArgs(0, _baseStreamLengthIfKnown, string.Empty, ProgressState.Unknown));
                }
                else
                {
                    int progressPercentage = Convert.ToInt32((basePosition / (double)_baseStreamLengthIfKnown) * 100);
                    if (_progressPercentage != progressPercentage)
                    {
                        _progressPercentage = progressPercentage;
                        this.GetDataProgress(this, new ProgressEventArgs(basePosition, _baseStreamLengthIfKnown, string.Empty, ProgressState.Unknown));
                    }
                }
            }

            // _position counts the decoded bytes handed out, which is what Position reports.
            _position += actualCount;
            return (actualCount);
        }

        private bool ReadEscape(out Char escape)
        {
            // At least the backslash and the character after it must be buffered.
            if ((_bufferIndex + 1) >= _bufferCount)
            {
                escape = '\0';
                return (false);
            }
            byte b = _buffer[_bufferIndex + 1];
            char bc = (char)b;
            switch (bc)
            {
                case '"':

                    escape = '"';
                    _bufferIndex += 2;
                    return (true);

                case '\\':

                    escape = '\\';
                    _bufferIndex += 2;
                    return (true);

                case '/':

                    escape = '/';
                    _bufferIndex += 2;
                    return (true);

                case 'b':

                    escape = '\b';
                    _bufferIndex += 2;
                    return (true);

                case 'f':

                    escape = '\f';
                    _bufferIndex += 2;
                    return (true);

                case 'n':

                    escape = '\n';
                    _bufferIndex += 2;
                    return (true);

                case 'r':

                    escape = '\r';
                    _bufferIndex += 2;
                    return (true);

                case 't':

                    escape = '\t';
                    _bufferIndex += 2;
                    return (true);

                case 'u':

                    if ((_bufferIndex + 2 + 4) > _bufferCount)
                    {
                        escape = '\0';
                        return (false);
                    }

                    char[] escapeChars = new char[4];
                    for (int i = 0; i < 4; ++i)
                    {
                        escapeChars[i] = (char)_buffer[_bufferIndex + 2 + i];
                    }

                    escape = (Char)EscapeCharsToValue(escapeChars);

                    _bufferIndex += 6;
                    return (true);
            }

            // Any other character after a backslash is not a JSON escape and throws.
            throw new InvalidDataException("Unexpected escape sequence = \"\\" + bc + "\" (0x" + b.ToString("X") + ")");
        }

        public static int EscapeCharsToValue(char[] escapeChars)
        {
            // Digits are read from last to first, and the place value grows by a factor of 16 at
            // each step: "00e9" gives 9*1 + 14*16 = 233. An array of any length is accepted.
            int value = 0;
            int scale = 1;
            for (int i = escapeChars.Length - 1; i >= 0; --i)
            {
                int digit;
                if (!Int32.TryParse(escapeChars[i].ToString(), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out digit))
                {
                    // The message repeats the characters up to and including the first invalid one
                    // found when scanning from the end.
                    string str = "Unexpected escape sequence = \"\\u";
                    for (int j = 0; j <= i; ++j)
                    {
                        str += escapeChars[j];
                    }
                    throw new InvalidDataException(str);
                }

                value += (scale * digit);
                scale = scale << 4;
            }

            return (value);
        }

        private void ReadOpeningDoubleQuote()
        {
            this.ReadHelper(true);
        }

        private void ReadTrailingWhiteSpace()
        {
            this.ReadHelper(false);
        }

        /// <summary>
        /// In opening mode, whitespace is skipped until the quote, which is consumed; EOF or any
        /// other character throws. In trailing mode, whitespace is consumed until the base stream
        /// ends, and any non-whitespace character, a quote included, throws.
        /// </summary>
        private void ReadHelper(bool isOpeningDoubleQuote)
        {
            for (; ; )
            {
                if (_bufferIndex >= _bufferCount)
                {
                    this.RefillBuffer();

                    // A refill that adds nothing means the base stream is exhausted.
                    if (_bufferIndex >= _bufferCount)
                    {
                        if (isOpeningDoubleQuote)
                        {
                            throw new InvalidDataException("EOF before opening double quote");
                        }

                        return;
                    }
                }

                for (; ; )
                {
                    if (_bufferIndex >= _bufferCount)
                    {
                        break;
                    }

                    byte b = _buffer[_bufferIndex];
                    _bufferIndex += 1;

                    char c = (char)b;
                    if (isOpeningDoubleQuote && c == '"')
                    {
                        return;
                    }

                    if (!Char.IsWhiteSpace(c))
                    {
                        throw new InvalidDataException("Found non-white character = " + c + " (0x" + b.ToString("X") + " before opening double quote)");
                    }
                }
            }
        }

        private void RefillBuffer()
        {
            // Unread bytes are moved to the front so that a split escape sequence stays contiguous
            // with the bytes read next.
            if (_bufferIndex < _bufferCount)
            {
                Array.Copy(_buffer, _bufferIndex, _buffer, 0, _bufferCount - _bufferIndex);
            }
            else
            {
                _bufferCount = 0;
            }

            _bufferIndex = 0;
            // Reads only into the free tail. A base read of 0 leaves the buffer unchanged, which
            // callers detect by comparing counts before and after.
            int byteCount = _baseStream.Read(_buffer, 0, _bufferCapacity - _bufferCount);
            if (byteCount > 0)
            {
                _bufferCount += byteCount;
            }
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            long position;

            switch (origin)
            {
                case System.IO.SeekOrigin.Begin:

                    position = offset;
                    break;

                case System.IO.SeekOrigin.Current:

                    position = _position + offset;
                    break;

                case System.IO.SeekOrigin.End:

                    throw new NotSupportedException("Seeking not supported");

                default:

                    throw new ArgumentOutOfRangeException("origin", "Unexpected origin = " + origin);
            }

            // Resolves to an absolute position and relies on the Position setter, so only a seek
            // that lands on the current position succeeds.
            this.Position = position;

            return (_position);
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException("SetLength not supported");
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException("Write not supported");
        }

        private readonly Stream _baseStream;
        private readonly long _baseStreamLengthIfKnown;
        private long _position = 0;
        private const int _bufferCapacity = 4096;
        private byte[] _buffer = new byte[_bufferCapacity];
        private int _bufferIndex = 0;
        private int _bufferCount = 0;
        /// <summary>
        /// Set once the closing quote is reached and never cleared.
        /// </summary>
        private bool _eof = false;
        /// <summary>
        /// The last percentage reported, so an equal value is not raised twice.
        /// </summary>
        private int _progressPercentage = 0;
    }
}
