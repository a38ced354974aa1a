/*
 * Outcome of one upload: source and destination file names, a success flag and error text.
 */
namespace P1SyvonixDTO.Upload
{
   public class UploadResult
    {
        public string SourceFileName { get; set; }
        public string DestinationFileName { get; set; }
        public bool IsSuccessful { get; set; }
        public string Error { get; set; }

    }
}
