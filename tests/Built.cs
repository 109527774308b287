/*
 * Callers get a fresh folder from NewFolder, pass it to Start, then read the returned process's
 * redirected output and wait for it to exit; Start never deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    // Starts a program built beside the tests as its own process, in a new temporary working folder,
    // with stdin closed.
    static class Built
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static Process Start(string program, string folder, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // The dotnet host runs the program's .dll from the test output folder, so "JS8MapV2"
            // becomes JS8MapV2.dll there.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, program + ".dll"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            Process process = Process.Start(start);
            // Closed stdin makes any read see end of input instead of blocking.
            process.StandardInput.Close();
            return process;
        }
    }
}
