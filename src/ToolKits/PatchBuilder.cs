/*
 * Loads the patch manifest PatchManifest.xml from the configured folder and optionally replaces
 * its suite build version, then writes it back. It can then copy each patch file from its sandbox
 * folder into the patch layout, run the max-version automator on the Files subfolder, and delete
 * detached key files. Each step is a private method that catches its own exceptions and returns a
 * bool. Build runs the next step only while every earlier one succeeded. The steps share the
 * folder in _sPath and the Patch loaded into _oPatch, so they can run only after Build has loaded
 * the manifest.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security;

using Sage.Install.SparrowSDK.Libraries;
using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.ToolKits;

namespace Sage.Install.SparrowSDK.ToolKits
{
    public class PatchBuilder
    {
        /// <summary>
        /// Folder that holds PatchManifest.xml; it also replaces the [ExecutingAssemblyPath] token
        /// in file source folders and is the parent of the Files folder given to the automator.
        /// </summary>
        private string _sPath;
        /// <summary>
        /// Null until Build loads the manifest; the private steps dereference it without checking.
        /// </summary>
        private Patch _oPatch;
        /// <summary>
        /// Null means the manifest's PatchSuiteBuild is left as loaded.
        /// </summary>
        private Version _vSuiteBuildVersion;
        private bool _bBuildFileStructure;
        private bool _bUpdateMaxVersions;

        public PatchBuilder()
        {
            // With the empty path, Path.Combine yields the bare name PatchManifest.xml, so Build
            // would look for it in the process's current directory.
            this.Initialize("", null, true, true);
        }

        public PatchBuilder(string sPath, Version vSuiteBuildVersion, bool bBuildFileStructure, bool bUpdateMaxVersions) {
            this.Initialize(sPath, vSuiteBuildVersion, bBuildFileStructure, bUpdateMaxVersions);
        }

        private void Initialize(string sPath, Version vSuiteBuildVersion, bool bBuildFileStructure, bool bUpdateMaxVersions)
        {
            _sPath = sPath;
            _bBuildFileStructure = bBuildFileStructure;
            _bUpdateMaxVersions = bUpdateMaxVersions;
            _vSuiteBuildVersion = vSuiteBuildVersion;
        }

        /// <summary>
        /// Returns true only when loading, the version update, the manifest write and every enabled
        /// step succeed; any exception, including a missing or unreadable manifest, is caught and
        /// reported as false.
        /// </summary>
        public bool Build(){

            bool bAllOK = false;
            
            try
            {
                Console.WriteLine("-------------------------------------------------------------");
                Console.WriteLine("Patch Build Started -----------------------------------------");
                Console.WriteLine("  Path to PMD: " + _sPath);
                Console.WriteLine("  Suite Build Version to write: " + _vSuiteBuildVersion);
                Console.WriteLine("  Build File/Folder Structure? " + _bBuildFileStructure.ToString());
                Console.WriteLine("  Update Max Versions? " + _bUpdateMaxVersions.ToString());
                Console.WriteLine("-------------------------------------------------------------");

                Console.WriteLine("Loading the PMD: " + Path.Combine(_sPath, "PatchManifest.xml"));
                _oPatch = Patch.LoadXML(Path.Combine(_sPath, "PatchManifest.xml"));
                Console.WriteLine("Patch Name = " + _oPatch.Name);

                bAllOK = this.UpdateSuiteBuildVersion(_vSuiteBuildVersion);

                if (bAllOK)
                {
                    // The manifest is written even when no version was given, because
                    // UpdateSuiteBuildVersion still returns true in that case; later steps change
                    // files on disk, not _oPatch, and nothing rewrites the manifest after them.
                    _oPatch.WriteXML(Path.Combine(_sPath, "PatchManifest.xml"));
                    Console.WriteLine("Writing the updated PMD: " + Path.Combine(_sPath, "PatchManifest.xml"));
                }


                if (bAllOK && _bBuildFileStructure)
                {
                    // bAllOK is already true here, so &= acts as a plain assignment of the step's
                    // result.
                    bAllOK &= this.BuildFileStructure();
                }

                if (bAllOK && _bUpdateMaxVersions)
                {
                    bAllOK &= this.UpdateMaxVersions();
                }
                // Check for detached key files
                if (bAllOK)
                {
                    // This step runs whatever the two option flags are, and it runs after the file
                    // copy, so a copied key file is then removed.
                    bAllOK &= this.RemoveDetachedKeyFiles();
                }

                Console.WriteLine("Patch Build Complete ----------------------------------------");
                Console.WriteLine("-------------------------------------------------------------");
            }
            catch (Exception ex)
            {
                // Write adds no newline, so a following message lands on the same line of standard
                // error.
                Console.Error.Write("ERROR: " + ex.Message);
                bAllOK = false;
            }

            return bAllOK;
        }



        /// <summary>
        /// Copies each product file from its sandbox folder into its resolved source folder,
        /// overwriting existing copies; a failure stops the loop and leaves files already copied in
        /// place.
        /// </summary>
        private bool BuildFileStructure()
        {
            bool bAllOK = false;

            try
            {
                Console.WriteLine("Building patch file structure based on PMD");

                string sSourceFile;
                string sTargetFile;
                string sSandboxFolder;
                string sSourceFolder;

                foreach (Product oProduct in _oPatch.Products)
                {
                    Console.WriteLine("Iterating through Product: " + oProduct.Name);
                    foreach (PatchFile oPatchFile in oProduct.Files)
                    {
                        sSandboxFolder = oPatchFile.SandboxFolder;
                        // Example: SourceFolder "[ExecutingAssemblyPath]Files\App" with _sPath
                        // "C:\Patch" becomes "C:\Patch\Files\App"; SandboxFolder is used as
                        // written.
                        sSourceFolder = oPatchFile.SourceFolder.Replace("[ExecutingAssemblyPath]", _sPath + "\\");

                        sSourceFile = Path.Combine(sSandboxFolder, oPatchFile.SourceFile);
                        sTargetFile = Path.Combine(sSourceFolder, oPatchFile.SourceFile);

                        // The target folder is created even when the sandbox file turns out to be
                        // missing.
                        if (!Directory.Exists(sSourceFolder))
                        {
                            Directory.CreateDirectory(sSourceFolder);
                        }

                        // A missing sandbox file is skipped without a message and does not make
                        // the step fail.
                        if (File.Exists(sSourceFile))
                        {
                            Console.WriteLine("Copying file: " + sTargetFile);
                            File.Copy(sSourceFile, sTargetFile, true);
                            ///////////////////////////////////////////
                            ///// For country specific versions ///////
                            ///////////////////////////////////////////
                            if (oPatchFile.IsCountrySpecific)
                            {
                                Console.WriteLine("Performing country specific copies...");

                                // Country copies are tried only when the main file was copied; the
                                // sandbox subfolders use a hyphen ("en-aus", "en-can") while the
                                // target subfolders use an underscore ("en_aus", "en_can").
                                sSourceFile = Path.Combine(Path.Combine(sSandboxFolder, "en-aus"), oPatchFile.SourceFile);
                                sTargetFile = Path.Combine(Path.Combine(sSourceFolder, "en_aus"), oPatchFile.SourceFile);
                                // A missing country variant is skipped, and its target folder is
                                // then not created.
                                if (File.Exists(sSourceFile))
                                {
                                    if (!Directory.Exists(Path.Combine(sSourceFolder, "en_aus")))
                                    {
                                        Directory.CreateDirectory(Path.Combine(sSourceFolder, "en_aus"));
                                    }

                                    Console.WriteLine("Copying Australian version: " + sTargetFile);
                                    File.Copy(sSourceFile, sTargetFile, true);
                                }
                                sSourceFile = Path.Combine(Path.Combine(sSandboxFolder, "en-can"), oPatchFile.SourceFile);
                                sTargetFile = Path.Combine(Path.Combine(sSourceFolder, "en_can"), oPatchFile.SourceFile);
                                if (File.Exists(sSourceFile))
                                {
                                    if (!Directory.Exists(Path.Combine(sSourceFolder, "en_can")))
                                    {
                                        Directory.CreateDirectory(Path.Combine(sSourceFolder, "en_can"));
                                    }

                                    Console.WriteLine("Copying Canadian version: " + sTargetFile);
                                    File.Copy(sSourceFile, sTargetFile, true);
                                }
                            }


                        }
                    }
                }

                bAllOK = true;
            }
            catch (Exception ex)
            {
                Console.Error.Write("ERROR:  Failed creating patch file structure.  Exception = " + ex.Message);
            }

            return bAllOK;
        }


        /// <summary>
        /// Sets PatchSuiteBuild on the loaded patch only; persisting it is left to Build's WriteXML
        /// call.
        /// </summary>
        private bool UpdateSuiteBuildVersion(Version vVersion)
        {
            bool bAllOK = false;

            try
            {
                if (vVersion != null)
                {
                    // Logs the value being replaced, read before the assignment below.
                    Console.WriteLine("Writing Suite Build Version: " + _oPatch.PatchSuiteBuild);
                    _oPatch.PatchSuiteBuild = vVersion.ToString();
                }
                else
                {
                    Console.WriteLine("Skipping update of suite Build version.");
                }

                bAllOK = true;
            }
            catch (Exception ex)
            {
                Console.Error.Write("ERROR:  Failed writing suite build version: " + _oPatch.PatchSuiteBuild + ".  Exception = " + ex.Message);
            }

            return bAllOK;
        }

        /// <summary>
        /// Hands the work to PMDVersionAutomator with the manifest's path and the Files subfolder
        /// under _sPath rather than the in-memory _oPatch; the automator's own result becomes this
        /// step's result.
        /// </summary>
        private bool UpdateMaxVersions()
        {
            bool bAllOK = false;

            try
            {
                Console.WriteLine("Updating Max Versions using PMD Version Automator toolkit.");
                PMDVersionAutomator automator = new PMDVersionAutomator(VERSIONING_ACTION.SET_MAX_BY_SOURCE_UPDATE, VERSIONING_METHOD.SET_MAX_EQUALS_MINUS_ONE, Path.Combine(this._sPath, "PatchManifest.xml"), "", Path.Combine(this._sPath, "Files"), "");
                bAllOK = automator.Execute();
                if (bAllOK)
                {
                    Console.WriteLine("Successfully updated max versions.");
                }
                else
                {
                    Console.WriteLine("Failed updating max versions.");
                }
            }
            catch (Exception ex)
            {
                Console.Error.Write("ERROR:  Failed updating max versions.  Exception = " + ex.Message);
            }

            return bAllOK;
        }

        // -----------------------------------------------------------------
        // PRIVATE:  RemoveDetachedKeyFiles()
        // -----------------------------------------------------------------
        private bool RemoveDetachedKeyFiles()
        {
            // For every product marked DetachedKeyFile, deletes each of its files whose SourceFile
            // matches the product's KeyFile ignoring case, from the same resolved folder
            // BuildFileStructure copies into; products not so marked keep their key files.
            bool bAllOK = false;

            try
            {
                Console.WriteLine("Deleting detached key files.");
                string sFolder;
                string sSourceFile;
                foreach (Product oProduct in this._oPatch.Products)
                {
                    if (oProduct.DetachedKeyFile == true)
                    {
                        foreach (PatchFile oFile in oProduct.Files)
                        {
                            // A null SourceFile or KeyFile throws here, which the catch below
                            // turns into a false result.
                            if (oFile.SourceFile.ToLower() == oProduct.KeyFile.ToLower())
                            {
                                sFolder = oFile.SourceFolder.Replace("[ExecutingAssemblyPath]", this._sPath + "\\");
                                sSourceFile = Path.Combine(sFolder, oFile.SourceFile);
                                Console.WriteLine("Deleting detached key file: " + oFile.SourceFile);
                                // File.Delete does not throw when the file is already absent, so
                                // running the build twice is harmless for this step.
                                File.Delete(sSourceFile);
                            }
                        }
                    }
                }
                bAllOK = true;
            }
            catch (Exception ex)
            {
                Console.Error.Write("ERROR:  Failed removing detached key files.  Exception = " + ex.Message);
            }

            return bAllOK;
        }

        /// <summary>
        /// The setter keeps the old path when the new value names a folder that does not exist,
        /// without reporting it; the constructors store the path unchecked.
        /// </summary>
        public string PathToPMD
        {
            get 
            {
                return _sPath;
            }

            set 
            {
                if (Directory.Exists(value))
                {
                    _sPath = value;
                }

            }
        }

        /// <summary>
        /// Assign null to have Build skip the suite build version update.
        /// </summary>
        public Version vSuiteBuildVersion
        {
            get
            {
                return _vSuiteBuildVersion;
            }

            set
            {
                _vSuiteBuildVersion = value;
            }
        }
    }
}
