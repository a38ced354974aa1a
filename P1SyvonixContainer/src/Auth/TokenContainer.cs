/*
 * Issues access tokens and keeps them in a shared in-memory map keyed by a random string.
 * GenerateToken builds a token carrying the server, portal, key pair and credential id, stamped
 * with its creation time and an expiry 300 seconds later, and stores it after dropping the expired
 * ones; GetToken later fetches it by that key until it expires. GetInstance creates the single
 * instance lazily, and ClearData discards it together with the map so the next GetInstance starts
 * empty.
 */
using P1SyvonixDTO.Auth;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace P1SyvonixContainer.Auth
{
    /// <summary>
    /// To generate Token for api_key and secret_key pair
    /// </summary>
    public class TokenContainer
    {

        private static TokenContainer _instance;
        private static readonly object _instanceLock = new object();
        // This is a Thread Safe TokenMap.
        private ConcurrentDictionary<string, Token> _tokenMap;
        /// <summary>
        /// Set Expire Delay Seconds for the token.
        /// Default set to 5 minutes(300,000 miliseconds)
        /// </summary>
        private readonly double EXPIRE_DELAY_SECONDS= 300;

        private TokenContainer() {
            _tokenMap = new ConcurrentDictionary<string, Token>();
        }

        /// <summary>
        /// Create new instance if it has never been established.
        /// Return instance.
        /// </summary>
        /// <returns></returns>
        public static TokenContainer GetInstance()
        {
            // Creates the instance on first use and returns the stored one on every later call.
            lock (_instanceLock)
                return _instance ?? (_instance = new TokenContainer());
        }

        /// <summary>
        /// Clear all global data
        /// </summary>
        public void ClearData()
        {
            _instance = null;
            _tokenMap.Clear();
        }


        /// <summary>
        /// Generates Token and adds it to pool.
        /// Return Token.
        /// </summary>
        /// <returns></returns>
        public Token GenerateToken(string server, int portalId, string apiKey, string secretKey, int credentialId)
        {
            // The key is a new GUID with hyphens replaced by underscores; the expiry is local time
            // plus 300 seconds.
            Token token = new Token()
            {
                Key = Guid.NewGuid().ToString().Replace("-", "_"),
                PortalId = portalId,
                Server = server,
                ApiKey = apiKey,
                SecretKey = secretKey,
                CreatedTime = DateTime.Now,
                ExpireTime = DateTime.Now.AddSeconds(EXPIRE_DELAY_SECONDS),
                CredentialId= credentialId
            };
            foreach (var expired in _tokenMap.Values.Where(t => t.ExpireTime < DateTime.Now))
                _tokenMap.TryRemove(expired.Key, out _);
            // Add token to Pool
            if (!_tokenMap.TryAdd(token.Key, token))
                return null;

            // Reached only when TryAdd stored the token; a key already present in the map makes
            // the method return null instead.
            return token;

        }


        /// <summary>
        /// The token regarding the key if exists.
        /// If not, return null.
        /// </summary>
        /// <param name="key">Token key</param>
        /// <returns></returns>
        public Token GetToken(string key)
        {
            Token tokenExists;
            // An unknown or expired key gives null rather than an exception; a found token is
            // returned as stored, with its ExpireTime unchanged.
            if (!_tokenMap.TryGetValue(key, out tokenExists) || tokenExists.ExpireTime < DateTime.Now)
            {
                // Key is not in tokenMap, or its token has expired
                return null;
            }
            return tokenExists;
        }

    }
}
