// Stand-in for the client library's token store: the folder that holds the sign-in token.
using System;
using System.IO;

namespace Google.Apis.Util.Store
{
    public interface IDataStore { }

    public class FileDataStore : IDataStore
    {
        public string FolderPath { get; }

        // fullPath: the folder as given (relative to the current directory); else under the user's application data
        public FileDataStore(string folder, bool fullPath = false) =>
            FolderPath = fullPath ? folder : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), folder);
    }
}
