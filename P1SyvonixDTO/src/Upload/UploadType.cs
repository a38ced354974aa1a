/*
 * Upload transport kinds, with None first, so it is the default value zero.
 */
namespace P1SyvonixDTO.Upload
{
    public enum UploadType
    {
        None, 
        Ftp, 
        Ftps, 
        Sftp, 
        DropBox
    }
}
