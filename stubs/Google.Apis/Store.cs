// Stand-in for the client library's token store: the folder that holds the sign-in token.
namespace Google.Apis.Util.Store
{
    public interface IDataStore { }

    public class FileDataStore : IDataStore
    {
        public string FolderPath { get; }

        // The folder as given, relative to the current directory (the caller passes fullPath true).
        public FileDataStore(string folder, bool fullPath) => FolderPath = folder;
    }
}
