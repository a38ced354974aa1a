/*
 * Loads authentication key pairs, stored credentials and a temporary-file folder from a JSON file
 * once, then answers lookups from memory. GetInstance builds the single shared instance on its
 * first call, resolving the JSON path from the ConfigJsonPath app setting against the given
 * physical path; later calls return the same object and ignore the path argument. The two Retrieve
 * methods scan their bags in memory, and ClearData drops the instance so the next GetInstance call
 * reads the file again.
 */
using Newtonsoft.Json;
using P1SyvonixDTO.Config;
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Linq;

namespace P1SyvonixContainer.Config
{
    /// <summary>
    /// To store auth data for authentication
    /// </summary>
    public class AuthConfigContainer
    {
        private static AuthConfigContainer _instance;
        // To store data which is captured from Config file
        private ConcurrentBag<Authentication> _configBag;
        /// <summary>
        /// Filled from the Credential array of the JSON file and searched by CredentialId.
        /// </summary>
        private ConcurrentBag<Credential> _credentialBag;
        // To save temporary files
        private string _temporarySaveLocation;


        /// <summary>
        /// Initiate to memory
        /// </summary>
        private AuthConfigContainer()
        {
            // Both bags must exist before ReadConfigAndFillConfigBag adds entries to them.
            _configBag = new ConcurrentBag<Authentication>();
            _credentialBag = new ConcurrentBag<Credential>();
        }

        /// <summary>
        /// Clear all global data
        /// </summary>
        public void ClearData()
        {
            _configBag = new ConcurrentBag<Authentication>();
            _credentialBag = new ConcurrentBag<Credential>();
            // With _instance null, the next GetInstance call constructs a new container and
            // rereads the JSON file.
            _instance = null;
            _temporarySaveLocation = null;

        }


        /// <summary>
        /// Create new instance if it has never been established.
        /// Return instance.
        /// </summary>
        /// <returns></returns>
        public static AuthConfigContainer GetInstance(string applicationPhysicalPath)
        {

            if (_instance == null)
            {
                var instance = new AuthConfigContainer();
                instance.ReadConfigAndFillConfigBag(applicationPhysicalPath);
                _instance = instance;


            }
            return _instance;
        }


        
        /// <summary>
        /// Read Config File from a specific location, application's start-up location.
        /// Read json file and fill config bag saved in memory.
        /// </summary>
        private void ReadConfigAndFillConfigBag(string applicationPhysicalPath)
        {
            string configFile = ConfigurationManager.AppSettings["ConfigJsonPath"];
            // Path.Combine joins the physical path with the relative setting, so a setting of
            // App_Data\auth.json under the site root resolves to that file inside the site folder.
            var configRead = JsonConvert.DeserializeObject<ConfigJson>(System.IO.File.ReadAllText(Path.Combine(applicationPhysicalPath,configFile)));
            // A missing or empty Authentication array leaves the bag empty, so RetrieveAuthConfig
            // then returns null for any pair.
            if (configRead != null && configRead.Authentication != null && configRead.Authentication.Count>0)
            {
                foreach (var e in configRead.Authentication)
                {
                    _configBag.Add(e);
                }
            }

            if (configRead != null && configRead.Credential != null && configRead.Credential.Count > 0)
            {
                foreach (var cred in configRead.Credential)
                {
                    _credentialBag.Add(cred);
                }
            }

            // TemporarySaveLocation stays null when the file deserialises to null.
            if (configRead != null)
            {
                _temporarySaveLocation= configRead.TemporarySaveLocation;
            }


        }


        /// <summary>
        /// Find Authentication object based on parameters given.
        /// </summary>
        /// <param name="apiKey">The apiKey to be checked</param>
        /// <param name="secretKey">The secretKey to be checked</param>
        /// <returns></returns>
        public Authentication RetrieveAuthConfig(string apiKey, string secretKey)
        {
            
            // Both keys must match exactly, since string Equals is ordinal and case-sensitive; the
            // first matching entry is returned, or null when none matches.
            return _configBag.FirstOrDefault(c => c.ApiKey.Equals(apiKey) &&  c.SecretKey.Equals(secretKey));
        }

        /// <summary>
        /// Find Credential object based on parameters given.
        /// </summary>
        /// <param name="credentialId">The credentialId to be checked</param>
        /// <returns></returns>
        public Credential RetrieveCredential(int credentialId)
        {

            // Returns an entry with the given id, or null; with duplicate ids, the bag's
            // enumeration order decides which one, as ConcurrentBag keeps no insertion order.
            return _credentialBag.FirstOrDefault(c => c.CredentialId.Equals(credentialId));
        }

        /// <summary>
        /// Returns the Temporary file save location.
        /// </summary>
        /// <returns></returns>
        public string GetTemporarySaveLocation()
        {
            return _temporarySaveLocation;
        }
    }
}
