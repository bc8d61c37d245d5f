/*
 * Starts the program named by the first argument and passes it the rest, re-quoted into one
 * command line. A name without a drive letter is resolved against this assembly's directory.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Launcher
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no arguments there is nothing to start, so it returns quietly.
            if (args.Length == 0)
                return;

            String file = args[0];
            String argsAsString = "";

            for (int i = 1; i != args.Length; ++i)
            {
                String arg = args[i];

                // Quoted, with quotes and the backslashes before them escaped, so that each
                // argument arrives whole.
                argsAsString += '"' + Regex.Replace(Regex.Replace(arg, "(\\\\*)\"", "$1$1\\\""), "(\\\\+)$", "$1$1") + '"';
                argsAsString += ' ';
            }

            // Only a ':' as second character counts as absolute, so "tool.exe" becomes the
            // assembly directory plus "\tool.exe".
            if (file.Length < 2 || file[1] != ':')
                file = GetCurrentDir() + '\\' + file;

            Process.Start(file, argsAsString);
        }

        public static string GetCurrentDir()
        {
            // Takes the directory of the CodeBase URI and drops its first six characters, the
            // scheme prefix, to leave a plain path.
            return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().GetName().CodeBase).Remove(0, 6);
        }
    }
}
