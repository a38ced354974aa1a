/*
 * Common contract: UploadFile stores one file and returns its resulting path.
 */
namespace P1DataUploader.Framework
{
    public interface IFileUploader
    {
        string UploadFile();
    }
}
