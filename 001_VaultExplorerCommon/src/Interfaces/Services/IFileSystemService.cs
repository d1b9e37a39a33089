namespace VaultExplorer.Common.Interfaces.Services
{
    /// <summary>
    /// File system checks and actions, long paths included.
    /// </summary>
    public interface IFileSystemService
    {
        bool FileExists(string path);

        bool DirectoryExists(string path);

        bool CreateDirectory(string path);

        void OpenFileOrFolder(string path);
    }
}
