using System;
using System.IO;
using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.ToolKits;
using Xunit;

namespace SparrowSDK.Tests
{
    public class VersioningTests
    {
        /// <summary>Writes a manifest whose product lists each file (min 1.0.0.0, no max) in folder/Files.</summary>
        private static string WriteManifest(string folder, Product product, params string[] files)
        {
            Patch patch = new Patch();
            patch.Name = "Sample";
            patch.PatchSuiteBuild = "1.0.0.0";
            foreach (string file in files)
            {
                product.Files.Add(TestSupport.NewFile(file, Path.Combine(folder, "Files"), "1.0.0.0", null));
            }
            patch.Products.Add(product);
            string manifest = Path.Combine(folder, "PatchManifest.xml");
            patch.WriteXML(manifest);
            return manifest;
        }

        /// <summary>
        /// Returns the MaxVersion strings of the first product's files in manifest order, which is
        /// the order the files were passed to WriteManifest.
        /// </summary>
        private static string[] MaxVersions(string manifest)
        {
            Product product = (Product)Patch.LoadXML(manifest).Products[0];
            string[] result = new string[product.Files.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = ((PatchFile)product.Files[i]).MaxVersion;
            }
            return result;
        }

        [Fact]
        public void BuildCopiesTheSandboxFilesSetsMaxVersionsAndRemovesDetachedKeyFiles()
        {
            string root = TestSupport.NewFolder();
            string sandbox = TestSupport.NewFolder();
            TestSupport.WriteDll(Path.Combine(sandbox, "App.dll"), "1.2.3.4");
            TestSupport.WriteDll(Path.Combine(sandbox, "Key.dll"), "3.0.0.0");
            foreach (string country in new[] { "", "en-aus", "en-can" })
            {
                // The empty country name puts Country.dll at the sandbox root, next to the
                // "en-aus" and "en-can" subfolders.
                TestSupport.WriteDll(Path.Combine(sandbox, country, "Country.dll"), "2.0.1.0");
            }
            Product product = new Product("Desktop", "2.0", "Key.dll");
            product.DetachedKeyFile = true;
            string manifest = WriteManifest(root, product, "App.dll", "Country.dll", "Key.dll");
            Patch patch = Patch.LoadXML(manifest);
            // The sandbox folder and the country-specific flag are set on the reloaded patch and
            // written back, so Build sees them in the manifest.
            foreach (PatchFile file in ((Product)patch.Products[0]).Files)
            {
                file.SandboxFolder = sandbox;
                file.IsCountrySpecific = file.SourceFile == "Country.dll";
            }
            patch.WriteXML(manifest);

            Assert.True(new PatchBuilder(root, new Version("9.8.7.6"), true, true).Build());

            Assert.Equal("9.8.7.6", Patch.LoadXML(manifest).PatchSuiteBuild);
            Assert.Equal(new[] { "1.2.3.3", "2.0.0.9999", "3.0.0.0" }, MaxVersions(manifest));
            string files = Path.Combine(root, "Files");
            Assert.True(File.Exists(Path.Combine(files, "App.dll")));
            // The country folder names are expected under Files with underscores in place of the
            // dashes used in the sandbox.
            Assert.True(File.Exists(Path.Combine(files, "en_aus", "Country.dll")));
            Assert.True(File.Exists(Path.Combine(files, "en_can", "Country.dll")));
            // The key file is detached, so it must not be left in Files even though it was copied
            // to the sandbox.
            Assert.False(File.Exists(Path.Combine(files, "Key.dll")));
        }

        [Fact]
        public void BuildWithoutAManifestFails()
        {
            Assert.False(new PatchBuilder(TestSupport.NewFolder(), new Version("1.0"), true, true).Build());
        }

        [Fact]
        public void SourceUpdateSetsMaxOneBelowEachFileVersionAndSkipsInteropFiles()
        {
            string root = TestSupport.NewFolder();
            string manifest = WriteManifest(root, new Product("Accounting", "2.0", "App.dll"), "App.dll", "Lib.dll", "Interop.Word.dll", "Core.dll");
            TestSupport.WriteDll(Path.Combine(root, "Files", "App.dll"), "1.2.3.4");
            TestSupport.WriteDll(Path.Combine(root, "Files", "Lib.dll"), "4.5.6.0");
            TestSupport.WriteDll(Path.Combine(root, "Files", "Core.dll"), "2.1.0.0");
            TestSupport.WriteDll(Path.Combine(root, "Files", "Interop.Word.dll"), "7.0.0.1");

            PMDVersionAutomator automator = new PMDVersionAutomator(VERSIONING_ACTION.SET_MAX_BY_SOURCE_UPDATE,
                VERSIONING_METHOD.SET_MAX_EQUALS_MINUS_ONE, manifest, "", Path.Combine(root, "Files"), "");

            Assert.True(automator.Execute());
            Assert.Equal(new[] { "1.2.3.3", "4.5.5.9999", "", "2.0.9999.9999" }, MaxVersions(manifest));
        }

        [Fact]
        public void ExecuteVersionsTheGivenManifestAndFailsWithoutOne()
        {
            string root = TestSupport.NewFolder();
            string custom = Path.Combine(root, "Custom.xml");
            File.Move(WriteManifest(root, new Product("Accounting", "2.0", "App.dll"), "App.dll"), custom);
            // A second PatchManifest.xml for another product sits in the same root, so the
            // expected result shows the automator read Custom.xml and not the default name.
            WriteManifest(root, new Product("Estimating", "2.0", "Other.dll"), "Other.dll");
            TestSupport.WriteDll(Path.Combine(root, "Files", "App.dll"), "1.2.3.4");

            Assert.True(new PMDVersionAutomator(VERSIONING_ACTION.SET_MAX_BY_SOURCE_UPDATE,
                VERSIONING_METHOD.SET_MAX_EQUALS, custom, "", Path.Combine(root, "Files"), "").Execute());
            Assert.Equal(new[] { "1.2.3.4" }, MaxVersions(custom));
            // An automator made with no arguments has no manifest to version, so Execute is
            // expected to return false.
            Assert.False(new PMDVersionAutomator().Execute());
        }

        [Fact]
        public void SecondaryUpdateSetsMaxEqualToTheSecondaryFolderVersions()
        {
            string root = TestSupport.NewFolder();
            string manifest = WriteManifest(root, new Product("Accounting", "2.0", "App.dll"), "App.dll");
            string secondary = TestSupport.NewFolder();
            // The DLL sits in a bin subfolder of the secondary folder, which is where the
            // successful run is expected to find it.
            TestSupport.WriteDll(Path.Combine(secondary, "bin", "App.dll"), "1.2.3.4");

            // With an empty secondary folder the secondary update is expected to fail before any
            // max is set.
            Assert.False(new PMDVersionAutomator(VERSIONING_ACTION.SET_MAX_BY_SECONDARY_UPDATE,
                VERSIONING_METHOD.SET_MAX_EQUALS, manifest, "", root, "").Execute());
            Assert.True(new PMDVersionAutomator(VERSIONING_ACTION.SET_MAX_BY_SECONDARY_UPDATE,
                VERSIONING_METHOD.SET_MAX_EQUALS, manifest, "", root, secondary).Execute());
            Assert.Equal(new[] { "1.2.3.4" }, MaxVersions(manifest));
        }

        [Fact]
        public void SecondaryPmdSetsMaxFromTheFilesItLists()
        {
            string root = TestSupport.NewFolder();
            string manifest = WriteManifest(root, new Product("Accounting", "2.0", "App.dll"), "App.dll");
            string secondary = TestSupport.NewFolder();
            string secondaryManifest = WriteManifest(secondary, new Product("Accounting", "1.0", "App.dll"), "App.dll");
            TestSupport.WriteDll(Path.Combine(secondary, "Files", "App.dll"), "1.2.3.4");

            // SET_MAX_BY_SECONDARY_PMD without a secondary manifest path is expected to fail.
            Assert.False(new PMDVersionAutomator(VERSIONING_ACTION.SET_MAX_BY_SECONDARY_PMD,
                VERSIONING_METHOD.SET_MAX_EQUALS_MINUS_ONE, manifest, "", root, "").Execute());
            Assert.True(new PMDVersionAutomator(VERSIONING_ACTION.SET_MAX_BY_SECONDARY_PMD,
                VERSIONING_METHOD.SET_MAX_EQUALS_MINUS_ONE, manifest, secondaryManifest, root, "").Execute());
            Assert.Equal(new[] { "1.2.3.3" }, MaxVersions(manifest));
        }

        [Fact]
        public void ExecuteFailsWhenAFileCannotBeVersioned()
        {
            string root = TestSupport.NewFolder();
            Product product = new Product("Desktop", "2.0", "Key.dll");
            product.DetachedKeyFile = true;
            PatchFile file = TestSupport.NewFile("App.dll", Path.Combine(root, "Files"), "1.0.0.0", null);
            // Clearing TargetFile after the entry is built is what leaves this one file
            // unversionable, and that makes the whole Execute return false.
            file.TargetFile = null;
            product.Files.Add(file);
            // No extra file names are passed, so the manifest lists only the modified entry that
            // was already added to the product.
            string manifest = WriteManifest(root, product);
            // Source() resolves the entry's source path, so the DLL lands exactly where the
            // automator will look for it.
            TestSupport.WriteDll(file.Source(), "1.2.3.4");

            Assert.False(new PMDVersionAutomator(VERSIONING_ACTION.SET_MAX_BY_SOURCE_UPDATE,
                VERSIONING_METHOD.SET_MAX_EQUALS_MINUS_ONE, manifest, "", Path.Combine(root, "Files"), "").Execute());
        }
    }
}
