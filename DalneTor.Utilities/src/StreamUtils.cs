/*
 * Identifies which of several byte signatures starts a stream after any leading whitespace.
 * ReadStreamHeader reads one byte at a time and drops the candidates that disagree at each
 * position. It returns as soon as the lowest-indexed survivor is complete, leaving the stream just
 * past that header. A mismatch or an early end of stream throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DalneTor.Utilities
{
    public static class StreamUtils
    {
        public static int ReadStreamHeader(Stream baseStream, IList<byte[]> headers, Encoding asciiEncoding)
        {
            if (baseStream == null)
                throw new ArgumentNullException("baseStream");
            if (headers == null)
                throw new ArgumentNullException("headers");
            if (headers.Count <= 0)
                throw new ArgumentException(string.Format("Invalid header count = {0}", headers.Count), "headers");
            if (asciiEncoding == null)
                throw new ArgumentNullException("asciiEncoding");

            int headerMax = 0;
            // matches[k] stays true while header k agrees with every byte read so far; all headers
            // start as candidates, and empty ones are rejected up front.
            var matches = new bool[headers.Count];

            for (int headerIndex = 0; headerIndex < headers.Count; ++headerIndex)
            {
                if (headers[headerIndex].Length == 0)
                    throw new ArgumentException(string.Format("Header at index {0} has invalid length = {1}", headerIndex, headers[headerIndex].Length), "headers");
                    
                headerMax = Math.Max(headerMax, headers[headerIndex].Length);
                matches[headerIndex] = true;
            }

            // Sized to the longest header so each matched byte keeps its own index.
            var readBuffer = new byte[headerMax];            

            // skip any leading whitespace
            do
            {
                // Each pass overwrites readBuffer[0], so the first non-whitespace byte stays there
                // as byte 0 of the header; asciiEncoding decodes that single byte for the test.
                if (baseStream.Read(readBuffer, 0, 1) != 1)
                    throw new InvalidOperationException("Unexpected EOF reading leading whitespace");
            } while (char.IsWhiteSpace(asciiEncoding.GetChars(readBuffer, 0, 1)[0]));

            // test for a header match
            for (int i = 0; ; )
            {
                var readByte = readBuffer[i];
                int headerIndex;

                // Every remaining candidate is checked at this byte, then the scan settles on the
                // first header still matching.
                for (headerIndex = 0; headerIndex < headers.Count; ++headerIndex)
                {
                    if (matches[headerIndex])
                    {
                        // A header already passed in length drops out rather than being indexed
                        // past its end.
                        if (i < headers[headerIndex].Length && headers[headerIndex][i] == readByte)
                            continue;

                        matches[headerIndex] = false;
                    }
                }

                // The lowest-indexed survivor decides when to stop, so list order matters. With
                // {"ABC", "AB"} and input "AB…", reading continues for ABC and AB drops out at the
                // third byte; listing AB first lets it win.
                headerIndex = Array.IndexOf(matches, true);
                if (headerIndex < 0)
                    headerIndex = headers.Count;

                if (headerIndex == headers.Count)
                {
                    var builder = new StringBuilder();

                    builder.AppendFormat("Header mismatch (byte at index {0} = 0x{1:X}", i, (int)readByte);

                    // The byte is shown in quotes only when, cast straight to char, it is not a
                    // control character.
                    char c = (char)readByte;

                    if (!char.IsControl(c))
                        builder.AppendFormat(" '{0}'",c);

                    builder.Append(')');

                    throw new InvalidOperationException(builder.ToString());
                }

                // With headers {"<?xml", "{"} and first byte '{', header 0 drops and header 1
                // survives. i becomes 1, its full length, so 1 is returned without another read.
                if (++i == headers[headerIndex].Length)
                    return headerIndex;

                // The next byte is stored at index i, beside the bytes already matched.
                if (baseStream.Read(readBuffer, i, 1) != 1)
                    throw new InvalidOperationException(string.Format("Unexpected EOF reading byte index {0}", i));
            }
        }
    }
}
