/*
 * Exception for a failed upload, reported as HTTP 500 Internal Server Error.
 */
using System.Net;

namespace P1SyvonixDTO.CustomException
{
    public class UploadException : Pf1ExceptionBase
    {
        public UploadException() : base(ErrorMessages.CannotUpload, HttpStatusCode.InternalServerError)
        {
        }
    }
}
