/*
 * Implements the string hashing and password-based encryption that the static Cryptography class
 * forwards to. Encrypt derives a key from the password with PBKDF2 and a fresh random salt,
 * encrypts in CBC mode, and returns base64 of the salt, IV and ciphertext together. Decrypt reads
 * that same layout back, so a value round-trips only when both calls use the same password and
 * algorithm type. The dictionary methods flatten a dictionary into an escaped key=value string and
 * reuse Encrypt and Decrypt. Overloads without a type argument use AesManaged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using P1SyvonixDTO;

namespace FileUploadSwitcher.Security
{
	internal class CryptographyInternal : ICryptographyInternal
	{

		/// <summary>
		/// Encrypt and Decrypt must use the same count, or the derived keys differ and earlier
		/// ciphertexts no longer decrypt.
		/// </summary>
		private const int Iterations = 100000;

		// Each ciphertext is preceded by a random salt of this size and the cipher's random IV.
		private const int SaltSize = 16;

		public string Hash(string value, string salt)
		{
			// The salt is prepended, and the text is encoded with Encoding.Default, the system
			// code page, so non-ASCII input can hash differently where that code page differs; the
			// 64-byte SHA-512 result becomes 88 base64 characters.
			var bytes = Encoding.Default.GetBytes(salt + value);
			byte[] hash;
			using (var alg = new SHA512Managed())
			{
				hash = alg.ComputeHash(bytes);
			}
			return Convert.ToBase64String(hash);
		}

		public string Encrypt(string value, string password)
		{
			return Encrypt<AesManaged>(value, password);
		}


		public string Encrypt<T>(string value, string password) where T : SymmetricAlgorithm, new()
		{
			var valueBytes = Encoding.UTF8.GetBytes(value);
			byte[] encrypted;

			using (var cipher = new T())
			{
				// Passing a size rather than a salt makes Rfc2898DeriveBytes create a random salt,
				// so encrypting the same value twice gives different output.
				var deriveBytes = new Rfc2898DeriveBytes(password, SaltSize, Iterations);
				var saltBytes = deriveBytes.Salt;
				// The key length follows the block size, so AesManaged, with 128-bit blocks, gets
				// a 16-byte key.
				var keyBytes = deriveBytes.GetBytes(cipher.BlockSize / 8);
				// The IV is the random one the new cipher instance generated; it is written into
				// the output because Decrypt needs it.
				var ivBytes = cipher.IV;

				cipher.Mode = CipherMode.CBC;

				using (var encryptor = cipher.CreateEncryptor(keyBytes, ivBytes))
				{
					using (var to = new MemoryStream())
					{
						// For AES, encrypting 5 UTF-8 bytes pads them to one 16-byte block, so the
						// output is 16 salt bytes, 16 IV bytes and 16 ciphertext bytes: 48 bytes,
						// or 64 base64 characters.
						to.Write(saltBytes, 0, saltBytes.Length);
						to.Write(ivBytes, 0, ivBytes.Length);
						using (var writer = new CryptoStream(to, encryptor, CryptoStreamMode.Write))
						{
							writer.Write(valueBytes, 0, valueBytes.Length);
							writer.FlushFinalBlock();
							// The array is read after FlushFinalBlock, so the padded final block
							// is included.
							encrypted = to.ToArray();
						}
					}
				}
				cipher.Clear();
			}
			return Convert.ToBase64String(encrypted);
		}

		public string Decrypt(string value, string password)
		{
			return Decrypt<AesManaged>(value, password);
		}



		public string Decrypt<T>(string value, string password) where T : SymmetricAlgorithm, new()
		{
			byte[] valueBytes;
			int decryptedByteCount;

			using (var cipher = new T())
			{
				cipher.Mode = CipherMode.CBC;

				try
				{
					// Any failure from here on, such as invalid base64, a wrong password or bad
					// padding, is caught and returns an empty string instead of throwing.
					var encryptedValueBytes = Convert.FromBase64String(value);
					var saltBytes = encryptedValueBytes.Take(SaltSize).ToArray();
					var ivBytes = encryptedValueBytes.Skip(SaltSize).Take(cipher.BlockSize / 8).ToArray();
					var keyBytes = new Rfc2898DeriveBytes(password, saltBytes, Iterations).GetBytes(cipher.BlockSize / 8);
					var headerLength = SaltSize + ivBytes.Length;
					using (var decryptor = cipher.CreateDecryptor(keyBytes, ivBytes))
					{
						using (var from = new MemoryStream(encryptedValueBytes, headerLength, encryptedValueBytes.Length - headerLength))
						{
							using (var reader = new CryptoStream(from, decryptor, CryptoStreamMode.Read))
							{
								// The buffer is sized to the whole input, which is never smaller
								// than the plaintext, and decryptedByteCount records how many of
								// its bytes are used.
								valueBytes = new byte[encryptedValueBytes.Length];
								decryptedByteCount = reader.Read(valueBytes, 0, valueBytes.Length);
							}
						}
					}
				}
				catch
				{
					return string.Empty;
				}
				cipher.Clear();
			}
			return Encoding.UTF8.GetString(valueBytes, 0, decryptedByteCount);
		}

		public string EncryptDictionary(IDictionary<string, string> value, string password)
        {
            return EncryptDictionary<AesManaged>(value, password);
        }

        public string EncryptDictionary<T>(IDictionary<string, string> value, string password) where T : SymmetricAlgorithm, new()
        {
            var joinedDictionary = "";

            foreach (var item in value)
            {
                if (joinedDictionary != "") joinedDictionary += "&";
                // Keys and values are URI-escaped so that '&' or '=' inside the data cannot break
                // the format; for example, {"a": "x y"} becomes "a=x%20y".
                joinedDictionary += string.Format("{0}={1}", Uri.EscapeDataString(item.Key), Uri.EscapeDataString(item.Value));
            }

            return Encrypt<T>(joinedDictionary, password);
        }

        public IDictionary<string, string> DecryptDictionary(string value, string password)
        {
            return DecryptDictionary<AesManaged>(value, password);
        }

        public IDictionary<string, string> DecryptDictionary<T>(string value, string password) where T : SymmetricAlgorithm, new()
        {
            var joinedDictionary = Decrypt<T>(value, password);

            // An empty or failed decryption returns null, so an empty dictionary encrypted above
            // comes back as null, not as an empty dictionary.
            if (string.IsNullOrWhiteSpace(joinedDictionary)) return null;

            var items = joinedDictionary.Split('&');

            var dict = new Dictionary<string, string>();

            foreach (var item in items)
            {
                var keyvalue = item.Split('=');
                // Any entry without exactly one '=' makes the whole result null, and a repeated
                // key makes Dictionary.Add throw.
                if (keyvalue.Length != 2) return null;
                dict.Add(Uri.UnescapeDataString(keyvalue[0]), Uri.UnescapeDataString(keyvalue[1]));
            }

            return dict;
        }
	}
}
