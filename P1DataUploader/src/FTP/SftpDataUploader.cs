/*
 * Uploads one local file over SFTP with SSH.NET, using password authentication from the
 * Credential. UploadFile connects, creates each missing directory along Credential.Root beneath
 * the server's starting working directory, changes into the last one, and streams the file there
 * under its own name. Like the FTP uploaders it returns a path under RootVirtualPath. Disposing
 * the client at the end of the using block closes the connection.
 */
using System;
using System.IO;
using System.Linq;
using P1SyvonixDTO.Config;
using P1SyvonixLogger;
using P1DataUploader.Framework;
using Renci.SshNet;
using System.Net;

namespace P1DataUploader.FTP
{
    public class SftpDataUploader : IFileUploader
    {
        private readonly Credential _credential;
        private readonly string _tempFilePath;

        public SftpDataUploader(string tempFilePath, Credential credential)
        {
            _tempFilePath = tempFilePath;
            _credential = credential;
        }


        public string UploadFile()
        {
            try
            {
                using (var sftp = new SftpClient(new ConnectionInfo(_credential.Host, _credential.Port, _credential.Username, new PasswordAuthenticationMethod(_credential.Username, _credential.Password))))
                {
                    sftp.Connect();
                    var ftpPath = string.Empty;
                    var roots = _credential.Root.Split(new[] {'/'}).Where(f => !string.IsNullOrEmpty(f)).ToArray();
                    foreach (var root in roots)
                    {
                        ftpPath += "/" + root;
                        // Paths are rooted at the login working directory; with working directory
                        // "/home/u" and Root "in/x" this checks "/home/u/in" and then
                        // "/home/u/in/x".
                        CreateRootDirectory(sftp, sftp.WorkingDirectory + ftpPath);
                    }
                    var fileName = Path.GetFileName(_tempFilePath);
                    using (var fileStream = File.OpenRead(_tempFilePath))
                    {
                        // WorkingDirectory has not changed during the loop, so this targets the
                        // last directory handled above and lets UploadFile take the bare file
                        // name.
                        sftp.ChangeDirectory(sftp.WorkingDirectory + ftpPath);
                        sftp.UploadFile(fileStream, fileName);
                    } 
                    return _credential.RootVirtualPath + "/" + fileName;

                }
            }
            catch (Exception ex)
            {
                LogUtil.Error("Error SftpDataUploader UploadFile->" + ex.Message + " : " + ex.StackTrace);
                throw;
            }
        }

        public void CreateRootDirectory(SftpClient sftp, string urlPattern)
        {
            try
            {
                // Checking Exists first means repeated uploads to the same root skip directories
                // that are already there.
                if (!sftp.Exists(urlPattern))
                {
                    sftp.CreateDirectory(urlPattern);
                }
            }
            catch (WebException e)
            {
                //Error 550 : Is this folder already exists ?
                var response = (FtpWebResponse)e.Response;
                if (response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    response.Close();
                }
                else
                {
                    response.Close();
                    LogUtil.Error("Error WebException @ CreateRoot->" + urlPattern + " : " + response.StatusCode + " : " + response.StatusDescription);
                    throw;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error("Error CreateRootDirectory->" + urlPattern + " : " + ex.Message + " : " + ex.StackTrace);
                throw;
            }
        }
    }
}
