/*
 * Plain FTP uploader that uses the shared upload flow from AbstractFtpUploader and returns every
 * request from DecorateRequest unchanged.
 */
using System.Net;
using P1SyvonixDTO.Config;

namespace P1DataUploader.FTP
{
    public class FtpDataUploader : AbstractFtpUploader
    {
        public FtpDataUploader(string tempFilePath, Credential credential) : base(tempFilePath, credential)
        {
        }

        protected override FtpWebRequest DecorateRequest(FtpWebRequest request)
        {
            return request;
        }
    }
}
