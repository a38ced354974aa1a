/*
 * Exception for failed token generation, reported with HTTP status Unauthorized (401).
 */
using System.Net;

namespace P1SyvonixDTO.CustomException
{
    public class TokenGenerationException : Pf1ExceptionBase
    {
        public TokenGenerationException() : base(ErrorMessages.UnableToGenerateToken, HttpStatusCode.Unauthorized)
        {
        }
    }

}
