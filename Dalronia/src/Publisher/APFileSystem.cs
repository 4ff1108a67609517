using System;
using System.IO;

namespace Dalronia.Publisher
{
    /// <summary>
    /// Defines a public file system handler which is used to access files and directories.
    /// </summary>
    public interface APFileSystem
    {
        /// <summary>
        /// Transfroms path to files into file streams.
        /// </summary>
        /// <param name="fullUri">Full Uri to file.</param>
        /// <param name="stream">Stream which is associated with file.</param>
        /// <returns>False if operation failed, otherwise True.</returns>
        bool OnGetUriStream(string fullUri, out System.IO.Stream stream);

        /// <summary>
        /// Reads directory and returns it's files as full Uri array.
        /// </summary>
        /// <param name="dirUri">Directory uri.</param>
        /// <param name="files">Uri list of directory files.</param>
        /// <returns>Returns false if operation failed, otherwise True.</returns>
        bool OnGetDirFiles(string dirUri, out string[] files);
    }
}
