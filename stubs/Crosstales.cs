// Stand-in for the Crosstales "File Browser" asset-store plug-in: the folder picker asks on the
// console and reads one line. Only the members that src/ calls.
using System;

namespace Crosstales.FB
{
    public class FileBrowser
    {
        public static FileBrowser Instance { get; } = new FileBrowser();

        /// <summary>
        /// The folder typed on the next line of standard input; an empty line means cancelled.
        /// </summary>
        public string OpenSingleFolder()
        {
            Console.WriteLine("Choose a folder (an empty line cancels):");
            return Console.ReadLine()?.Trim() ?? string.Empty;
        }
    }
}
