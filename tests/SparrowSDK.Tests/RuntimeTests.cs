/*
 * Exercises the SDK pieces that act on the machine: stopping and starting processes, launching
 * external actions, registry actions, deploying embedded resources, StdLib file helpers, the
 * product manifest lookup and ScreenFile initialization. Work that is launched is checked through
 * files that shell scripts or a stub write, polled for up to five seconds because they may appear
 * after the call returns. Each test works in its own folder from TestSupport.NewFolder, or a
 * GUID-named registry key, and removes what it adds to shared places.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;
using Sage.Install.SparrowSDK.Resources;
using Xunit;

namespace SparrowSDK.Tests
{
    public class RuntimeTests
    {
        [Fact]
        public void StopProcessesEndsTheNamedProcess()
        {
            string name;
            System.Diagnostics.Process running = TestSupport.StartUniqueProcess(out name);

            new Process(name, true, false).StopProcesses();

            // StopProcesses is expected to end every process of that name; WaitForExit allows up
            // to five seconds before the empty-list check.
            Assert.True(running.WaitForExit(5000));
            Assert.Empty(System.Diagnostics.Process.GetProcessesByName(name));
        }

        [Fact]
        public void StartProcessesStartsProcessToStartWithItsArguments()
        {
            string folder = TestSupport.NewFolder();
            string output = Path.Combine(folder, "started.txt");
            // The script writes its first argument to the file named by its second, which shows
            // both arguments arrived separately.
            string script = TestSupport.WriteScript(Path.Combine(folder, "start.sh"), "echo \"$1\" > \"$2\"");

            // The output path is quoted inside the argument string so it stays one argument even
            // if the folder path holds spaces.
            new Process("starter", false, true, script, "hello \"" + output + "\"").StartProcesses();

            // At most 50 waits of 100 ms, five seconds in all, before reading the file.
            for (int i = 0; i < 50 && !File.Exists(output); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.Equal("hello", File.ReadAllText(output).Trim());
        }

        [Fact]
        public void LaunchRunsOrOpensAFileAndOpensAWebPageThroughIexplore()
        {
            string folder = TestSupport.NewFolder();
            ExternalAction script = new ExternalAction();
            script.ActionType = EXTERNALACTION_TYPE.LAUNCH_SCRIPT;
            script.File = TestSupport.WriteScript(Path.Combine(folder, "action.sh"), "exit 7");
            // Launch returns the script's exit code, here 7, for both LAUNCH_SCRIPT and OPEN_FILE.
            Assert.Equal(7, script.Launch());
            script.ActionType = EXTERNALACTION_TYPE.OPEN_FILE;
            Assert.Equal(7, script.Launch());

            string log = Path.Combine(folder, "iexplore.log");
            Environment.SetEnvironmentVariable("IEXPLORE_LOG", log);
            // The stubs folder goes first on PATH, joined with a colon, so the iexplore found
            // there is the stub that logs its argument to IEXPLORE_LOG.
            Environment.SetEnvironmentVariable("PATH", TestSupport.FindUpwards("stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            ExternalAction page = new ExternalAction();
            page.ActionType = EXTERNALACTION_TYPE.OPEN_WEBPAGE;
            page.File = "[ExecutingAssemblyPath]/help.htm";

            // Opening a web page returns 0; the stub's log is polled since it may be written after
            // Launch returns.
            Assert.Equal(0, page.Launch());
            for (int i = 0; i < 50 && !File.Exists(log); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            // The logged address shows File was expanded, [ExecutingAssemblyPath] replaced by
            // StdLib.ExecutingAssemblyPath().
            Assert.Equal(StdLib.ExecutingAssemblyPath() + "/help.htm", File.ReadAllText(log).Trim());
        }

        [Fact]
        public void RegistryActionsCreateSetGetAndDelete()
        {
            // A fresh GUID under SparrowSDKTests keeps runs apart; the finally block removes the
            // whole SparrowSDKTests tree, with no error if it is already gone.
            string subKey = @"Software\SparrowSDKTests\" + Guid.NewGuid().ToString("N");
            Func<REGISTRY_ACTION, string, object, RegistryAction> action = (kind, valueName, data) =>
                new RegistryAction("test", Registry.CurrentUser, subKey, kind, valueName, data);
            try
            {
                action(REGISTRY_ACTION.create_key, "", null).PerformAction();
                action(REGISTRY_ACTION.create_value, "Path", "/opt/app/app.exe").PerformAction();
                // create_value on an existing value leaves it alone, which the next assertion
                // checks.
                action(REGISTRY_ACTION.create_value, "Path", "/ignored").PerformAction();
                Assert.Equal("/opt/app/app.exe", Registry.CurrentUser.OpenSubKey(subKey).GetValue("Path"));

                action(REGISTRY_ACTION.set_data, "Path", "/opt/new/app.exe").PerformAction();
                // With ValueData set to GetPathFromFilename(), get_data stores only the folder
                // part of the value read: /opt/new/app.exe becomes /opt/new.
                RegistryAction get = action(REGISTRY_ACTION.get_data, "Path", "GetPathFromFilename()");
                get.PerformAction();
                Assert.Equal("/opt/new", get.ValueData);
                // Without a data argument, get_data stores the value as read.
                RegistryAction plain = new RegistryAction("test", Registry.CurrentUser, subKey, REGISTRY_ACTION.get_data, "Path");
                plain.PerformAction();
                Assert.Equal("/opt/new/app.exe", plain.ValueData);

                action(REGISTRY_ACTION.delete_value, "Path", null).PerformAction();
                Assert.Null(Registry.CurrentUser.OpenSubKey(subKey).GetValue("Path"));
                action(REGISTRY_ACTION.delete_key, "", null).PerformAction();
                Assert.Null(Registry.CurrentUser.OpenSubKey(subKey));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\SparrowSDKTests", false);
            }
        }

        [Fact]
        public void DeployFileWritesAnEmbeddedResourceOnlyWhenAskedOrMissing()
        {
            System.Reflection.Assembly sdk = typeof(StdLib).Assembly;
            string resource = "Sage.Install.SparrowSDK.Resources.Paths.resources";
            string folder = TestSupport.NewFolder();
            string target = Path.Combine(folder, resource);

            // DeployFile writes the resource into the folder under its own resource name.
            EmbeddedResourceDeployer.DeployFile(sdk, resource, folder);
            long deployed = new FileInfo(target).Length;
            Assert.True(deployed > 0);

            File.WriteAllText(target, "kept");
            // Without the overwrite flag an existing file is kept, so "kept" survives; passing
            // true rewrites it to the deployed length.
            EmbeddedResourceDeployer.DeployFile(sdk, resource, folder);
            Assert.Equal("kept", File.ReadAllText(target));
            EmbeddedResourceDeployer.DeployFile(sdk, resource, folder, resource, true);
            Assert.Equal(deployed, new FileInfo(target).Length);

            ApplicationException ex = Assert.Throws<ApplicationException>(() => EmbeddedResourceDeployer.DeployFile(sdk, "Missing.resource", folder));
            // An unknown resource name raises FILE_ACCESS_PROBLEM formatted with that name.
            Assert.Equal(string.Format(Errors.FILE_ACCESS_PROBLEM, "Missing.resource"), ex.Message);
        }

        [Fact]
        public void StdLibCopiesCleansAndComparesFiles()
        {
            string folder = TestSupport.NewFolder();
            string first = Path.Combine(folder, "first.txt");
            File.WriteAllText(first, "0123456789abcdef-sparrow");

            // CopyFile takes a target folder and keeps the file name, giving copy/first.txt.
            StdLib.CopyFile(first, Path.Combine(folder, "copy"));
            string copy = Path.Combine(folder, "copy", "first.txt");
            Assert.True(StdLib.DoFilesMatch(first, copy));
            // Same length but different case must not match, and a shorter prefix must not match
            // either, so DoFilesMatch compares content, not just size.
            File.WriteAllText(copy, "0123456789abcdef-SPARROW");
            Assert.False(StdLib.DoFilesMatch(first, copy));
            File.WriteAllText(copy, "0123456789abcdef");
            Assert.False(StdLib.DoFilesMatch(first, copy));

            File.WriteAllText(Path.Combine(folder, "old.log"), "");
            StdLib.CleanFolderByExtension(folder, "*.log");
            // Only first.txt is left among the folder's files; the copy subfolder is not a file
            // and does not appear.
            Assert.Equal(new[] { first }, Directory.GetFiles(folder));
        }

        [Fact]
        public void GetProductManifestPathFindsTheSharedProductManifest()
        {
            string manifest = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Sage\ProductManifest.xml");
            // The test needs no shared manifest beforehand and deletes the one it writes, so the
            // last call finds none and returns an empty string rather than null.
            Assert.False(File.Exists(manifest));
            File.WriteAllText(manifest, "<ProductManifest />");
            try
            {
                Assert.Equal(manifest, StdLib.GetProductManifestPath());
            }
            finally
            {
                File.Delete(manifest);
            }
            Assert.Equal("", StdLib.GetProductManifestPath());
        }

        [Fact]
        public void ScreenFileRefusesWithoutTheActivationLibrary()
        {
            string screen = Path.Combine(TestSupport.NewFolder(), "asbu.scr");
            File.WriteAllText(screen, "");

            // The constructor is expected to refuse this empty screen file and name it in
            // FAILURE_SCREENFILE_INITIALIZATION.
            ApplicationException ex = Assert.Throws<ApplicationException>(() => new ScreenFile(screen, Path.GetDirectoryName(screen), "ASBU"));
            Assert.Equal(string.Format(Errors.FAILURE_SCREENFILE_INITIALIZATION, screen), ex.Message);
        }
    }
}
