namespace P1SyvonixDTO.Config
{
    /// <summary>
    /// A destination server from the Credential list of the JSON config, found by CredentialId.
    /// </summary>
    public class Credential
    {
        public int CredentialId { get; set; }
        /// <summary>
        /// An UploadType value: 1 Ftp, 2 Ftps, 3 Sftp, 4 DropBox.
        /// </summary>
        public int Type { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        /// <summary>
        /// Folder on the server the file is sent into, created when missing.
        /// </summary>
        public string Root { get; set; }
        /// <summary>
        /// Prefix of the DestinationFileName returned to the caller.
        /// </summary>
        public string RootVirtualPath { get; set; }
        public string CertificatePath { get; set; }
    }
}
