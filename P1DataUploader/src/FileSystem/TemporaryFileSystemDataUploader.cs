/*
 * Saves an incoming stream to a dated folder on local disk, under a name built from the project,
 * shortcut, seed, guid and token, and returns the full saved path.
 */
using System.IO;
using P1DataUploader.Framework;

namespace P1DataUploader.FileSystem
{
    public class TemporaryFileSystemDataUploader : IFileUploader
    {
        private readonly Stream _fileStreamToUpload;
        private readonly string _fileName;
        private readonly string _tempSavingRoot;
        private readonly string _token;
        private readonly string _projectname;
        private readonly string _shortcut;
        private readonly string _seed;
        private readonly string _guid;

        public TemporaryFileSystemDataUploader(string fileName, Stream fileStreamToUpload, string tempSavingRoot, string token,string projectname,string shortcut,string seed,string guid)
        {
            _fileStreamToUpload = fileStreamToUpload;
            _fileName = fileName;
            // The date folder is fixed when the object is constructed, not when UploadFile runs.
            _tempSavingRoot = Path.Combine(tempSavingRoot, System.DateTime.Now.ToString("yyyy_MM_dd"));
            _token = token;
            _projectname = projectname;
            _shortcut = shortcut;
            _seed = seed;
            _guid = guid;

        }
        public string UploadFile()
        {
            // For project "P", shortcut "S", seed "1", guid "ab-cd", token "T" and file "r.pdf"
            // the name is "P_S_1_ab_cd_T.pdf"; only the extension of the given file name is kept.
            var newFileName = string.Format("{0}_{1}_{2}_{3}_{4}{5}", _projectname, _shortcut, _seed,_guid.Replace("-","_"), _token, Path.GetExtension(_fileName));
            if (!Directory.Exists(_tempSavingRoot))
            {
                Directory.CreateDirectory(_tempSavingRoot);
            }
            string path = Path.Combine(_tempSavingRoot, newFileName);
            using (Stream fileToSave = File.Create(path))
            {
                byte[] bytesInStream = new byte[8192];
                int streamLength;
                // Copies in 8192-byte chunks from the stream's current position until Read returns
                // 0. The source stream is left open, and File.Create overwrites any existing file
                // with the same name.
                while ((streamLength = _fileStreamToUpload.Read(bytesInStream, 0, bytesInStream.Length))> 0)
                {
                    fileToSave.Write(bytesInStream, 0, streamLength);
                }
            }
            return path;
        }
    }
}
