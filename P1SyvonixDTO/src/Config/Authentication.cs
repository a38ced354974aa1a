/*
 * Settings for one authentication entry: server, portal id, API key, secret key and credential id.
 */
namespace P1SyvonixDTO.Config
{
   public class Authentication
    {
        public string Server { get; set; }
        public int PortalId { get; set; }
        public string ApiKey { get; set; }
        public string SecretKey { get; set; }
        public int CredentialId { get; set; }
    }
}
