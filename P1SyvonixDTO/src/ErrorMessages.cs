/*
 * Holds the fixed texts the service puts in its error answers and the prefixes of its log lines.
 * The service tests look for GeneralError, IncorrectApiSecretKey, InvalidToken, InvalidCredentials
 * and CannotUpload inside response bodies.
 */
namespace P1SyvonixDTO
{
    /// <summary>
    /// Texts of the errors returned to callers and of the log lines.
    /// </summary>
    public static class ErrorMessages
    {
        public const string GeneralError = "An error occurred while processing the request.";
        public const string IncorrectApiSecretKey = "Incorrect api key or secret key.";
        public const string InvalidCredentials = "Invalid credentials. Please contact admin.";
        public const string InvalidToken = "Invalid token.";
        public const string UnableToGenerateToken = "Unable to generate token.";
        public const string CannotUpload = "Cannot upload the file.";
        public const string logmsg_EnteredToUploadForToken = "Entered to upload for token ";
        public const string logmsg_credentialId = "Credential id: ";
    }
}
