/*
 * Uploads one local file to an FTP server over FtpWebRequest, and lets subclasses adjust requests
 * through DecorateRequest. UploadFile first walks each segment of Credential.Root and sends a
 * MakeDirectory for every growing prefix. It then reads the whole file into memory and sends it
 * with an UploadFile request. Every request is built by GetBaseRequest and then passed through
 * DecorateRequest, so subclass changes apply to directory and upload requests alike. The caller
 * gets back a path under Credential.RootVirtualPath, not the FTP URL.
 */
using System;
using System.IO;
using System.Linq;
using P1SyvonixDTO.Config;
using P1SyvonixLogger;
using P1DataUploader.Framework;
using System.Net;

namespace P1DataUploader.FTP
{
    public abstract class AbstractFtpUploader : IFileUploader
    {
        protected readonly Credential Credential;
        protected readonly string TempFilePath;


        protected abstract FtpWebRequest DecorateRequest(FtpWebRequest request);

        protected AbstractFtpUploader(string tempFilePath, Credential credential)
        {
            TempFilePath = tempFilePath;
            Credential = credential;
        }

        public string UploadFile()
        {
            try
            {
                string ftpPath = string.Empty;
                // Empty segments are dropped, so leading, trailing or doubled slashes add no
                // directory; for Root "a/b/" the loop sends MakeDirectory for "/a" and then
                // "/a/b".
                var roots = Credential.Root.Split(new[] {'/'}).Where(f => !string.IsNullOrEmpty(f)).ToArray();
                foreach (var root in roots)
                {
                    ftpPath += "/" + root;
                    CreateRootDirectory(ftpPath);
                }
                var fileName = Path.GetFileName(TempFilePath);
                // The entire file is held in memory so ContentLength can be set before the body is
                // written.
                byte[] fileContent = File.ReadAllBytes(TempFilePath);
                var url = Credential.Root + "/" + fileName;

                var request = GetRequest(url, WebRequestMethods.Ftp.UploadFile);
                request.ContentLength = fileContent.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(fileContent, 0, fileContent.Length);
                }
                // Reading the response completes the upload command; closing it releases the
                // response.
                request.GetResponse().Close();
                return Credential.RootVirtualPath + "/" + fileName;

            }
            catch (Exception ex)
            {
                LogUtil.Error("Error AbstractFtpUploader UploadFile->"  + ex.Message +  " : "  + ex.StackTrace);
                throw;
            }
        }

        private void CreateRootDirectory(string urlPattern)
        {
            try
            {
                var request = GetRequest(urlPattern, WebRequestMethods.Ftp.MakeDirectory);
                request.Credentials = new NetworkCredential(Credential.Username, Credential.Password, Credential.Domain);
                request.GetResponse().Close();
            }
            catch (WebException e)
            {
                //Error 550 : Is this folder already exists ?
                var response = (FtpWebResponse) e.Response;
                if (response == null)
                    throw;
                // A 550 reply is taken to mean the directory already exists and is swallowed, so
                // the walk goes on. Any other status is logged and rethrown, and a rethrow from
                // this catch does not pass through the general catch below.
                if (response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    response.Close();
                }
                else
                {
                    response.Close();
                    LogUtil.Error("Error WebException @ CreateRoot->"  + urlPattern +  " : "  + response.StatusCode + " : "  + response.StatusDescription);
                    throw;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error("Error CreateRootDirectory->"  + urlPattern + " : "  + ex.Message +  " : "  + ex.StackTrace);
                throw;
            }
        }

        private FtpWebRequest GetRequest(string requestFilePath, string requestMethod)
        {
            return DecorateRequest(GetBaseRequest(requestFilePath, requestMethod));
        }

        private FtpWebRequest GetBaseRequest(string requestFilePath, string requestMethod)
        {
            string uri = string.Empty;
            if (!Credential.Host.StartsWith("ftp://"))
                uri = "ftp://";
            uri += Credential.Host + ":" + Credential.Port +  "/" + requestFilePath;
            var request = (FtpWebRequest)WebRequest.Create(uri);
            request.Method = requestMethod;
            request.UseBinary = true;
            request.Credentials = new NetworkCredential(Credential.Username, Credential.Password, Credential.Domain);
            return request;
        }
    }
}
