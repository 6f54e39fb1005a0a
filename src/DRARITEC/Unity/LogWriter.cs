using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using UnityEngine;

/// <summary>
/// Class to write logs to files
/// </summary>
namespace DRARITEC.Unity
{
    /// <summary>
    /// Holds only static members, so the log writer and its path are shared by the whole process
    /// rather than held per instance.
    /// </summary>
    public class LogWriter
    {
        /// <summary>
        /// Maximum count of logfiles for player.
        /// </summary>
        const int MaxLogfilesCount = 5;

        /// <summary>
        /// The log file.
        /// </summary>
        private static StreamWriter _logFile;

        /// <summary>
        /// Gets the log file path.
        /// </summary>
        /// <value>The log file path.</value>
        public static string LogFilePath { get; private set; }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
