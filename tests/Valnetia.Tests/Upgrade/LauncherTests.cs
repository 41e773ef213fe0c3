/*
 * Copies the launcher into a temporary folder next to three fake versions under
 * Main/app.<version>. Each fake is a shell script that drops a "ran" file. The test runs the
 * launcher under mono and checks that only the numerically newest version was started.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Valnetia.Tests.Upgrade
{
    public class LauncherTests
    {
        [Fact]
        public void StartsOnlyTheNewestVersion()
        {
            var root = Path.Combine(Path.GetTempPath(), "valnetia-launcher-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            var launcher = typeof(Valnetia.Launcher.FolderVersion).Assembly.Location;
            File.Copy(launcher, Path.Combine(root, "Valnetia.Launcher.exe"));
            // Windows 程序（WinExe）：升级完成后 WaitForInputIdle 等它的界面，控制台程序会抛异常
            var pe = File.ReadAllBytes(launcher);
            // Follows the PE header offset stored at 0x3C past the 4-byte signature and the
            // 20-byte file header, then 68 bytes into the optional header to the Subsystem field.
            // A value of 2 there means a Windows GUI program.
            Assert.Equal(2, BitConverter.ToUInt16(pe, BitConverter.ToInt32(pe, 0x3C) + 24 + 68));
            // The versions compare as numbers, so 1.10.0 must win over 1.9.2 even though it sorts
            // lower as text.
            foreach (var version in new[] { "1.0.0", "1.10.0", "1.9.2" })
            {
                var dir = Path.Combine(root, "Main", "app." + version);
                Directory.CreateDirectory(dir);
                var exe = Path.Combine(dir, "Valnetia.exe");
                File.WriteAllText(exe, "#!/bin/sh\ntouch \"$(dirname \"$0\")/ran\"\nsleep 1\n");
                Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            }

            var run = Process.Start(new ProcessStartInfo("mono", "Valnetia.Launcher.exe")
            {
                WorkingDirectory = root,
                UseShellExecute = false
            });
            Assert.True(run.WaitForExit(20000));
            // The launcher may exit before the started script writes its file, so this polls up to
            // 50 × 100 ms for it.
            for (var i = 0; i < 50 && !File.Exists(Path.Combine(root, "Main", "app.1.10.0", "ran")); i++)
            {
                System.Threading.Thread.Sleep(100);
            }

            Assert.True(File.Exists(Path.Combine(root, "Main", "app.1.10.0", "ran")));
            Assert.False(File.Exists(Path.Combine(root, "Main", "app.1.9.2", "ran")));
            Assert.False(File.Exists(Path.Combine(root, "Main", "app.1.0.0", "ran")));
            Directory.Delete(root, true);
        }
    }
}
