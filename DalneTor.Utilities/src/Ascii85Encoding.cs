using System;

namespace DalneTor.Utilities
{
    /// <summary>
    /// Base-85 encoding of 4-byte blocks (most significant byte first) into 5 characters taken from
    /// a caller-supplied table of 85 characters. A whole block of zero bytes is written as the
    /// single zero-block character; a final block of n (1 to 3) bytes is written as n + 1 characters.
    /// </summary>
    public sealed class Ascii85Encoding
    {
        public const int BytesPerBlock = 4;
        public const int CharsPerBlock = 5;
        const int Base = 85;

        readonly char[] _charTable;
        readonly char _zeroBlockChar;
        readonly int[] _charToDigit = new int[char.MaxValue + 1];

        public Ascii85Encoding(char[] charTable, char zeroBlockChar)
        {
            if (charTable == null)
                throw new ArgumentNullException("charTable");
            if (charTable.Length != Base)
                throw new ArgumentException("Invalid char table length = " + charTable.Length, "charTable");

            _charTable = (char[])charTable.Clone();
            _zeroBlockChar = zeroBlockChar;

            for (int i = 0; i < _charToDigit.Length; ++i)
                _charToDigit[i] = -1;

            for (int digit = 0; digit < Base; ++digit)
            {
                char c = _charTable[digit];

                if (_charToDigit[c] >= 0 || c == zeroBlockChar)
                    throw new ArgumentException("Duplicate char in char table = " + c, "charTable");

                _charToDigit[c] = digit;
            }
        }

        public char ZeroBlockChar { get { return _zeroBlockChar; } }

        public bool IsEncodingChar(char c)
        {
            return c == _zeroBlockChar || _charToDigit[c] >= 0;
        }

        /// <summary>
        /// Encodes count (1 to 4) bytes into chars at charIndex and returns the number of chars
        /// written (1 for a whole zero block, else count + 1).
        /// </summary>
        public int EncodeBlock(byte[] bytes, int byteIndex, int count, char[] chars, int charIndex)
        {
            if (count < 1 || count > BytesPerBlock)
                throw new ArgumentOutOfRangeException("count", "Invalid byte count = " + count);

            uint value = 0;

            for (int i = 0; i < BytesPerBlock; ++i)
                value = (value << 8) | (i < count ? bytes[byteIndex + i] : (uint)0);

            if (value == 0 && count == BytesPerBlock)
            {
                chars[charIndex] = _zeroBlockChar;
                return 1;
            }

            var digits = new char[CharsPerBlock];

            for (int i = CharsPerBlock - 1; i >= 0; --i)
            {
                digits[i] = _charTable[value % Base];
                value /= Base;
            }

            Array.Copy(digits, 0, chars, charIndex, count + 1);
            return count + 1;
        }

        /// <summary>
        /// Decodes count (2 to 5) chars, or the single zero-block char, into bytes at byteIndex and
        /// returns the number of bytes written (count - 1, or 4 for a zero block).
        /// </summary>
        public int DecodeBlock(char[] chars, int charIndex, int count, byte[] bytes, int byteIndex)
        {
            if (count == 1 && chars[charIndex] == _zeroBlockChar)
            {
                for (int i = 0; i < BytesPerBlock; ++i)
                    bytes[byteIndex + i] = 0;

                return BytesPerBlock;
            }

            if (count < 2 || count > CharsPerBlock)
                throw new ArgumentOutOfRangeException("count", "Invalid char count = " + count);

            ulong value = 0;

            // Missing trailing digits are taken as the highest digit so the kept bytes round back.
            for (int i = 0; i < CharsPerBlock; ++i)
            {
                int digit = Base - 1;

                if (i < count)
                {
                    char c = chars[charIndex + i];
                    digit = _charToDigit[c];

                    if (digit < 0)
                        throw new FormatException(string.Format("Invalid base-85 char = '{0}'", c));
                }

                value = value * Base + (uint)digit;
            }

            if (value > uint.MaxValue)
                throw new FormatException("Base-85 block out of range");

            for (int i = 0; i < count - 1; ++i)
                bytes[byteIndex + i] = (byte)(value >> (8 * (BytesPerBlock - 1 - i)));

            return count - 1;
        }
    }
}
