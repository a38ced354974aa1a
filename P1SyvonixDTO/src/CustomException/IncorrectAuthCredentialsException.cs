/*
 * Exception carrying the ErrorMessages.IncorrectApiSecretKey text with HTTP status Unauthorized
 * (401).
 */
using System.Net;

namespace P1SyvonixDTO.CustomException
{
    public class IncorrectAuthCredentialsException : Pf1ExceptionBase
    {
        public IncorrectAuthCredentialsException() : base(ErrorMessages.IncorrectApiSecretKey, HttpStatusCode.Unauthorized)
        {
        }
    }
}
