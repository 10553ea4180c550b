/*
 * Finds the repository root once by walking up from the test binaries' folder until a folder
 * contains PM1703.sln.
 */
using System.IO;

namespace PM1703.Tests
{
    internal static class Root
    {
        /// <summary>
        /// корень репозитория (папка с PM1703.sln)
        /// </summary>
        public static readonly string Path = Find();

        private static string Find()
        {
            var dir = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
            // If no parent folder has that file, dir becomes null and the loop throws.
            while (!File.Exists(System.IO.Path.Combine(dir.FullName, "PM1703.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
