/*
 * Recursively searches a directory tree for files matching a wildcard pattern, and Main prints
 * every path found under a relative test folder.
 */
using System;
using System.IO;

namespace FileManager
{
    public class FileSearch
    {
        public string[] FindFilesInDirectory(string path, string searchPattern) {
            // AllDirectories includes every subfolder, and a missing path throws instead of
            // returning an empty array.
            string[] files = Directory.GetFiles(path, searchPattern, SearchOption.AllDirectories);
            return files;
        }

        private static void Main (string[] args) {
            FileSearch fs = new FileSearch();
            // The relative path resolves against the process's current working directory.
            string[] paths = fs.FindFilesInDirectory("../../TestFiles", "*.dll");
            foreach (string path in paths) {
                Console.WriteLine(path);
            }
        }
    }
}
