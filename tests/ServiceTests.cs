/*
 * Runs end-to-end tests over HTTP against a live copy of the service. Setup starts it on port 8095
 * and waits until it answers, each test goes through Send, and teardown kills its whole process
 * group. A token comes from two calls, GetEncryptedKeys and then Authenticate with the encrypted
 * pair, and Upload uses it. The fixture is NonParallelizable because every test shares the one
 * site and one test rewrites its config file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using NUnit.Framework;

namespace FileUploadSwitcher.Tests
{
    /// <summary>
    /// Starts the site with the README's start command and speaks HTTP to it.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class ServiceTests
    {
        const string Url = "http://127.0.0.1:8095/FileSwitcherService.svc/";
        static readonly string Root = Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "..", ".."));
        Process _site;

        [OneTimeSetUp]
        public void Start()
        {
            // setsid puts the start script in a new process group, which Stop then kills as a
            // whole.
            var start = new ProcessStartInfo("setsid", "./start-service") { WorkingDirectory = Root, UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = "8095";
            _site = Process.Start(start);
            // Polls up to 60 times, 500 ms apart, so about 30 seconds; while the site is down Send
            // reports status 0, so the loop runs until the first 200.
            for (var i = 0; i < 60 && Post("RefreshConfig", "{}").Item1 != 200; i++)
                Thread.Sleep(500);
        }

        [OneTimeTearDown]
        public void Stop()
        {
            // '--' ends kill's options, so '-pid' names the process group and ends the script with
            // every process it started.
            Process.Start("kill", "-- -" + _site.Id).WaitForExit();
        }

        internal static Tuple<int, string, WebHeaderCollection> Send(string method, string path, string body, string contentType = "application/json")
        {
            var request = (HttpWebRequest)WebRequest.Create(Url + path);
            request.Method = method;
            if (body != null)
            {
                request.ContentType = contentType;
                using (var writer = new StreamWriter(request.GetRequestStream())) writer.Write(body);
            }
            HttpWebResponse response;
            // Error statuses arrive as a WebException that carries the response and are read like
            // a success, so tests can check 401 or 500 bodies; with no response at all the result
            // is status 0 with an empty body and headers.
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            catch (WebException) { return Tuple.Create(0, "", new WebHeaderCollection()); }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return Tuple.Create((int)response.StatusCode, reader.ReadToEnd(), response.Headers);
        }

        static Tuple<int, string, WebHeaderCollection> Post(string path, string body) { return Send("POST", path, body); }

        static string Field(string json, string name)
        {
            // Skips the name plus its four quote and colon characters, so for EncryptedApiKey (15
            // letters) the value begins 19 characters after the match. It ends at the next quote,
            // and JSON's escaped \/ becomes / again.
            var start = json.IndexOf("\"" + name + "\":\"", StringComparison.Ordinal) + name.Length + 4;
            return json.Substring(start, json.IndexOf('"', start) - start).Replace("\\/", "/");
        }

        static Tuple<int, string, WebHeaderCollection> Authenticate(string apiKey, string secretKey)
        {
            // The service encrypts the plain keys, and Authenticate is then sent the encrypted
            // pair read from that answer.
            var keys = Post("GetEncryptedKeys", "{\"ApiKey\":\"" + apiKey + "\",\"SecretKey\":\"" + secretKey + "\"}").Item2;
            return Post("Authenticate", "{\"ApiKey\":\"" + Field(keys, "EncryptedApiKey") + "\",\"SecretKey\":\"" + Field(keys, "EncryptedSecretKey") + "\"}");
        }

        static Tuple<int, string, WebHeaderCollection> Upload(string token, string content)
        {
            return Send("POST", "Upload?tokenkey=" + token + "&filename=a.txt&projectname=p&shortcut=s&seed=1&guid=ab-cd", content, "application/octet-stream");
        }

        static string Token(string type)
        {
            // Relies on auth.json holding a key pair named after each type, such as ftp-api-key
            // and ftp-secret-key. The token comes back as a JSON string, so its quotes are
            // trimmed.
            return Authenticate(type + "-api-key", type + "-secret-key").Item2.Trim('"');
        }

        [Test]
        public void GetEncryptedKeys()
        {
            var answer = Post("GetEncryptedKeys", "{\"ApiKey\":\"a\",\"SecretKey\":\"b\"}");
            Assert.AreEqual(200, answer.Item1);
            // Decryption only gives "a" back if the service encrypts with the same
            // Cryptography.Password the tests use.
            Assert.AreEqual("a", Security.Cryptography.Decrypt(Field(answer.Item2, "EncryptedApiKey"), Security.Cryptography.Password));
            Assert.AreEqual("*", answer.Item3["Access-Control-Allow-Origin"]);

            var empty = Post("GetEncryptedKeys", "{\"ApiKey\":\"\",\"SecretKey\":\"b\"}");
            // An empty ApiKey gives status 500 with the general error text, not a 401.
            Assert.AreEqual(500, empty.Item1);
            StringAssert.Contains(P1SyvonixDTO.ErrorMessages.GeneralError, empty.Item2);
        }

        [Test]
        public void Authenticate()
        {
            var answer = Authenticate("ftp-api-key", "ftp-secret-key");
            Assert.AreEqual(200, answer.Item1);
            StringAssert.IsMatch("^\"[0-9a-f_]{36}\"$", answer.Item2);

            var wrong = Authenticate("ftp-api-key", "wrong");
            Assert.AreEqual(401, wrong.Item1);
            StringAssert.Contains(P1SyvonixDTO.ErrorMessages.IncorrectApiSecretKey, wrong.Item2);
        }

        [Test]
        public void RefreshConfigRereadsTheFile()
        {
            var file = Path.Combine(Root, "FileUploadSwitcher", "App_Data", "auth.json");
            var original = File.ReadAllText(file);
            try
            {
                Assert.AreEqual(401, Authenticate("added-key", "added-secret").Item1);
                // Adds an entry at the head of the Authentication array by matching that exact
                // text in auth.json. The key works only after RefreshConfig rereads the file.
                File.WriteAllText(file, original.Replace("\"Authentication\": [", "\"Authentication\": [\n    { \"ApiKey\": \"added-key\", \"SecretKey\": \"added-secret\", \"CredentialId\": 1 },"));
                var answer = Post("RefreshConfig", "{}");
                Assert.AreEqual("true", answer.Item2);
                Assert.AreEqual(200, Authenticate("added-key", "added-secret").Item1);
            }
            finally
            {
                // Restoring and refreshing here removes the added key from the config even when an
                // assertion has failed.
                File.WriteAllText(file, original);
                Post("RefreshConfig", "{}");
            }
        }

        [Test]
        public void OptionsAnswersThePreflight()
        {
            var answer = Send("OPTIONS", "Upload", null);
            Assert.AreEqual(200, answer.Item1);
            Assert.AreEqual("", answer.Item2);
            Assert.AreEqual("*", answer.Item3["Access-Control-Allow-Origin"]);
            Assert.AreEqual("GET, POST", answer.Item3["Access-Control-Allow-Methods"]);
            Assert.AreEqual("Content-Type, Accept", answer.Item3["Access-Control-Allow-Headers"]);
        }

        /// <summary>Needs the servers that ./start-servers starts; paths are those of App_Data/auth.json and start-servers.</summary>
        [TestCase("ftp"), TestCase("ftps"), TestCase("sftp")]
        public void UploadSendsTheFileOn(string type)
        {
            var token = Token(type);
            var content = Guid.NewGuid().ToString();
            var answer = Upload(token, content);
            Assert.AreEqual(200, answer.Item1, answer.Item2);
            StringAssert.Contains("\"IsSuccessful\":true", answer.Item2);
            // Name traced from the query: project p, shortcut s, seed 1, guid ab-cd with its dash
            // made an underscore, then the token and the .txt of a.txt.
            var name = "p_s_1_ab_cd_" + token + ".txt";
            Assert.AreEqual("http://127.0.0.1/uploads/" + type + "/" + name, Field(answer.Item2, "DestinationFileName"));
            // The file must exist twice: a local copy in a folder named for today's date, and a
            // copy on the test server in its type's folder.
            Assert.AreEqual(content, File.ReadAllText(Path.Combine("/tmp/fileuploadswitcher", DateTime.Now.ToString("yyyy_MM_dd"), name)));
            Assert.AreEqual(content, File.ReadAllText(Path.Combine("/srv/uploader/uploads", type, name)));
        }

        [Test]
        public void UploadErrors()
        {
            var unknown = Upload("no_such_token", "x");
            Assert.AreEqual(401, unknown.Item1);
            StringAssert.Contains(P1SyvonixDTO.ErrorMessages.InvalidToken, unknown.Item2);

            // The missing keys authenticate but lead to no credential, so Upload answers 401 and
            // not 500.
            var noCredential = Upload(Token("missing"), "x");
            Assert.AreEqual(401, noCredential.Item1);
            StringAssert.Contains(P1SyvonixDTO.ErrorMessages.InvalidCredentials, noCredential.Item2);

            // The dropbox keys lead to a credential the service cannot upload to, which shows up
            // as 500 with CannotUpload.
            var unhandled = Upload(Token("dropbox"), "x");
            Assert.AreEqual(500, unhandled.Item1);
            StringAssert.Contains(P1SyvonixDTO.ErrorMessages.CannotUpload, unhandled.Item2);
        }
    }
}
