/*
 * Names file operations, with relative-path copies given separate codes 11 and 12.
 */
namespace App.Updater
{
    public enum FileOptionMode
    {
        None,

        CopyFile,
        CopyDirectory,
        DeleteFile,
        DeleteDirectory,
        /// <summary>
        /// Values jump here: the members above count 0 to 4 implicitly.
        /// </summary>
        CopyFileRelativePath = 11,
        CopyDirectoryRelativePath = 12
    }
}
