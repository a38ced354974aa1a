/*
 * Plain data holder that pairs an API key and a secret key with their encrypted forms.
 */
namespace P1SyvonixDTO.Auth
{
   public class EncryptedKeys
    {
        public string ApiKey { get; set; }
        public string EncryptedApiKey { get; set; }
        public string SecretKey { get; set; }
        public string EncryptedSecretKey { get; set; }
    }
}
