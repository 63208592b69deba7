/*
 * Works like the AES transform but compresses before encrypting. The same hex-hash parsing and
 * eight-byte Int32 salt feed a PBKDF2 run of 10000 iterations, so the same password yields a
 * different key and IV than the plain AES transform. Encrypting streams put Deflate over an AES
 * CryptoStream and decrypting streams reverse that, all taking their transforms from one Aes
 * instance held until Dispose.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

namespace DalneTor.Metadata.Serialization {

	/// <summary>
	/// Transform which encrypts/decrypts XML content using the AES algorithm
	/// with a 256 bit key and 128 bit initialization vector.
	/// 
	/// In addition, it compresses the content using Deflate compression algorithm.
	/// </summary>
	public sealed class XmlExportTransformAesDeflate : IXmlExportTransform, IDisposable {

		/// <summary>
		/// Reported through IXmlExportTransform.Mode to tell this transform apart from the plain
		/// AES one, whose value is 1.
		/// </summary>
		public const int Mode = 2;
		private SymmetricAlgorithm _algorithm;

		/// <summary>
		/// Create the transform from the user's password.
		/// </summary>
		/// <param name="passwordHash">The hex-lowercase-format passowrd hash of the user.</param>
		public static XmlExportTransformAesDeflate CreateFromPasswordHash(string passwordHash) {
			return CreateFromPasswordHashAndInt32(passwordHash, passwordHash.Length);
		}

		/// <summary>
		/// The salt is taken from the given Int32 instead of the hash length, so the same hash
		/// gives a different key and IV for each id.
		/// </summary>
		public static XmlExportTransformAesDeflate CreateFromPasswordHashAndPersonId_Deprecated(string passwordHash, int userId) {
			return CreateFromPasswordHashAndInt32(passwordHash, userId);
		}

		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", MessageId = "DalneTor.Metadata.Serialization.IXmlExportTransform.Dispose()", Justification = "As per MSDN.")]
		private static XmlExportTransformAesDeflate CreateFromPasswordHashAndInt32(string passwordHash, int saltValue) {
			// Two hex characters make each byte. A trailing odd character is ignored, and a bad
			// pair throws FormatException.
			byte[] passwordHashBytes = new byte[passwordHash.Length / 2];
			int hashStringIndex = 0;
			for (int i = 0; i < passwordHashBytes.Length; ++i) {
				passwordHashBytes[i] = byte.Parse(passwordHash.Substring(hashStringIndex, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
				hashStringIndex = unchecked(hashStringIndex + 2);
			}

			byte[] salt = unchecked(new byte[] {
				(byte)((saltValue >> 24) & 0xFF),
				(byte)((saltValue >> 16) & 0xFF),
				(byte)((saltValue >> 8) & 0xFF),
				(byte)((saltValue >> 0) & 0xFF),
				(byte)((saltValue >> 24) & 0xFF),
				(byte)((saltValue >> 16) & 0xFF),
				(byte)((saltValue >> 8) & 0xFF),
				(byte)((saltValue >> 0) & 0xFF)
			});

			return CreateFromPasswordHash(passwordHashBytes, salt);
		}

		public static XmlExportTransformAesDeflate CreateFromPasswordHash(byte[] passwordHashBytes, byte[] salt) {
			byte[] key, iv;
			// The key is drawn first and the IV next from the same PBKDF2 output. Their order and
			// the iteration count must stay as they are for content written earlier to stay
			// readable.
			using (DeriveBytes pbkdf = new Rfc2898DeriveBytes(passwordHashBytes, salt, 10000)) {
				key = pbkdf.GetBytes(32);
				iv = pbkdf.GetBytes(16);
			}

			return new XmlExportTransformAesDeflate(key, iv);
		}

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "System.Security.Cryptography.SymmetricAlgorithm.set_Key(System.Byte[])", Justification = "This is an ISealed class.")]
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "System.Security.Cryptography.SymmetricAlgorithm.set_IV(System.Byte[])", Justification = "This is an ISealed class.")]
		public XmlExportTransformAesDeflate(byte[] key, byte[] iv) {
			_algorithm = Aes.Create();
			_algorithm.Key = key;
			_algorithm.IV = iv;
		}

		int IXmlExportTransform.Mode {
			get { return Mode; }
		}

		public Stream EncryptStream(Stream baseStream) {
			if (_algorithm == null)
				throw new ObjectDisposedException("XmlExportTransformAesDeflate");
			// Data is compressed first and the compressed bytes are then encrypted. Disposing the
			// DeflateStream also disposes the CryptoStream beneath it, which writes the final
			// padded block.
			return new DeflateStream(new CryptoStream(baseStream, _algorithm.CreateEncryptor(), CryptoStreamMode.Write), CompressionMode.Compress);
		}

		public Stream DecryptStream(Stream baseStream) {
			if (_algorithm == null)
				throw new ObjectDisposedException("XmlExportTransformAesDeflate");
			// Reading mirrors writing: bytes are decrypted, then inflated.
			return new DeflateStream(new CryptoStream(baseStream, _algorithm.CreateDecryptor(), CryptoStreamMode.Read), CompressionMode.Decompress);
		}

		[SuppressMessage("Microsoft.Usage", "CA2216:DisposableTypesShouldDeclareFinalizer", Justification = "There is no fundamental unmanaged resources in this class.")]
		public void Dispose() {
			if (_algorithm != null) {
				((IDisposable) _algorithm).Dispose();
				// After Dispose, both stream methods throw ObjectDisposedException, and repeated
				// calls to Dispose do nothing.
				_algorithm = null;
			}
		}

	}
}
