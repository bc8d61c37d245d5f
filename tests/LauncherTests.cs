using System;
using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace Tests
{
    public class LauncherTests
    {
        [Test]
        public void StartsTheProgramBesideItWithTheArguments()
        {
            string folder = TestContext.CurrentContext.TestDirectory;
            string output = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(Path.Combine(folder, "write-args.sh"), "#!/bin/sh\necho \"$1|$2\" > " + output + "\n");
            Process.Start("chmod", "+x " + Path.Combine(folder, "write-args.sh")).WaitForExit();

            // As the README starts it: from "/", where the folder it computes is right.
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "Launcher.exe") + "\" write-args.sh one two");
            startInfo.WorkingDirectory = "/";
            startInfo.UseShellExecute = false;
            Process.Start(startInfo).WaitForExit();

            for (int i = 0; i < 50 && !(File.Exists(output) && File.ReadAllText(output).EndsWith("\n")); i++)
                System.Threading.Thread.Sleep(100);
            Assert.AreEqual("one|two", File.ReadAllText(output).Trim());
        }
    }
}
