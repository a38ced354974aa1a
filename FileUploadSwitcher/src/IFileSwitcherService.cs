/*
 * Declares the service's four REST operations. Each is bound to POST with a bare, unwrapped body
 * and returns JSON.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using P1SyvonixDTO.Auth;
using P1SyvonixDTO.Config;
using P1SyvonixDTO.Upload;

namespace FileUploadSwitcher
{
	[ServiceContract]
	public interface IFileSwitcherService
	{

		[OperationContract]
		[WebInvoke(Method = "POST",
			BodyStyle = WebMessageBodyStyle.Bare,
			UriTemplate = "/Authenticate",
			ResponseFormat = WebMessageFormat.Json)]
		string Authenticate(Authentication request);

		/// <summary>
		/// Upload reads the file content as the raw request body Stream, so each of its other
		/// parameters has to be bound through the UriTemplate query string, since the bare body is
		/// consumed whole as the stream.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST",
			BodyStyle = WebMessageBodyStyle.Bare,
			UriTemplate = "/Upload?tokenkey={tokenkey}&filename={filename}&projectname={projectname}&shortcut={shortcut}&seed={seed}&guid={guid}",
			ResponseFormat = WebMessageFormat.Json)]
		UploadResult Upload(string tokenkey, string filename, string projectname, string shortcut, string seed, string guid, Stream stream);

        /// <summary>
        /// RefreshConfig takes no body and returns true once both containers have been cleared.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "/RefreshConfig",
            ResponseFormat = WebMessageFormat.Json)]
        bool RefreshConfig();

        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "/GetEncryptedKeys",
            ResponseFormat = WebMessageFormat.Json)]
        EncryptedKeys GetEncryptedKeys(EncryptedKeys request);
	}
}
