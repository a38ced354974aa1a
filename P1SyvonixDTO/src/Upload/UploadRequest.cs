/*
 * Upload input made of a token string and a data stream.
 */
using System.IO;

namespace P1SyvonixDTO.Upload
{
   public class UploadRequest
    {
        public string Token { get; set; }
        public Stream Stream { get; set; }
    }
}
