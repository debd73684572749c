/*
 * Test helpers that give each test its own throwaway temp folder, versioned DLLs and executable
 * scripts, a uniquely named running process, and patch file entries and Timberline registry keys
 * that clean themselves up. WriteDll compiles each version pair once and then copies the cached
 * assembly to every path that asks for it. RegistryCollection stops the tests that share the
 * registry from running in parallel.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Sage.Install.SparrowSDK.CoreObjects;
using Xunit;

namespace SparrowSDK.Tests
{
    /// <summary>Folders, versioned files, processes and registry keys that the tests make and remove.</summary>
    public static class TestSupport
    {
        /// <summary>
        /// Maps a "version|productVersion" key to the path of an assembly already compiled for it,
        /// so each distinct pair is compiled only once per test run.
        /// </summary>
        private static readonly Dictionary<string, string> builtDlls = new Dictionary<string, string>();

        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits with no dashes, so every call yields a distinct
            // folder name under the temp path.
            string folder = Path.Combine(Path.GetTempPath(), "sparrow-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Writes an assembly carrying the given assembly/file version and product version to the path.</summary>
        public static string WriteDll(string path, string version, string productVersion = null)
        {
            string key = version + "|" + productVersion;
            lock (builtDlls)
            {
                if (!builtDlls.ContainsKey(key))
                {
                    string output = Path.Combine(NewFolder(), "Versioned.dll");
                    // The doubled braces survive string.Format as a literal "{}" class body, and a
                    // null productVersion falls back to the version for the informational
                    // attribute.
                    string source = string.Format(
                        "[assembly: System.Reflection.AssemblyVersion(\"{0}\")]" +
                        "[assembly: System.Reflection.AssemblyFileVersion(\"{0}\")]" +
                        "[assembly: System.Reflection.AssemblyInformationalVersion(\"{1}\")]" +
                        "public class Versioned {{}}", version, productVersion ?? version);
                    // Compiles into the DLL's own fresh folder rather than the target path, so the
                    // cached copy is never overwritten by a later File.Copy.
                    CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                        new CompilerParameters { OutputAssembly = output }, source);
                    if (results.Errors.HasErrors)
                    {
                        // Only the first compiler error is reported, and nothing is cached, so the
                        // next call with the same key tries to compile again.
                        throw new InvalidOperationException(results.Errors[0].ToString());
                    }
                    builtDlls[key] = output;
                }
                // The target folder may not exist yet (for example a country subfolder), and the
                // copy overwrites any file already at the path.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.Copy(builtDlls[key], path, true);
            }
            return path;
        }

        public static string WriteScript(string path, string body)
        {
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            // Waits for chmod to finish so the script is executable before the caller runs it.
            System.Diagnostics.Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        /// <summary>Starts a copy of sleep under a name no other process has; returns that name.</summary>
        public static System.Diagnostics.Process StartUniqueProcess(out string name)
        {
            // "spw" plus 8 hex digits of a GUID gives an 11-character process name that is
            // unlikely to clash with any running process.
            name = "spw" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string program = Path.Combine(NewFolder(), name);
            // Copying the sleep binary under the new name makes the process show up under that
            // name, so it can be found with GetProcessesByName.
            File.Copy("/bin/sleep", program);
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(program, "60");
            // Polls for at most 50 × 100 ms = 5 seconds until the name is visible, and returns the
            // process even if it never appears.
            for (int i = 0; i < 50 && System.Diagnostics.Process.GetProcessesByName(name).Length == 0; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            return process;
        }

        public static PatchFile NewFile(string sourceFile, string sourceFolder, string min, string max)
        {
            // The source file name doubles as the target name and the target folder is
            // sourceFolder/Installed; a null min or max stays null instead of being parsed as a
            // Version.
            return new PatchFile(sourceFile, sourceFolder, sourceFile, Path.Combine(sourceFolder, "Installed"), true, "App", false,
                PF_SOURCE_TYPE.LOCAL, false, min == null ? null : new Version(min), max == null ? null : new Version(max));
        }

        public static string FindUpwards(string name)
        {
            // Walks from the test's base directory up through each parent to the root and returns
            // the first directory that contains the named folder.
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, name)))
                {
                    return Path.Combine(dir.FullName, name);
                }
            }
            throw new DirectoryNotFoundException(name);
        }
    }

    /// <summary>The Timberline keys that tsRegistryAnalyzer reads on a 64-bit process, removed again on Dispose.</summary>
    public sealed class TimberlineRegistry : IDisposable
    {
        private const string Parent = @"Software\Wow6432Node";
        /// <summary>
        /// Records the outermost key this instance will have to create: the parent itself if it is
        /// missing, otherwise Timberline if that is missing, otherwise null when both already
        /// exist.
        /// </summary>
        private readonly string created = Registry.LocalMachine.OpenSubKey(Parent) == null ? Parent
            : Registry.LocalMachine.OpenSubKey(Parent + @"\Timberline") == null ? Parent + @"\Timberline" : null;

        public RegistryKey Key(string subKey)
        {
            // CreateSubKey also creates any missing keys along the path, which is why the
            // outermost created key is the one removed on Dispose.
            return Registry.LocalMachine.CreateSubKey(Parent + @"\Timberline\" + subKey);
        }

        public void Dispose()
        {
            // Keys that already existed before this instance are left in place; only the tree that
            // was absent at construction is deleted.
            if (created != null)
            {
                Registry.LocalMachine.DeleteSubKeyTree(created, false);
            }
        }
    }

    /// <summary>
    /// Test classes in the "Registry" collection run one after another rather than in parallel, so
    /// they cannot edit the shared keys at the same time.
    /// </summary>
    [CollectionDefinition("Registry", DisableParallelization = true)]
    public class RegistryCollection
    {
    }
}
