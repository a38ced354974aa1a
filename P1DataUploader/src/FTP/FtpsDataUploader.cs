/*
 * FTPS uploader that runs the shared FTP upload flow but turns on TLS for each request and, when a
 * certificate path is set, attaches that certificate as the client certificate.
 */
using System.Net;
using P1SyvonixDTO.Config;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace P1DataUploader.FTP
{
    public class FtpsDataUploader : AbstractFtpUploader
    {
        public FtpsDataUploader(string tempFilePath, Credential credential) : base(tempFilePath, credential)
        {
        }
        public bool ServicePointManager_ServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            //Accepts the server certificate only when it has no policy error.
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        protected override FtpWebRequest DecorateRequest(FtpWebRequest request)
        {
            request.EnableSsl = true;
            // This sets the static, process-wide validation callback on each request, so the
            // no-policy-error rule applies to every ServicePointManager-based connection in the
            // process, not only this one.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ServicePointManager_ServerCertificateValidationCallback);
            if (!string.IsNullOrEmpty(Credential.CertificatePath))
            {
                var certificate = X509Certificate.CreateFromCertFile(Credential.CertificatePath);
                var certificateCollection = new X509CertificateCollection { certificate };
                request.ClientCertificates = certificateCollection;
            }
            return request;
        }
    }
}
