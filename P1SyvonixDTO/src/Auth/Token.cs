/*
 * Token whose only serialized member is Key; serializers that honor IgnoreDataMember skip the
 * server, portal, API and secret keys, credential id and lifetime, so those stay in memory only.
 */
using System;
using System.Runtime.Serialization;

namespace P1SyvonixDTO.Auth
{
    public class Token
    {
        public string Key { get; set; }

        [IgnoreDataMember]
        public string Server { get; set; }
        [IgnoreDataMember]
        public int PortalId { get; set; }
        [IgnoreDataMember]
        public string ApiKey { get; set; }

        [IgnoreDataMember]
        public string SecretKey { get; set; }

        [IgnoreDataMember]
        public DateTime CreatedTime { get; set; }

        [IgnoreDataMember]
        public DateTime ExpireTime { get; set; }

        [IgnoreDataMember]
        public int CredentialId { get; set; }
    }
}
