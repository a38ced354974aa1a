/*
 * Plain Exception with a fixed message; it carries no HTTP status code.
 */
using System;
namespace P1SyvonixDTO.CustomException
{
   public class InvalidTokenConfiguration:Exception
    {
        public InvalidTokenConfiguration() : base("Invalid Token. Please Contact Admin")
        {
        }
    }
}
