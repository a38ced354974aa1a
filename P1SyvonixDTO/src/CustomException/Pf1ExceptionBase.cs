/*
 * Base exception that pairs a message with an HTTP status code set only at construction;
 * RestfulException holds only a message string.
 */
using System;
using System.Net;

namespace P1SyvonixDTO.CustomException
{
    public class Pf1ExceptionBase : Exception
    {
        public HttpStatusCode StatusCode { get; private set; }

        public Pf1ExceptionBase(string message, HttpStatusCode statusCode) : base(message)
        {
            StatusCode = statusCode;
        }
    }

    public class RestfulException
    {
        public string Message { get; set; }
    }
}
