/*
 * Checks that Launcher.exe, run under mono from the root folder, starts a program beside it with
 * the arguments it was given. The script written next to the tests echoes its first two arguments,
 * joined by "|", into a random temp file; a quoted path with spaces must arrive as one argument.
 */
using System;
using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace Tests
{
    public class LauncherTests
    {
        [TestCase("one two", "one|two")]
        [TestCase("\"/tmp/My Movies/clip.flv\" two", "/tmp/My Movies/clip.flv|two")]
        public void StartsTheProgramBesideItWithTheArguments(string arguments, string received)
        {
            string folder = TestContext.CurrentContext.TestDirectory;
            string output = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(Path.Combine(folder, "write-args.sh"), "#!/bin/sh\necho \"$1|$2\" > " + output + "\n");
            Process.Start("chmod", "+x " + Path.Combine(folder, "write-args.sh")).WaitForExit();

            // As the README starts it: from "/", where the folder it computes is right.
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "Launcher.exe") + "\" write-args.sh " + arguments);
            startInfo.WorkingDirectory = "/";
            startInfo.UseShellExecute = false;
            Process.Start(startInfo).WaitForExit();

            // Waits up to 50 × 100 ms = 5 s for the script's complete line, since the started
            // program may still be running when the launcher exits.
            for (int i = 0; i < 50 && !(File.Exists(output) && File.ReadAllText(output).EndsWith("\n")); i++)
                System.Threading.Thread.Sleep(100);
            Assert.AreEqual(received, File.ReadAllText(output).Trim());
        }
    }
}
