/*
 * Gets the machine's drives and keeps the first drive's name in the static str field.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace LocalDriveInfo
{
    class Program
    {
        public static string str;
        static void Main(string[] args)
        {
            DriveInfo[] allDirves = DriveInfo.GetDrives();

            str = allDirves[0].Name;
        }
    }
}
