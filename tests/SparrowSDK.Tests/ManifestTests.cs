/*
 * Round-trips a sample patch manifest through Patch.LoadXML and WriteXML, checks the errors raised
 * for unreadable or unwritable manifests, checks Patch.IsProcessRunning against a live process,
 * and checks how StrMan.ExpVar expands bracketed variables. AssertSample is the shared oracle: it
 * runs on the parsed sample and again on the file WriteXML produced, so any field lost in writing
 * fails the same assertions. The registry-backed ExpVar test shares the "Registry" collection with
 * the other registry tests.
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
    public class ManifestTests
    {
        /// <summary>
        /// The sample sets at least one element of each collection AssertSample reads: both SCC
        /// kinds, a stage, a banned process, an external action, a process, a registry action and
        /// two products, the second with an empty ProductManifestVersion and DetachedKeyFile set.
        /// </summary>
        private const string Manifest = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Patch Name=""Sample"" PatchID=""P1"" PatchVersion=""2.0"" PatchSuiteBuild=""1.0.0.0"" AssociatedApplications=""Accounting"">
  <SCC>
    <TFS Name=""tfs"" TFSPath=""$/Sample"" SandboxPath=""/src"" Behavior=""Get"" />
    <StarTeam Name=""st"" Server=""starteam"" Project=""Sample"" View=""Main"" Behavior=""Label"" />
  </SCC>
  <StageOrder><PatchStage Stage=""Install"" Level=""1"" Product=""Accounting"" Key=""key"" /></StageOrder>
  <BannedProcesses><BannedProcess Name=""banned"" /></BannedProcesses>
  <ExternalActions><ExternalAction Name=""readme"" ActionType=""OPEN_WEBPAGE"" File=""[ExecutingAssemblyPath]/readme.htm"" Wait=""false"" /></ExternalActions>
  <Processes><Process Name=""worker"" Stop=""true"" ReStart=""false"" /></Processes>
  <RegistryActions><RegistryAction Name=""reg"" BaseKey=""HKEY_LOCAL_MACHINE"" SubKey=""Software\Sample"" ValueName=""Path"" ValueData=""C:\Sample"" Action=""set_data"" /></RegistryActions>
  <Products>
    <Product Name=""Accounting"" ProductManifestVersion=""2.0"" KeyFile=""App.dll"" DetachedKeyFile=""false"">
      <Scripts><Script Name=""post.sql"" /></Scripts>
      <Files>
        <File SourceFile=""App.dll"" SourceFolder=""[ExecutingAssemblyPath]/Files"" TargetFile=""App.dll"" TargetFolder=""/opt/app"" MinVersion=""1.0.0.0"" MaxVersion=""1.2.3.3"">
          <Notes>main assembly</Notes>
          <SourceType>LOCAL</SourceType>
        </File>
      </Files>
    </Product>
    <Product Name=""Estimating"" ProductManifestVersion="""" KeyFile=""Est.exe"" DetachedKeyFile=""true"" />
  </Products>
</Patch>";

        private static void AssertSample(Patch patch)
        {
            Assert.Equal("Sample", patch.Name);
            Assert.Equal("2.0", patch.PatchVersion);
            // SCC keeps its children in document order and in their own types, so index 0 must
            // cast to TFS and index 1 to StarTeam.
            Assert.Equal(new[] { "tfs", "st" }, new[] { ((TFS)patch.SCC[0]).Name, ((StarTeam)patch.SCC[1]).Name });
            Assert.Equal(SCC_BEHAVIOR.Label, ((StarTeam)patch.SCC[1]).Behavior);
            Assert.Equal("Install", ((PatchStage)patch.StageOrder[0]).Stage);
            Assert.Equal("banned", ((BannedProcess)patch.BannedProcesses[0]).Name);
            Assert.Equal(EXTERNALACTION_TYPE.OPEN_WEBPAGE, ((ExternalAction)patch.ExternalActions[0]).ActionType);
            Assert.True(((Process)patch.Processes[0]).Stop);
            RegistryAction reg = (RegistryAction)patch.RegistryActions[0];
            // The backslash in ValueData and the lower-case action text must come through loading
            // unchanged.
            Assert.Equal(new[] { "HKEY_LOCAL_MACHINE", @"C:\Sample", "set_data" }, new[] { reg.BaseKey, reg.ValueData, reg.Action });
            Assert.Equal(2, patch.Products.Count);
            Product accounting = (Product)patch.Products[0];
            Assert.Equal("post.sql", ((Script)accounting.Scripts[0]).Name);
            PatchFile file = (PatchFile)accounting.Files[0];
            Assert.Equal(new[] { "App.dll", "1.2.3.3", "main assembly" }, new[] { file.SourceFile, file.MaxVersion, file.Notes });
            Assert.Equal(PF_SOURCE_TYPE.LOCAL, file.SourceType);
            Assert.True(((Product)patch.Products[1]).DetachedKeyFile);
        }

        [Fact]
        public void LoadXmlReadsAManifestAndWriteXmlWritesItBackWithTheStylesheet()
        {
            string folder = TestSupport.NewFolder();
            string source = Path.Combine(folder, "PatchManifest.xml");
            File.WriteAllText(source, Manifest);

            Patch patch = Patch.LoadXML(source);
            AssertSample(patch);

            string written = Path.Combine(folder, "Written.xml");
            patch.WriteXML(written);
            // Index 1 is the line after the XML declaration, so WriteXML must put the stylesheet
            // instruction right there for PatchManifest.xsl to apply.
            Assert.Equal(@"<?xml-stylesheet type=""text/xsl"" href=""PatchManifest.xsl""?>", File.ReadAllLines(written)[1]);
            AssertSample(Patch.LoadXML(written));
        }

        [Fact]
        public void LoadXmlOfAMalformedManifestFailsNamingTheFile()
        {
            string file = Path.Combine(TestSupport.NewFolder(), "PatchManifest.xml");
            // The Patch and Products elements are never closed, so parsing fails.
            File.WriteAllText(file, "<Patch Name=\"broken\"><Products>");

            ApplicationException ex = Assert.Throws<ApplicationException>(() => Patch.LoadXML(file));
            Assert.Equal(string.Format(Errors.FAILURE_PATCHMANIFEST_READING, file), ex.Message);
            Assert.Contains(file, ex.Message);
            // Opening with FileShare.None throws if any handle to the file is still open, so this
            // passes only if the failed load released the file.
            new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void WriteXmlThatFailsKeepsTheExistingManifest()
        {
            string file = Path.Combine(TestSupport.NewFolder(), "PatchManifest.xml");
            File.WriteAllText(file, Manifest);
            Patch patch = Patch.LoadXML(file);
            ((Product)patch.Products[0]).Files.Add(new PatchFile());

            // The PatchFile with nothing set, added above, makes this write fail, and the test
            // expects an ApplicationException naming the target file.
            ApplicationException ex = Assert.Throws<ApplicationException>(() => patch.WriteXML(file));
            Assert.Equal(string.Format(Errors.FAILURE_PATCHMANIFEST_WRITING, file), ex.Message);
            // The file on disk must still read back as the untouched sample after the failed
            // write.
            AssertSample(Patch.LoadXML(file));
        }

        [Fact]
        public void IsProcessRunningWhileABannedProcessRuns()
        {
            string name;
            // The out name is what BannedProcess.IsRunning will look up through
            // GetProcessesByName.
            System.Diagnostics.Process process = TestSupport.StartUniqueProcess(out name);
            Patch patch = new Patch();
            patch.BannedProcesses.Add(new BannedProcess { Name = name });
            try
            {
                Assert.True(patch.IsProcessRunning());
            }
            finally
            {
                // Kill runs in finally so a failed assertion does not leave the process behind;
                // WaitForExit makes sure it is gone before the check below expects false.
                process.Kill();
                process.WaitForExit();
            }
            Assert.False(patch.IsProcessRunning());
        }
    }

    /// <summary>
    /// xUnit runs tests of one collection one after another, so this class never touches the
    /// registry at the same time as SpyglassRegistryTests.
    /// </summary>
    [Collection("Registry")]
    public class StrManTests
    {
        [Fact]
        public void ExpVarExpandsTheExecutingAssemblyPathAndRegistryVariables()
        {
            Assert.Equal(StdLib.ExecutingAssemblyPath() + "/Files", StrMan.ExpVar("[ExecutingAssemblyPath]/Files"));
            // Only the variables ExpVar knows are replaced; an unknown bracketed name is left as
            // written.
            Assert.Equal("/opt/[Unknown]/plain", StrMan.ExpVar("/opt/[Unknown]/plain"));

            using (TimberlineRegistry timberline = new TimberlineRegistry())
            {
                timberline.Key("General").SetValue("CDVersion", "16.2");
                // CDVersion comes from the value written under General; EstimatingPath has no
                // value here, so ExpVar substitutes an empty string for it.
                Assert.Equal("cd-16.2-", StrMan.ExpVar("cd-[CDVersion]-[EstimatingPath]"));
            }
        }
    }
}
