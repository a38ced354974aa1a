/*
 * Exposes the upload service's operations. Clients trade encrypted API and secret keys for a
 * token, then post files with that token. Each upload is first saved to a local temporary location
 * and then forwarded over FTP, FTPS or SFTP, chosen by the credential the token refers to.
 * Authenticate and Upload share the process-wide AuthConfigContainer and TokenContainer instances,
 * so the token key returned by Authenticate is what Upload later looks up. RefreshConfig clears
 * both containers. Each operation logs a failure's message and then rethrows it as a
 * WebFaultException carrying a RestfulException.
 */
using System;
using System.IO;
using System.Net;
using P1SyvonixDTO;
using System.ServiceModel.Web;
using P1SyvonixContainer.Auth;
using P1SyvonixContainer.Config;
using P1SyvonixDTO.Auth;
using P1SyvonixDTO.Config;
using P1SyvonixDTO.CustomException;
using P1SyvonixDTO.Upload;
using P1DataUploader.Framework;
using P1DataUploader.FileSystem;
using P1DataUploader.FTP;
using P1SyvonixLogger;

namespace FileUploadSwitcher 
{
	public class FileSwitcherService : IFileSwitcherService 
	{
		public string Authenticate(Authentication request)
		{
			try
			{
				// The incoming keys are decrypted in place with the shared password, so they must
				// be in the form GetEncryptedKeys produces; a key that fails to decrypt becomes an
				// empty string rather than an exception, and is then judged by the credential
				// lookup below.
				request.ApiKey = Security.Cryptography.Decrypt(request.ApiKey, Security.Cryptography.Password);
				request.SecretKey = Security.Cryptography.Decrypt(request.SecretKey, Security.Cryptography.Password);

				var configContainer = AuthConfigContainer.GetInstance(System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath);
				var authentication = configContainer.RetrieveAuthConfig(request.ApiKey, request.SecretKey);
				if (authentication == null)
					throw new IncorrectAuthCredentialsException();

				var tokenContainer = TokenContainer.GetInstance();

				// The token records the server, portal, keys and credential id of the matched
				// config, but only its Key goes back to the client.
				var token = tokenContainer.GenerateToken(authentication.Server, authentication.PortalId, authentication.ApiKey, authentication.SecretKey, authentication.CredentialId);

				if (token == null)
					throw new TokenGenerationException();

				return token.Key;
			}
			catch (Pf1ExceptionBase exp)
			{
				LogUtil.Error(exp.Message);
				throw new WebFaultException<RestfulException>(new RestfulException { Message = exp.Message }, exp.StatusCode);
			}
			catch (Exception exp)
			{
				LogUtil.Error(exp.Message);
				throw new WebFaultException<RestfulException>(new RestfulException { Message = ErrorMessages.GeneralError }, HttpStatusCode.InternalServerError);
			}
		}

        public EncryptedKeys GetEncryptedKeys(EncryptedKeys request)
        {
            try
            {
                // Because the catch below takes every exception, a failed check here also reaches
                // the client as a 500 with the general error message.
                if (request == null || string.IsNullOrEmpty(request.ApiKey) || string.IsNullOrEmpty(request.SecretKey))
                    throw new IncorrectAuthCredentialsException();

                request.EncryptedApiKey = Security.Cryptography.Encrypt(request.ApiKey, Security.Cryptography.Password);
                request.EncryptedSecretKey = Security.Cryptography.Encrypt(request.SecretKey, Security.Cryptography.Password);

                return request;
            }
            catch (Exception exp)
            {
                LogUtil.Error(exp.Message);
                throw new WebFaultException<RestfulException>(new RestfulException { Message = ErrorMessages.GeneralError }, HttpStatusCode.InternalServerError);
            }
        }

		public UploadResult Upload(string tokenkey, string filename, string projectname, string shortcut, string seed, string guid, Stream stream)
		{
			try
			{
				var tokenContainer = TokenContainer.GetInstance();
				var token = tokenContainer.GetToken(tokenkey);
				if (token == null)
					throw new InvalidTokenException();

                // Only the first four characters of the token key are logged; a null key, or one
                // of four characters or fewer, is logged as asterisks.
                LogUtil.Debug(ErrorMessages.logmsg_EnteredToUploadForToken + (token.Key != null && token.Key.Length > 4 ? token.Key.Substring(0, 4) + "..." : "***"));

                var configContainer = AuthConfigContainer.GetInstance(System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath);
				var credential = configContainer.RetrieveCredential(token.CredentialId);

				if (credential == null)
					throw new InvalidCredentialException();

                LogUtil.Debug(ErrorMessages.logmsg_credentialId + credential.CredentialId);

				var tempSaveLocation = configContainer.GetTemporarySaveLocation();
				// The request stream is written to the temporary location first, and the temporary
				// file name returned here, not the stream, is what the remote uploader sends.
				IFileUploader tempUploader = new TemporaryFileSystemDataUploader(filename, stream, tempSaveLocation, tokenkey, projectname, shortcut, seed, guid);
				var tempFilename = tempUploader.UploadFile();

				IFileUploader uploader = null;
				// The stored credential type picks the transport; a type matching none of the
				// three cases leaves uploader null and is rejected just below.
				switch ((UploadType)credential.Type)
				{
					case UploadType.Ftp:
						uploader = new FtpDataUploader(tempFilename, credential);
						break;
					case UploadType.Ftps:
						uploader = new FtpsDataUploader(tempFilename, credential);
						break;
					case UploadType.Sftp:
						uploader = new SftpDataUploader(tempFilename, credential);
						break;
				}

				if (uploader == null)
					throw new UploadException();

				var destFilename = uploader.UploadFile();

				// DestinationFileName is the name the remote uploader reports, while
				// SourceFileName echoes the filename query parameter.
				return new UploadResult { SourceFileName = filename, DestinationFileName = destFilename, IsSuccessful = true };
			}
			catch (Pf1ExceptionBase exp)
			{
				LogUtil.Error(exp.Message);
				throw new WebFaultException<RestfulException>(new RestfulException { Message = exp.Message }, exp.StatusCode);
			}
			catch (Exception exp)
			{
				LogUtil.Error(exp.Message);
                throw new WebFaultException<RestfulException>(new RestfulException { Message = ErrorMessages.GeneralError }, HttpStatusCode.InternalServerError);
			}
		}

        public bool RefreshConfig()
        {
            try
            {
                var configContainer = AuthConfigContainer.GetInstance(System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath);
                var tokenContainer = TokenContainer.GetInstance();

                // The config container is cleared before the token container; the method returns
                // true whenever neither ClearData call throws.
                configContainer.ClearData();
                tokenContainer.ClearData();

                return true;
            }
            catch (Exception exp)
            {
                LogUtil.Error(exp.Message);
                throw new WebFaultException<RestfulException>(new RestfulException { Message = ErrorMessages.GeneralError }, HttpStatusCode.InternalServerError);
            }
        }
	}
}
