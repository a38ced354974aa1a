/*
 * Defines the operations the static Cryptography class forwards to, which lets SetInternalInstance
 * swap in another implementation. Each generic method works with any SymmetricAlgorithm that has a
 * parameterless constructor; CryptographyInternal implements the non-generic methods with
 * AesManaged.
 */
using System.Collections.Generic;

namespace FileUploadSwitcher.Security
{
	interface ICryptographyInternal
	{
		string Hash(string value, string salt);
		string Encrypt(string value, string password);
		string Encrypt<T>(string value, string password) where T : System.Security.Cryptography.SymmetricAlgorithm, new();
		string EncryptDictionary(IDictionary<string, string> value, string password);
		string EncryptDictionary<T>(IDictionary<string, string> value, string password) where T : System.Security.Cryptography.SymmetricAlgorithm, new();
		string Decrypt(string value, string password);
		string Decrypt<T>(string value, string password) where T : System.Security.Cryptography.SymmetricAlgorithm, new();
		IDictionary<string, string> DecryptDictionary(string value, string password);
		IDictionary<string, string> DecryptDictionary<T>(string value, string password) where T : System.Security.Cryptography.SymmetricAlgorithm, new();
	}
}
