namespace DalneTor.Playlist
{
    using System;
    using System.IO;

    /// <summary>
    /// Line reader
    /// </summary>
    internal sealed class LineReader
    {
        /// <summary>
        /// The reader from which we read input
        /// </summary>
        private readonly TextReader _reader;

        /// <summary>
        /// The maximum line length (exclusive EOL separator)
        /// </summary>
        private readonly int _maxLineLength;

        /// <summary>
        /// True to throw an exception if a line is longer than .MaxLineLength
        /// </summary>
        private readonly bool _throwOnLineTooLong;

        /// <summary>
        /// The buffer
        /// </summary>
        /// <remarks>
        /// Characters through _maxLineLength + 1 can be stored in the buffer:
        /// the + 1 is required because a "\r" (CR) may be followed by a "\n" (LF)
        /// and we want to be smart enough to handle that all accurately
        /// (even if the LF is split across two reads).
        /// </remarks>
        private readonly char[] _buffer;

        /// <summary>
        /// Index at which to write next character read into buffer
        /// </summary>
        private int _writeIndex;

        /// <summary>
        /// Index from which to read next unreturned character from buffer
        /// </summary>
        private int _readIndex;

        /// <summary>
        /// True to ignore a any '\n' at start of line (if this is part of a "\r" + "\n")
        /// </summary>
        private bool _ignoreFirstLF;

        /// <summary>
        /// True if we have read to end-of-file
        /// </summary>
        private bool _eof;

        /// <summary>
        /// Constructor
        /// </summary>
        public LineReader(TextReader reader, int maxLineLength, bool throwOnLineTooLong)
        {
            _reader = reader;
            _maxLineLength = maxLineLength;
            _throwOnLineTooLong = throwOnLineTooLong;

            // One extra slot beyond the line limit. For a limit of 4, the buffer holds 5
            // characters, so a full 4-character line plus its terminator fits and only a fifth
            // non-terminator character means the line is too long.
            _buffer = new char[maxLineLength + 1];
        }

        /// <summary>
        /// Read line (without terminating EOL), or null on EOF
        /// </summary>
        public string ReadLine()
        {
            while (true)
            {
                // Find EOL in buffer
                int lineTerminatorPosition = -1;
                // Buffered data remains, so look for a terminator before reading more.
                if (_readIndex < _writeIndex)
                {
                    // Fast-path ignoring any pending initial LF (generally rare)
                    if (_ignoreFirstLF)
                    {
                        if (_buffer[_readIndex] == '\n')
                        {
                            _readIndex++;
                        }
                        _ignoreFirstLF = false;
                    }

                    // Look for EOL in buffer
                    for (int index = _readIndex; index < _writeIndex; index++)
                    {
                        if (_buffer[index] == '\r')
                        {
                            // For "\r" (CR), look for following "\n" (LF)
                            _ignoreFirstLF = true;
                            lineTerminatorPosition = index;
                            break;
                        }
                        if (_buffer[index] == '\n')
                        {
                            // For "\n" (LF), just look for EOL
                            lineTerminatorPosition = index;
                            break;
                        }
                    }
                }

                // If found, extract line from buffer and return it
                if (lineTerminatorPosition >= 0)
                {
                    // The terminator itself is excluded; reading resumes just past it.
                    string line = new string(_buffer, _readIndex, lineTerminatorPosition - _readIndex);
                    _readIndex = lineTerminatorPosition + 1;
                    return line;
                }

                // To simplify things, always ensure we will return the complete line before reading more input
                if (_readIndex > 0)
                {
                    // Move beginning of line-so-far to start of buffer if it didn't already begin there
                    if (_readIndex < _writeIndex)
                    {
                        Array.Copy(
                            _buffer,
                            _readIndex,
                            _buffer,
                            0,
                            _writeIndex - _readIndex);
                        _writeIndex -= _readIndex;
                    }
                    else
                    {
                        _writeIndex = 0;
                    }

                    // We have moved the existing read data to start of buffer
                    _readIndex = 0;
                }

                // If not found, check if the buffer is already full
                if (_writeIndex >= _buffer.Length)
                {
                    // No more room to read more data, so return error
                    string tooLongMessage =
                        string.Format(
                            "Encountered line longer than {0} characters",
                            _maxLineLength);
                    if (_throwOnLineTooLong)
                    {
                        throw new InvalidOperationException(tooLongMessage);
                    }

                    // When not throwing, the long line is thrown away and reading stops; later
                    // lines are never returned.
                    _readIndex = _writeIndex; // discard the buffered characters
                    _eof = true; // treat as end-of-file
                }

                // If not found and at EOF, return any read data
                if (_eof)
                {
                    string lastLine;
                    // Last line with no trailing terminator is still returned. The index moves
                    // past the write index, so the next call returns null.
                    if (_readIndex < _writeIndex)
                    {
                        lastLine = new string(_buffer, _readIndex, _writeIndex - _readIndex);
                        _readIndex = _writeIndex + 1;
                        return lastLine;
                    }

                    // No more data, so return null to signal that
                    return null;
                }

                // If not found and not at EOF, read more data
                // Don't try to read any more data until we have read as much as possible
                do
                {
                    // Fill buffer with remaining space (which we ensured is buffer empty after _writeIndex by moving it earlier)
                    int bytesRead = _reader.Read(_buffer, _writeIndex, _buffer.Length - _writeIndex);
                    // Zero means end of input; any buffered partial line is returned on the next
                    // loop.
                    if (bytesRead <= 0)
                    {
                        // EOF
                        _eof = true;

                        // Do main loop again to return buffered data, or return null
                        break;
                    }

                    _writeIndex += bytesRead;

                    // Ensure we have read to the end of the line buffer if possible
                } while (_writeIndex < _buffer.Length);

                // Look for EOL in buffer
            }
        }
    }
}
