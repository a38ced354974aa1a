using System;
using System.Collections.Generic;

namespace FileUploadSwitcher.Security
{
	public static class Cryptography
	{
		public static readonly string Password = "ENCRYPTION_PASSWORD_PLACEHOLDER";
		private static ICryptographyInternal _cryptoInstance = new CryptographyInternal();

		internal static ICryptographyInternal GetInternalInstance()
		{
			return _cryptoInstance;
		}

		internal static void SetInternalInstance(ICryptographyInternal cryptoInstance)
		{
			_cryptoInstance = cryptoInstance;
		}

		/// <summary>
		/// Hashes a string using SHA512.
		/// </summary>
		/// <param name="value">String value to be hashed.</param>
		/// <param name="salt">Salt value that will be appended to beginning of the value to hash.</param>
		/// <returns>A hashed string.</returns>
		public static string Hash(string value, string salt)
		{
			return _cryptoInstance.Hash(value, salt);
		}

		/// <summary>
		/// Encrypts a string with AES algorithm.
		/// </summary>
		/// <param name="value">String value to be encrypted.</param>
		/// <param name="password">Password to be used during encryption process.</param>
		/// <returns>An encrypted string (base64 encoded).</returns>
		public static string Encrypt(string value, string password)
		{
			return _cryptoInstance.Encrypt(value, password);
		}

		/// <summary>
		/// Encrypts a string with the provided algorithm.
		/// </summary>
		/// <param name="value">String value to be encrypted.</param>
		/// <param name="password">Password to be used during encryption process.</param>
		/// <returns>An encrypted string (base64 encoded).</returns>
		public static string Encrypt<T>(string value, string password) where T : System.Security.Cryptography.SymmetricAlgorithm, new()
		{
			return _cryptoInstance.Encrypt<T>(value, password);
		}

		/// <summary>
		/// Encrypts a dictionary with the provided algorithm.
		/// </summary>
		/// <param name="value">Dictionary to be encrypted.</param>
		/// <param name="password">Password to be used during encryption process.</param>
		/// <returns>An encrypted string (base64 encoded).</returns>
		public static string EncryptDictionary<T>(IDictionary<string, string> value, string password) where T : System.Security.Cryptography.SymmetricAlgorithm, new()
		{
			return _cryptoInstance.EncryptDictionary<T>(value, password);
		}

		/// <summary>
		/// Encrypts a dictionary with AES algorithm.
		/// </summary>
		/// <param name="value">Dictionary to be encrypted.</param>
		/// <param name="password">Password to be used during encryption process.</param>
		/// <returns>An encrypted string (base64 encoded).</returns>
		public static string EncryptDictionary(IDictionary<string, string> value, string password)
		{
			return _cryptoInstance.EncryptDictionary(value, password);
		}

		/// <summary>
		/// Decrypts an encrypted string with AES algorithm.
		/// </summary>
		/// <param name="value">String value to be decrypted. Value is expected to be base64 encoded.</param>
		/// <param name="password">Password to be used during decryption process.</param>
		/// <returns>A decrypted string.</returns>
		public static string Decrypt(string value, string password)
		{
			return _cryptoInstance.Decrypt(value, password);
		}

		/// <summary>
		/// Decrypts an encrypted string with the provided algorithm.
		/// </summary>
		/// <param name="value">String value to be decrypted. Value is expected to be base64 encoded.</param>
		/// <param name="password">Password to be used during decryption process.</param>
		/// <returns>A decrypted string.</returns>
		public static string Decrypt<T>(string value, string password) where T : System.Security.Cryptography.SymmetricAlgorithm, new()
		{
			return _cryptoInstance.Decrypt<T>(value, password);
		}

		/// <summary>
		/// Decrypts an encrypted dictionary with the provided algorithm.
		/// </summary>
		/// <param name="value">String value to be decrypted. Value is expected to be base64 encoded.</param>
		/// <param name="password">Password to be used during decryption process.</param>
		/// <returns>A decrypted dictionary.</returns>
		public static IDictionary<string, string> DecryptDictionary<T>(string value, string password) where T : System.Security.Cryptography.SymmetricAlgorithm, new()
		{
			return _cryptoInstance.DecryptDictionary<T>(value, password);
		}

		/// <summary>
		/// Decrypts an encrypted dictionary with AES algorithm.
		/// </summary>
		/// <param name="value">String value to be decrypted. Value is expected to be base64 encoded.</param>
		/// <param name="password">Password to be used during decryption process.</param>
		/// <returns>A decrypted dictionary.</returns>
		public static IDictionary<string, string> DecryptDictionary(string value, string password)
		{
			return _cryptoInstance.DecryptDictionary(value, password);
		}
	}
}
