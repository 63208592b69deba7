/*
 * Provides reversible string transforms for playlist values, chosen by PlaylistSecurityVersion: V1
 * scrambles characters within printable ASCII so its output stays printable, and V2 encrypts UTF-8
 * text with AES and emits Base64. Callers get an encoder or decoder from the factory methods, call
 * Transform once per value, then dispose it. A decoder restores only text made by an encoder of
 * the same version. V1 holds no resources, while V2 owns an AES instance and a cached
 * ICryptoTransform that Dispose releases.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DalneTor.Playlist
{
    /// <summary>
    /// Implementations are disposable because the V2 transform holds cryptographic objects; dispose
    /// after the last Transform call.
    /// </summary>
    internal interface IPlaylistSecurityTransform : System.IDisposable
    {
        string Transform(string value);
    }

    internal static class PlaylistSecurity
    {
        public static IPlaylistSecurityTransform CreateEncoder(PlaylistSecurityVersion version)
        {
            return CreateEncoderDecoder(version, true);
        }

        public static IPlaylistSecurityTransform CreateDecoder(PlaylistSecurityVersion version)
        {
            return CreateEncoderDecoder(version, false);
        }

        /// <summary>
        /// Any version other than V1 or V2 throws ArgumentOutOfRangeException, with the numeric
        /// value in the message.
        /// </summary>
        public static IPlaylistSecurityTransform CreateEncoderDecoder(PlaylistSecurityVersion version, bool isEncoder)
        {
            switch (version)
            {
                case PlaylistSecurityVersion.V1:
                    return new EncoderDecoderV1(isEncoder);
                case PlaylistSecurityVersion.V2:
                    return new EncoderDecoderV2(isEncoder);
                default:
                    string message = string.Format("Unexpected {0} = {1}", "version", (int)version);
                    throw new ArgumentOutOfRangeException("version", message);
            }
        }

        private sealed class EncoderDecoderV1 : IPlaylistSecurityTransform
        {
            public EncoderDecoderV1(bool isEncoder)
            {
                _isEncoder = isEncoder;
            }

            public string Transform(string value)
            {
                return (_isEncoder ? ScrambleText(value) : UnscrambleText(value));
            }

            private static string ScrambleText(string value)
            {
                StringBuilder sb = new StringBuilder(value.Length);
                int offset = _initialOffset;
                for (int index = 0; index < value.Length; index++)
                {
                    int viewAscii = value[index];
                    // Characters outside 32..126 are encoded as if they were a space, so they come
                    // back as spaces after decoding.
                    if (viewAscii < _asciiLo || viewAscii > _asciiHi)
                        viewAscii = _asciiLo;
                    // The offset accumulates, so each output character depends on every earlier
                    // input character and on its position. Example: "A" (65) at index 0 gives (24
                    // + 1 + 33) % 95 = 58, emitted as char 90, 'Z'.
                    offset = (offset + (index + 1) + (viewAscii - _asciiLo)) % _asciiRange;
                    sb.Append((char)(_asciiLo + offset));
                }
                return sb.ToString();
            }

            private static string UnscrambleText(string value)
            {
                StringBuilder sb = new StringBuilder(value.Length);
                int offset = _initialOffset;
                for (int index = 0; index < value.Length; index++)
                {
                    // Inverts one scrambling step: the previous ciphertext character equals the
                    // encoder's previous offset, so subtracting it and the position term recovers
                    // the input. Adding 190 keeps the dividend positive, since C# % keeps the sign
                    // of a negative left operand. Tracing 'Z': (58 + 190 - 24 - 1) % 95 = 33,
                    // giving 'A'.
                    int nextChar = value[index] - _asciiLo;
                    offset = ((nextChar + _adjustment) - offset - ((index + 1) % _asciiRange)) % _asciiRange;
                    sb.Append((char)(_asciiLo + offset));
                    // The ciphertext character just read becomes the offset for the next position,
                    // matching the encoder's running offset.
                    offset = nextChar;
                }
                return sb.ToString();
            }

            public void Dispose()
            {
            }

            private readonly bool _isEncoder;

            private const int _asciiLo = 32;
            private const int _asciiHi = 126;
            private const int _asciiRange = _asciiHi - _asciiLo + 1;  // 95
            private const int _initialOffset = 24;
            private const int _adjustment = 2 * _asciiRange;  // 190
        }

        private sealed class EncoderDecoderV2 : IPlaylistSecurityTransform
        {
            public EncoderDecoderV2(bool isEncoder)
            {
                _isEncoder = isEncoder;
                _algorithm = Aes.Create();
            }

            /// <summary>
            /// Throws ObjectDisposedException after Dispose. Encoding takes UTF-8 bytes without a
            /// BOM, encrypts them in one TransformFinalBlock call and returns Base64; decoding
            /// reverses these steps, and malformed Base64 makes Convert.FromBase64String throw
            /// FormatException.
            /// </summary>
            public string Transform(string value)
            {
                if (_algorithm == null)
                {
                    throw new ObjectDisposedException("EncoderDecoderV2");
                }
                // The transform is built on first use and kept while it reports CanReuseTransform,
                // so consecutive calls share one encryptor or decryptor.
                if (_transform == null)
                {
                    if (_isEncoder)
                    {
                        _transform = _algorithm.CreateEncryptor(_key, _iv);
                    }
                    else
                    {
                        _transform = _algorithm.CreateDecryptor(_key, _iv);
                    }
                }
                string result;
                if (_isEncoder)
                {
                    byte[] bytes = new UTF8Encoding(false).GetBytes(value);
                    result = Convert.ToBase64String(_transform.TransformFinalBlock(bytes, 0, bytes.Length));
                }
                else
                {
                    byte[] bytes = Convert.FromBase64String(value);
                    byte[] transformed = _transform.TransformFinalBlock(bytes, 0, bytes.Length);
                    result = new UTF8Encoding(false).GetString(transformed, 0, transformed.Length);
                }
                // A transform that cannot be reused is released here, so the next call builds a
                // fresh one from the same key and IV.
                if (!_transform.CanReuseTransform)
                {
                    _transform.Dispose();
                    _transform = null;
                }
                return result;
            }

            /// <summary>
            /// Dispose may run more than once; the null checks make later calls do nothing.
            /// </summary>
            public void Dispose()
            {
                if (_transform != null)
                {
                    _transform.Dispose();
                    _transform = null;
                }
                if (_algorithm != null)
                {
                    _algorithm.Dispose();
                    _algorithm = null;
                }
            }

            private readonly bool _isEncoder;
            private SymmetricAlgorithm _algorithm;
            private ICryptoTransform _transform;

            /// <summary>
            /// 32 bytes selects a 256-bit AES key; the array is static, so every V2 instance uses
            /// the same key.
            /// </summary>
            private static readonly byte[] _key = new byte[32]; // placeholder key

            /// <summary>
            /// 16 bytes matches the AES block size; with key and IV fixed and shared, equal
            /// plaintexts always encode to equal Base64 text.
            /// </summary>
            private static readonly byte[] _iv = new byte[16]; // placeholder IV
        }
    }
}
