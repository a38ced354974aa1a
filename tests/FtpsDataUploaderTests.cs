/*
 * Checks that the FTPS uploader's certificate callback accepts a server certificate only when
 * SslPolicyErrors is None. Sender, certificate and chain are null, so only the policy errors
 * decide.
 */
using System.Net.Security;
using NUnit.Framework;
using P1DataUploader.FTP;

namespace FileUploadSwitcher.Tests
{
    public class FtpsDataUploaderTests
    {
        [Test]
        public void CertificateWithPolicyErrorsIsRejected()
        {
            var uploader = new FtpsDataUploader("a.txt", null);
            Assert.IsTrue(uploader.ServicePointManager_ServerCertificateValidationCallback(null, null, null, SslPolicyErrors.None));
            Assert.IsFalse(uploader.ServicePointManager_ServerCertificateValidationCallback(null, null, null, SslPolicyErrors.RemoteCertificateNameMismatch));
        }
    }
}
