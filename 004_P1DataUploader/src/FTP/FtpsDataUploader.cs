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
            bool result = sslPolicyErrors == SslPolicyErrors.None;
            if (sslPolicyErrors != SslPolicyErrors.None)
            {
                //Reject if a certificate in the chain was revoked.
                if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) == SslPolicyErrors.RemoteCertificateChainErrors)
                {
                    foreach (X509ChainStatus status in chain.ChainStatus)
                    {
                        if (status.Status == X509ChainStatusFlags.Revoked)
                        {
                            result = false;
                        }
                    }
                }
                //Reject if the server sent no certificate.
                if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) == SslPolicyErrors.RemoteCertificateNotAvailable)
                {
                    result = false;
                }
            }
            return result;
        }
        protected override FtpWebRequest DecorateRequest(FtpWebRequest request)
        {
            request.EnableSsl = true;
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
