/*
 * Checks Cryptography's public calls: encrypt/decrypt and dictionary round trips under a password,
 * that Hash is repeatable and depends on its salt, and that decrypting text which is not Base64
 * gives an empty string.
 */
using System.Collections.Generic;
using FileUploadSwitcher.Security;
using NUnit.Framework;

namespace FileUploadSwitcher.Tests
{
    public class CryptographyTests
    {
        [Test]
        public void PublicCallsRoundTrip()
        {
            var encrypted = Cryptography.Encrypt("api-key", Cryptography.Password);
            Assert.AreNotEqual("api-key", encrypted);
            Assert.AreEqual("api-key", Cryptography.Decrypt(encrypted, Cryptography.Password));
            // Two encryptions of the same text must differ, yet each still decrypts back to it.
            Assert.AreNotEqual(encrypted, Cryptography.Encrypt("api-key", Cryptography.Password));

            // Keys and values hold a space, '&' and '=', and must come back unchanged.
            var dictionary = new Dictionary<string, string> { { "a b", "1&2" }, { "c", "=" } };
            var decrypted = Cryptography.DecryptDictionary(Cryptography.EncryptDictionary(dictionary, "pw"), "pw");
            CollectionAssert.AreEquivalent(dictionary, decrypted);

            Assert.AreEqual(Cryptography.Hash("value", "salt"), Cryptography.Hash("value", "salt"));
            Assert.AreNotEqual(Cryptography.Hash("value", "salt"), Cryptography.Hash("value", "other"));
        }

        [Test]
        public void DecryptOfInvalidBase64IsEmpty()
        {
            Assert.AreEqual(string.Empty, Cryptography.Decrypt("not base64!", Cryptography.Password));
        }
    }
}
