/*
 * Two exceptions, one for invalid credentials and one for invalid tokens, each reporting HTTP 401
 * Unauthorized with its own ErrorMessages text.
 */
using System.Net;

namespace P1SyvonixDTO.CustomException
{

    public class InvalidCredentialException : Pf1ExceptionBase
    {
        public InvalidCredentialException() : base(ErrorMessages.InvalidCredentials, HttpStatusCode.Unauthorized)
        {
        }
    }

    public class InvalidTokenException : Pf1ExceptionBase
    {
        public InvalidTokenException() : base(ErrorMessages.InvalidToken, HttpStatusCode.Unauthorized)
        {
        }
    }
}
