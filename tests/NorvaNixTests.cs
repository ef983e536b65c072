/*
 * Runs the NorvaNix and getmobile programs end to end as separate mono processes and checks what
 * they leave on disk and the exit codes they return. Each test copies the program into a fresh
 * random temp folder with Deploy. It passes arguments and environment through Run and waits for
 * the process to finish before asserting. Helper scripts are written as executable shell files,
 * and their side-effect files prove that the program launched them and in what order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    // The two console programs, each run through its own Main as a separate mono process (exit codes seen modulo 256).
    public class ConsoleProgramTests
    {
        /// <summary>
        /// Each call makes a new, empty folder under a random name, so tests never share files.
        /// </summary>
        static string Temp() { var d = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()); Directory.CreateDirectory(d); return d; }

        // Copies the program (and its references) into a folder of its own, so files can be laid beside it.
        static string Deploy(string exe)
        {
            var dir = Temp();
            // Names are relative to the test's working directory, and a name with no file there is
            // skipped rather than failing the copy.
            foreach (var f in new[] { exe, "MediaDevices.dll" }.Where(File.Exists)) File.Copy(f, Path.Combine(dir, f));
            return Path.Combine(dir, exe);
        }

        /// <summary>
        /// env holds name/value pairs, such as "public", pub; an odd-length array makes env[i + 1]
        /// throw.
        /// </summary>
        static int Run(string exe, string args, params string[] env)
        {
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            for (int i = 0; i < env.Length; i += 2)
                if (env[i + 1] == null) psi.EnvironmentVariables.Remove(env[i]); else psi.EnvironmentVariables[env[i]] = env[i + 1];
            // A process still running after 60 seconds fails the assert. Otherwise the raw exit
            // code is returned, so -1 arrives as 255.
            using (var p = Process.Start(psi)) { Assert.True(p.WaitForExit(60000)); return p.ExitCode; }
        }

        static string Script(string dir, string name, string body)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            // The script only runs directly once it is marked executable, and waiting here makes
            // sure that is done before it is used.
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        /// <summary>
        /// Polls up to 100 times at 100 ms, about 10 seconds, then returns quietly; the caller's
        /// assert reports a timeout.
        /// </summary>
        static void WaitFor(string file) { for (int i = 0; i < 100 && !File.Exists(file); i++) System.Threading.Thread.Sleep(100); }

        [Fact]
        public void NorvaNix_Initialize_creates_folder_and_copies_settings()
        {
            var exe = Deploy("NorvaNix.exe");
            // The settings file lies beside the deployed program, and /Initialize is expected to
            // copy it into the target folder.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(exe), "Settings.Brinonex"), "seed");
            var target = Path.Combine(Temp(), "app");
            Run(exe, "/Initialize \"" + target + "\"");
            Assert.Equal("seed", File.ReadAllText(Path.Combine(target, "Settings.Brinonex")));
        }

        [Fact]
        public void NorvaNix_Copy_copies_the_tree_named_in_the_params_file()
        {
            var src = Temp(); var dest = Path.Combine(Temp(), "dest");
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "A");
            File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "B");
            var paramsFile = Path.Combine(Temp(), "params.bin");
            // Save writes the source-to-destination map to a file, and /Copy in the other process
            // reads that file back.
            new NorvaNix.CopyMechanismParameters(0, "none", new Dictionary<DirectoryInfo, string> { { new DirectoryInfo(src), dest } }).Save(paramsFile);
            Run(Deploy("NorvaNix.exe"), "/Copy \"" + paramsFile + "\"");
            Assert.Equal("A", File.ReadAllText(Path.Combine(dest, "a.txt")));
            Assert.Equal("B", File.ReadAllText(Path.Combine(dest, "sub", "b.txt")));
        }

        [Fact]
        public void NorvaNix_Restart_waits_for_the_process_then_starts_the_exe()
        {
            var dir = Temp(); var marker = Path.Combine(dir, "restarted");
            var app = Script(dir, "app.sh", "touch \"" + marker + "\"");
            // This process exits after about a second, so HasExited being true after Run shows
            // /Restart waited for that id.
            var waited = Process.Start("sleep", "1");
            Run(Deploy("NorvaNix.exe"), "/Restart \"" + app + "\" " + waited.Id);
            Assert.True(waited.HasExited);
            // The restarted script may still be running when /Restart exits, so the marker is
            // polled.
            WaitFor(marker);
            Assert.True(File.Exists(marker));
        }

        [Fact]
        public void NorvaNix_Launch_runs_its_files_in_order()
        {
            var exe = Deploy("NorvaNix.exe"); var dir = Path.GetDirectoryName(exe);
            var log = Path.Combine(dir, "log");
            Script(dir, "one.sh", "echo one >> \"" + log + "\"");
            Script(dir, "two.sh", "echo two >> \"" + log + "\"");
            // Bare names resolve beside the deployed program; missing.sh is skipped and the rest
            // keep their order.
            Run(exe, "/Launch one.sh missing.sh two.sh");
            Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(log));
        }

        [Fact]
        public void Getmobile_moves_ds3_files_from_the_phone_and_reports_errors()
        {
            var exe = Deploy("getmobile.exe");
            var pub = Temp(); var phone = Temp();
            var samples = Path.Combine(phone, "Phone", "Downloads", "melvetia_samples");
            Directory.CreateDirectory(samples);
            File.WriteAllText(Path.Combine(samples, "a.ds3"), "1");
            File.WriteAllText(Path.Combine(samples, "b.ds3"), "2");
            File.WriteAllText(Path.Combine(samples, "c.txt"), "3");
            // Two .ds3 files move out and the exit code is 2; c.txt stays on the phone.
            Assert.Equal(2, Run(exe, "", "public", pub, "MEDIADEVICES_PHONE", phone));
            var import = Path.Combine(pub, "melvetia", "DataSuite", "tempimport");
            Assert.Equal(new[] { "a.ds3", "b.ds3" }, Directory.GetFiles(import).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "c.txt" }, Directory.GetFiles(samples).Select(Path.GetFileName));
            // Files of one name in two folders of the phone both come over: neither overwrites the other.
            Directory.CreateDirectory(Path.Combine(samples, "x"));
            File.WriteAllText(Path.Combine(samples, "d.ds3"), "4");
            File.WriteAllText(Path.Combine(samples, "x", "d.ds3"), "5");
            Assert.Equal(2, Run(exe, "", "public", pub, "MEDIADEVICES_PHONE", phone));
            Assert.Equal(new[] { "4", "5" }, Directory.GetFiles(import, "d*.ds3").Select(File.ReadAllText).OrderBy(t => t));

            // With the phone variable removed the program exits with -2, which is seen as 254.
            Assert.Equal(-2 & 0xFF, Run(exe, "", "public", pub, "MEDIADEVICES_PHONE", null));
            Directory.Move(Path.Combine(phone, "Phone", "Downloads"), Path.Combine(phone, "Phone", "Download"));
            // After Downloads is renamed to Download, the samples path is gone and the exit code
            // is -1, seen as 255.
            Assert.Equal(-1 & 0xFF, Run(exe, "", "public", pub, "MEDIADEVICES_PHONE", phone));
        }
    }
}
