/*
 * Runs each Spyglass check against a small patch folder built on disk and asserts its overall
 * status and the wording of its details. SamplePatch builds the folder and a Patch in memory; Run
 * serializes that Patch to PatchManifest.xml, then initializes a new check with a
 * SpyglassTestContext on the folder and executes it, so every change a test makes between runs is
 * seen by the next run. Tests switch outcomes by editing the Patch or by writing, changing or
 * deleting files such as the backup and update copies under Backups/App and Updates/App. The
 * registry-based reports run in the "Registry" collection with the timberline keys they set.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.ToolKits.Spyglass;
using Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests;
using Xunit;

namespace SparrowSDK.Tests
{
    /// <summary>A patch folder with one product whose App.dll (v1.2.3.4) is versioned between 1.0.0.0 and 1.2.3.3.</summary>
    internal sealed class SamplePatch
    {
        /// <summary>
        /// Each SamplePatch takes a new folder, so tests never share files.
        /// </summary>
        public readonly string Root = TestSupport.NewFolder();
        public readonly Patch Patch = new Patch();
        public readonly Product Product = new Product("Accounting", "2.0", "App.dll");
        public readonly PatchFile App;

        public SamplePatch()
        {
            Patch.Name = "Sample";
            Patch.PatchVersion = "2.0";
            Patch.AssociatedApplications = "Accounting";
            Patch.PatchLocalLocation = Root;
            App = TestSupport.NewFile("App.dll", Path.Combine(Root, "Files"), "1.0.0.0", "1.2.3.3");
            Product.Files.Add(App);
            Patch.Products.Add(Product);
            TestSupport.WriteDll(App.Source(), "1.2.3.4");
        }

        /// <summary>
        /// Tests create, change or remove files at these two paths to switch the backup and update
        /// checks between outcomes.
        /// </summary>
        public string Backup { get { return Path.Combine(Root, "Backups", "App", "App.dll"); } }

        public string Update { get { return Path.Combine(Root, "Updates", "App", "App.dll"); } }

        public TestResult Run<T>() where T : ISpyglassTest, new()
        {
            // Writing the manifest first makes the check read the Patch as it is now, including
            // edits made after construction.
            Patch.WriteXML(Path.Combine(Root, "PatchManifest.xml"));
            // A new check per run, so no state carries over from an earlier Run call.
            T check = new T();
            check.Initialize(new SpyglassTestContext(Root));
            return check.ExecuteTest();
        }
    }

    public class SpyglassTests
    {
        private static void AssertResult(TestResult result, SPYGLASS_TESTRESULT_FLAGS status, string detail)
        {
            // The overall status must equal the expected one, and at least one detail must contain
            // the text with that same status.
            Assert.Equal(status, result.eStatusFlags);
            Assert.Contains(result.Details.Cast<Detail>(), d => d.Text.Contains(detail) && d.eStatusFlags == status);
        }

        [Fact]
        public void IsApplicableToTargetMachineSucceeds()
        {
            Assert.Equal(SPYGLASS_TESTRESULT_FLAGS.Success, new SamplePatch().Run<IsApplicableToTargetMachine>().eStatusFlags);
        }

        [Fact]
        public void FoundProductFilesAreInstalledComparesTheInstalledFiles()
        {
            SamplePatch sample = new SamplePatch();
            // The target folder is created before copying because File.Copy does not create
            // folders.
            Directory.CreateDirectory(sample.App.TargetFolder);
            File.Copy(sample.App.Source(), sample.App.Target());
            AssertResult(sample.Run<FoundProductFilesAreInstalled>(), SPYGLASS_TESTRESULT_FLAGS.Success, " are identical.");

            // Overwriting the installed copy makes the comparison fail.
            File.WriteAllText(sample.App.Target(), "changed");
            AssertResult(sample.Run<FoundProductFilesAreInstalled>(), SPYGLASS_TESTRESULT_FLAGS.Failure, " are not identical.");
        }

        [Fact]
        public void ValidateFileProductAssemblyVersionsComparesTheVersionFields()
        {
            SamplePatch sample = new SamplePatch();
            AssertResult(sample.Run<ValidateFileProductAssemblyVersions>(), SPYGLASS_TESTRESULT_FLAGS.Success, "versions match.");
            // No loaded assembly comes from App.dll's path, so reading its versions does not load
            // it into the test's domain.
            Assert.DoesNotContain(AppDomain.CurrentDomain.GetAssemblies(), a => !a.IsDynamic && a.Location == sample.App.Source());

            // A text file with no version resource and no MaxVersion turns the result into a
            // warning; it is removed again so later runs see only App.
            PatchFile unversioned = TestSupport.NewFile("Plain.dll", Path.Combine(sample.Root, "Files"), "1.0.0.0", null);
            File.WriteAllText(unversioned.Source(), "no version resource");
            sample.Product.Files.Add(unversioned);
            AssertResult(sample.Run<ValidateFileProductAssemblyVersions>(), SPYGLASS_TESTRESULT_FLAGS.Warning, "Error attempting to read version");
            sample.Product.Files.Remove(unversioned);

            TestSupport.WriteDll(sample.App.Source(), "1.2.3.4", "1.2.0.0");
            AssertResult(sample.Run<ValidateFileProductAssemblyVersions>(), SPYGLASS_TESTRESULT_FLAGS.Warning, "versions do not match");

            TestSupport.WriteDll(sample.App.Source(), "1.2.3.4", "3.0.0.0");
            AssertResult(sample.Run<ValidateFileProductAssemblyVersions>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "Assembly do not match");
        }

        [Fact]
        public void ValidateFilesInBackupsFolderNeedsEachBackup()
        {
            SamplePatch sample = new SamplePatch();
            // A backup present under Backups/App passes; deleting it fails.
            TestSupport.WriteDll(sample.Backup, "1.2.0.0");
            AssertResult(sample.Run<ValidateFilesInBackupsFolder>(), SPYGLASS_TESTRESULT_FLAGS.Success, "is found in the backups folder.");

            File.Delete(sample.Backup);
            AssertResult(sample.Run<ValidateFilesInBackupsFolder>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "is not found in the backups folder.");
        }

        [Fact]
        public void ValidatePatchVersionStringIntegrityMatchesProductsToThePatch()
        {
            SamplePatch sample = new SamplePatch();
            sample.Patch.Products.Add(new Product("Estimating", "", ""));
            // Each product name must appear in AssociatedApplications.
            sample.Patch.AssociatedApplications = "Accounting, Estimating";
            AssertResult(sample.Run<ValidatePatchVersionStringIntegrity>(), SPYGLASS_TESTRESULT_FLAGS.Success, "found in AssociatedApplications String.");

            sample.Patch.AssociatedApplications = "Accounting";
            AssertResult(sample.Run<ValidatePatchVersionStringIntegrity>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "not found AssociatedApplications String.");
            // EstimatingPlus does not count as Estimating even though it contains it, so
            // containing the name is not enough.
            sample.Patch.AssociatedApplications = "Accounting, EstimatingPlus";
            AssertResult(sample.Run<ValidatePatchVersionStringIntegrity>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "not found AssociatedApplications String.");

            // With only Accounting left, its ProductManifestVersion 2.0 no longer equals the patch
            // version 3.0, which fails with both versions in the message.
            sample.Patch.Products.RemoveAt(1);
            sample.Patch.PatchVersion = "3.0";
            AssertResult(sample.Run<ValidatePatchVersionStringIntegrity>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "] != Patch Version [3.0]");
        }

        [Fact]
        public void VerifyDetachedKeyFilesDoNotExistFailsOnAPresentKeyFile()
        {
            SamplePatch sample = new SamplePatch();
            // Once detached, the key file must not exist: App.dll in the source folder fails, and
            // deleting it passes.
            sample.Product.DetachedKeyFile = true;
            AssertResult(sample.Run<VerifyDetachedKeyFilesDoNotExist>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "App.dll exists for product Accounting");

            File.Delete(sample.App.Source());
            AssertResult(sample.Run<VerifyDetachedKeyFilesDoNotExist>(), SPYGLASS_TESTRESULT_FLAGS.Success, "App.dll does not exist for product Accounting");
        }

        [Fact]
        public void ValidateMinMaxVersionLegalityInPatchNeedsMaxWithinTheFileVersion()
        {
            SamplePatch sample = new SamplePatch();
            AssertResult(sample.Run<ValidateMinMaxVersionLegalityInPatch>(), SPYGLASS_TESTRESULT_FLAGS.Success, "is legal:  Update File v1.2.3.4");

            sample.App.MaxVersion = "1.2.3.5";
            AssertResult(sample.Run<ValidateMinMaxVersionLegalityInPatch>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "is not legal:  Update File v1.2.3.4");
        }

        [Fact]
        public void VerifyKeyFileDefinedNeedsTheKeyFileAmongTheFiles()
        {
            SamplePatch sample = new SamplePatch();
            AssertResult(sample.Run<VerifyKeyFileDefined>(), SPYGLASS_TESTRESULT_FLAGS.Success, "The Key File App.dll for Product Accounting is defined.");

            // The key file must name one of the product's files; Missing.dll names none.
            sample.Product.KeyFile = "Missing.dll";
            AssertResult(sample.Run<VerifyKeyFileDefined>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "The Key File Missing.dll for Product Accounting is not defined.");
        }

        [Fact]
        public void ProductFilesPassVersionChecksChecksTheBackupsAgainstMinAndMax()
        {
            SamplePatch sample = new SamplePatch();
            TestSupport.WriteDll(sample.Backup, "1.2.0.0");
            AssertResult(sample.Run<ProductFilesPassVersionChecks>(), SPYGLASS_TESTRESULT_FLAGS.Success, "(v1.2.0.0) meet the min, max");

            TestSupport.WriteDll(sample.Backup, "1.2.3.4");
            AssertResult(sample.Run<ProductFilesPassVersionChecks>(), SPYGLASS_TESTRESULT_FLAGS.Warning, "(v1.2.3.4) meets the max + 1 version");

            TestSupport.WriteDll(sample.Backup, "2.0.0.0");
            AssertResult(sample.Run<ProductFilesPassVersionChecks>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "(v2.0.0.0) does not meet the min, max");

            sample.Product.Files.Add(TestSupport.NewFile("Lib.dll", sample.App.SourceFolder, "1.0.0.0", "1.2.3.3"));
            TestSupport.WriteDll(Path.Combine(Path.GetDirectoryName(sample.Backup), "Lib.dll"), "1.2.3.4");
            AssertResult(sample.Run<ProductFilesPassVersionChecks>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "(v2.0.0.0) does not meet the min, max");
        }

        [Fact]
        public void ProductFilesPassDateTimeChecksNeedsTheUpdateNoOlderThanTheBackup()
        {
            SamplePatch sample = new SamplePatch();
            TestSupport.WriteDll(sample.Backup, "1.2.0.0");
            // The update must be no older than its backup: a backup dated yesterday passes, one
            // dated tomorrow fails.
            File.SetLastWriteTime(sample.Backup, DateTime.Now.AddDays(-1));
            AssertResult(sample.Run<ProductFilesPassDateTimeChecks>(), SPYGLASS_TESTRESULT_FLAGS.Success, "passes the DateTime check.");

            File.SetLastWriteTime(sample.Backup, DateTime.Now.AddDays(1));
            AssertResult(sample.Run<ProductFilesPassDateTimeChecks>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "fails the DateTime check!");
        }

        [Fact]
        public void VersionChecksAreAgainstValidFileTypesRejectsATextFile()
        {
            SamplePatch sample = new SamplePatch();
            AssertResult(sample.Run<VersionChecksAreAgainstValidFileTypes>(), SPYGLASS_TESTRESULT_FLAGS.Success, "App.dll is a valid file");

            // A .txt file is not a valid target for version checks and turns the whole result into
            // a failure.
            sample.Product.Files.Add(TestSupport.NewFile("readme.txt", sample.App.SourceFolder, "1.0.0.0", "1.0.0.0"));
            AssertResult(sample.Run<VersionChecksAreAgainstValidFileTypes>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "readme.txt is not a valid file");
        }

        [Fact]
        public void ValidateFilesInUpdatesFolderComparesEachUpdate()
        {
            SamplePatch sample = new SamplePatch();
            Directory.CreateDirectory(Path.GetDirectoryName(sample.Update));
            // Updates/App must hold a byte-identical copy of the source: identical passes, changed
            // fails the compare, missing fails as not found.
            File.Copy(sample.App.Source(), sample.Update);
            AssertResult(sample.Run<ValidateFilesInUpdatesFolder>(), SPYGLASS_TESTRESULT_FLAGS.Success, "passes the binary compare.");

            File.WriteAllText(sample.Update, "changed");
            AssertResult(sample.Run<ValidateFilesInUpdatesFolder>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "fails the binary compare.");

            File.Delete(sample.Update);
            AssertResult(sample.Run<ValidateFilesInUpdatesFolder>(), SPYGLASS_TESTRESULT_FLAGS.Failure, "is not found in the updates folder.");
        }

        [Fact]
        public void SpyglassReportWritesItsCountsUnderTheStylesheet()
        {
            SamplePatch sample = new SamplePatch();
            // Run leaves a PatchManifest.xml in the root for the context to read; the report's
            // PatchName of Sample comes from there.
            sample.Run<IsApplicableToTargetMachine>();
            SpyglassReport report = new SpyglassReport(new SpyglassTestContext(sample.Root));
            report.TestResults.Add(new TestResult("passed", SPYGLASS_TESTRESULT_FLAGS.Success));
            report.TestResults.Add(new TestResult("failed", SPYGLASS_TESTRESULT_FLAGS.Failure));
            report.TestResults.Add(new TestResult("warned", SPYGLASS_TESTRESULT_FLAGS.Warning));
            // One result of each status, so each count attribute below must be 1.
            report.TestResults.Add(new TestResult("unrun", SPYGLASS_TESTRESULT_FLAGS.Null));
            string file = Path.Combine(sample.Root, "SpyglassReport.xml");

            report.WriteXML(file);

            Assert.StartsWith("<?xml-stylesheet type=\"text/xsl\"", File.ReadAllLines(file)[1]);
            XmlDocument document = new XmlDocument();
            document.Load(file);
            XmlElement root = document.DocumentElement;
            Assert.Equal(new[] { "1", "1", "1", "1", "Sample" }, new[] { root.GetAttribute("Successes"), root.GetAttribute("Failures"),
                root.GetAttribute("Warnings"), root.GetAttribute("Nulls"), root.GetAttribute("PatchName") });
            // Every added result is written, the Null one included.
            Assert.Equal(4, root.SelectNodes("TestResults/TestResult").Count);
        }

        [Fact]
        public void AddPreviousUpdatePathTakesOnlyAPatchFolder()
        {
            SamplePatch sample = new SamplePatch();
            sample.Run<IsApplicableToTargetMachine>();
            SpyglassTestContext context = new SpyglassTestContext(sample.Root);

            // A new empty folder is not taken; the sample root, which Run gave a
            // PatchManifest.xml, is, leaving exactly one path.
            context.AddPreviousUpdatePath(TestSupport.NewFolder());
            context.AddPreviousUpdatePath(sample.Root);

            Assert.Equal(new object[] { sample.Root }, context._alPreviousUpdatePaths.ToArray());
        }
    }

    [Collection("Registry")]
    public class SpyglassRegistryTests
    {
        [Fact]
        public void ReportRegistryValuesReportsTheTimberlineValues()
        {
            using (TimberlineRegistry timberline = new TimberlineRegistry())
            {
                // With an empty OfficeInstalls key the report still succeeds and shows
                // WorkstationSystemDirectory with an empty value.
                timberline.Key("OfficeInstalls");
                AssertDetail(new SamplePatch().Run<ReportRegistryValues>(), "[WorkstationSystemDirectory] = ");
                timberline.Key("General").SetValue("CDVersion", "16.2");
                // Once General holds CDVersion, the report shows it.
                AssertDetail(new SamplePatch().Run<ReportRegistryValues>(), "[CDVersion] = 16.2");
            }
        }

        [Fact]
        public void ReportAccountingConfigurationsReportsAnAccountingServer()
        {
            using (TimberlineRegistry timberline = new TimberlineRegistry())
            {
                // CurrentVersion is set to 9.9, and the matching 9.9 subkey holds InstallPath and
                // InstallType SERVER.
                timberline.Key(@"OfficeInstalls\Accounting").SetValue("CurrentVersion", "9.9");
                Microsoft.Win32.RegistryKey version = timberline.Key(@"OfficeInstalls\Accounting\9.9");
                version.SetValue("InstallPath", TestSupport.NewFolder());
                version.SetValue("InstallType", "SERVER");
                // Even with InstallType SERVER, the server answer stays False until General holds
                // a System Directory.
                AssertDetail(new SamplePatch().Run<ReportAccountingConfigurations>(), "Is this an Accounting Server machine (True/False)? False");
                timberline.Key("General").SetValue("System Directory", TestSupport.NewFolder());
                TestResult result = new SamplePatch().Run<ReportAccountingConfigurations>();
                AssertDetail(result, "Is Accounting Installed (True/False)? True");
                AssertDetail(result, "Is this an Accounting Server machine (True/False)? True");
                AssertDetail(result, "Is Accounting Client Installed (True/False)? False");
            }
        }

        private static void AssertDetail(TestResult result, string text)
        {
            // Unlike AssertResult, the status must be Success and the detail text must match
            // exactly.
            Assert.Equal(SPYGLASS_TESTRESULT_FLAGS.Success, result.eStatusFlags);
            Assert.Contains(result.Details.Cast<Detail>(), d => d.Text == text);
        }
    }
}
