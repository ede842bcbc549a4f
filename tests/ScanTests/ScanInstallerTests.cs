/*
 * Runs the installer as a separate process and checks its console output, the files it leaves in a
 * scratch server folder, and its log. Each test instance gets its own scratch folder, which the
 * shell script is given through WSS_DIR and which Dispose deletes. Run starts a process with extra
 * environment variables, waits for it, checks the exit code, and returns standard output followed
 * by standard error. InOrder checks that the steps were reported in order. The last test skips the
 * script and starts the program under mono with an empty registry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ScanTests
{
    // ScanInstaller.exe under Mono, started by stubs/wss/run.sh against a new copy of the server's
    // stand-in in a scratch folder.
    public class ScanInstallerTests : IDisposable
    {
        static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        static readonly string ProgramDir = Path.Combine(Root, "ScanInstaller/bin/Debug/net48");
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a new folder name.
        /// </summary>
        readonly string wss = Path.Combine(Path.GetTempPath(), "wss-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(wss))
                Directory.Delete(wss, true);
        }

        static string FindRoot(string dir)
        {
            // The search climbs from the test binaries toward the file system root until it finds
            // the solution file, and it has no stop of its own if none is found.
            return File.Exists(Path.Combine(dir, "LorlevoScan.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
        }

        static string Run(string file, string args, string workDir, int exitCode, params string[] variables)
        {
            ProcessStartInfo start = new ProcessStartInfo(file, args)
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            foreach (string variable in variables)
                start.EnvironmentVariables[variable.Split('=')[0]] = variable.Split('=')[1];
            using (Process p = Process.Start(start))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                // The combined output is the failure message, so a wrong exit code shows what the
                // program printed.
                Assert.True(exitCode == p.ExitCode, output);
                return output;
            }
        }

        string Installer(string action)
        {
            return Run(Path.Combine(Root, "stubs/wss/run.sh"), action, Root, 0, "WSS_DIR=" + wss);
        }

        string[] InitScripts()
        {
            return Directory.GetFiles(Path.Combine(wss, "template/layouts"), "init.js", SearchOption.AllDirectories);
        }

        static void InOrder(string output, params string[] steps)
        {
            // Each step's first occurrence is taken. Every step must be found, and the positions
            // must not decrease, so positions 10, 40 and 25 fail.
            int[] at = steps.Select(s => output.IndexOf(s, StringComparison.Ordinal)).ToArray();
            Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), output);
        }

        [Fact]
        public void InstallAddsAndDeploysThePackageAndPatchesEachInitJsOnce()
        {
            string output = Installer("install");

            InOrder(output, "Added solution LorlevoScanPackage.wsp.", "Queued: deploy LorlevoScanPackage.wsp.",
                "Ran job: deploy LorlevoScanPackage.wsp.", "LorlevoScanPackage.wsp.state:deployed");
            Assert.Equal(2, InitScripts().Length);
            foreach (string init in InitScripts())
            {
                // The ".original" copy keeps the script as it was before patching.
                Assert.DoesNotContain("LorlevoScanner", File.ReadAllText(init + ".original"));
                Assert.Single(Regex.Matches(File.ReadAllText(init), "//LorlevoScanner Start"));
            }

            // A second install must not add a second block.
            Installer("install");
            foreach (string init in InitScripts())
                Assert.Single(Regex.Matches(File.ReadAllText(init), "//LorlevoScanner Start"));
        }

        [Fact]
        public void UninstallRetractsAndDeletesThePackageAndRemovesTheBlock()
        {
            Installer("install");

            string output = Installer("uninstall");

            InOrder(output, "Queued: retract LorlevoScanPackage.wsp.", "Ran job: retract LorlevoScanPackage.wsp.",
                "Deleted solution LorlevoScanPackage.wsp.", "--- solution store");
            Assert.Empty(Directory.GetFiles(Path.Combine(wss, "solutions")));
            foreach (string init in InitScripts())
            {
                Assert.DoesNotContain("LorlevoScanner", File.ReadAllText(init));
                // The ".wbs" copy still holds the patched text, block included.
                Assert.Contains("//LorlevoScanner End", File.ReadAllText(init + ".wbs"));
            }
        }

        [Fact]
        public void WithoutTheServersRegistryKeyTheRunFails()
        {
            // The log is read from a "c:" folder inside ProgramDir, so the folder is made before
            // the run.
            Directory.CreateDirectory(Path.Combine(ProgramDir, "c:"));
            Directory.CreateDirectory(wss);

            // MONO_REGISTRY_PATH points Mono's registry at the empty scratch folder, so the
            // server's key cannot be found and exit code 1 is expected.
            string output = Run("mono", "ScanInstaller.exe install", ProgramDir, 1, "MONO_REGISTRY_PATH=" + wss, "MONO_IOMAP=all");

            Assert.Contains("Probably you are trying to run this setup on machine without SPS/WSS installed", output);
            Assert.Contains("Can't read wss location from registry", File.ReadAllText(Path.Combine(ProgramDir, "c:/LorlevoScanInstaller.log")));
        }
    }
}
