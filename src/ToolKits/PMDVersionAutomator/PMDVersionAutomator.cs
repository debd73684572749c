/*
 * Rewrites the maximum versions recorded in a patch manifest (the source PMD) from the actual
 * versions of built files. Execute picks a versioning action that decides where those versions
 * come from: every file under the source or secondary update folder, or the files a secondary
 * manifest lists, gathered as FileAndVersion entries. SetMaxVersions then loads the source
 * manifest and matches each entry by file name against every product's patch files. It sets
 * MaxVersion either to the file's version or to the version just below it, then writes the
 * manifest back to the same path. Paths and options are set by Initialize or the properties before
 * Execute runs, and a missing or unreadable manifest makes the run return false rather than throw.
 */
using System;
using System.Collections;
using FileAndVersion = Sage.Install.SparrowSDK.Libraries.StdLib.FileAndVersion;
using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits
{
    public class PMDVersionAutomator
    {
        /// <summary>
        /// Manifest that is read and then overwritten. It is set only through SourcePMD, which
        /// accepts a path only if the file existed at assignment time.
        /// </summary>
        private string      _sSourcePMD   = "";
        private string      _sSourceUpdateFolder   = "";

        /// <summary>
        /// Used only by SET_MAX_BY_SECONDARY_PMD as a list of files to read versions from; this
        /// manifest is never written.
        /// </summary>
        private string      _sSecondaryPMD = "";
        private string      _sSecondaryUpdateFolder = "";

        private Patch       _SourcePatch=null;
        private Patch       _SecondaryPatch=null;

        private VERSIONING_ACTION   _eVersioningAction = VERSIONING_ACTION.SET_MAX_BY_SOURCE_UPDATE;
        private VERSIONING_METHOD   _eVersioningMethod = VERSIONING_METHOD.SET_MAX_EQUALS_MINUS_ONE;

        private bool                _bApply = false;

        /// <summary>
        /// Empty Constructor with Default Values
        /// </summary>
        public PMDVersionAutomator()
        {
            // The relative path "localdir\PatchManifest.xml" resolves against the current
            // directory and, like any PMD path, is kept only if the file exists. The empty
            // secondary folder makes Path.Combine yield plain "PatchManifest.xml" for the
            // secondary manifest.
            this.Initialize(VERSIONING_ACTION.SET_MAX_BY_SOURCE_UPDATE, VERSIONING_METHOD.SET_MAX_EQUALS_MINUS_ONE, @"localdir\PatchManifest.xml", "", "localdir", "");
        }

        /// <summary>
        /// Full Constructor with Parameters for Initialization
        /// </summary>
        /// <param name="VersioningAction"></param>
        /// <param name="VersioningMethod"></param>
        /// <param name="SourcePMD"></param>
        /// <param name="SecondaryPMD"></param>
        /// <param name="SourceUpdateFolder"></param>
        /// <param name="SecondaryUpdateFolder"></param>
        public PMDVersionAutomator(VERSIONING_ACTION VersioningAction, VERSIONING_METHOD VersioningMethod, string SourcePMD, string SecondaryPMD, string SourceUpdateFolder, string SecondaryUpdateFolder)
        {
            this.Initialize(VersioningAction, VersioningMethod, SourcePMD, SecondaryPMD, SourceUpdateFolder, SecondaryUpdateFolder);
        }

        /// <summary>
        /// Can be called again to reconfigure, and it clears any loaded patches. Folder paths are
        /// stored directly, without the existence check the properties apply, while the PMD paths
        /// go through their setters.
        /// </summary>
        public void Initialize(VERSIONING_ACTION VersioningAction, VERSIONING_METHOD VersioningMethod, string SourcePMD, string SecondaryPMD, string SourceUpdateFolder, string SecondaryUpdateFolder)
        {
            this._bApply = false;

            this._sSourceUpdateFolder = SourceUpdateFolder;
            this._sSecondaryUpdateFolder = SecondaryUpdateFolder;
            // An empty PMD path defaults to PatchManifest.xml inside the matching update folder,
            // e.g. folder "C:\Build\Update" gives "C:\Build\Update\PatchManifest.xml".
            if (SourcePMD == "")
            {
                // The SourcePMD setter ignores a path whose file does not exist. On a fresh
                // instance the field then stays "", and on a reused instance it keeps the previous
                // path.
                this.SourcePMD = System.IO.Path.Combine(SourceUpdateFolder, "PatchManifest.xml");
            }
            else
            {
                this.SourcePMD = SourcePMD;
            }
            if (SecondaryPMD == "")
            {
                this.SecondaryPMD = System.IO.Path.Combine(SecondaryUpdateFolder, "PatchManifest.xml");
            }
            else
            {
                this.SecondaryPMD = SecondaryPMD;
            }

            this._SourcePatch = null;
            this._SecondaryPatch = null;
            this._eVersioningAction = VersioningAction;
            this._eVersioningMethod = VersioningMethod;
        }

        /// <summary>
        /// Executes the PMD Versioning Based on the Settings PMD Version Settings
        /// </summary>
        /// <returns></returns>
        public bool Execute()
        {
            // Actions without a case, such as SET_MAX_BY_DEFAULT, leave the manifest alone and
            // report success.
            bool result = true;
            switch (this._eVersioningAction)
            {
                case VERSIONING_ACTION.SET_MAX_BY_SOURCE_UPDATE:
                    Console.WriteLine("   Setting Max Versions by Source Update.");
                    result = result && SetMaxVersionsBySourceUpdateFolder();
                    break;
                case VERSIONING_ACTION.SET_MAX_BY_SECONDARY_UPDATE:
                    Console.WriteLine("   Setting Max Versions by Secondary Update.");
                    result = result && SetMaxVersionsBySecondaryUpdateFolder();
                    break;
                case VERSIONING_ACTION.SET_MAX_BY_SECONDARY_PMD:
                    Console.WriteLine("   Setting Max Versions by Secondary PMD.");
                    result = result && SetMaxVersionsBySecondaryPMD();
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Steps through the Source directory and performs maximum versioning based on the contents of the PMD
        /// </summary>
        /// <returns></returns>
        private bool SetMaxVersionsBySourceUpdateFolder()
        {
            // An empty folder path is the only case reported as failure here. A non-empty folder
            // that does not exist yields an empty file list, and SetMaxVersions still loads and
            // writes back the manifest without changing any version.
            if (this.SourceUpdateFolder == "")
            {
                return false;
            }
            return this.SetMaxVersions( GetFileVersionsFromFolder( this.SourceUpdateFolder ) );
        }

        /// <summary>
        /// Steps through the Secondary Update directory and performs maximum versioning of the Source PMD
        /// </summary>
        /// <returns></returns>
        private bool SetMaxVersionsBySecondaryUpdateFolder()
        {
            if (this.SecondaryUpdateFolder == "")
            {
                return false;
            }
            return this.SetMaxVersions( GetFileVersionsFromFolder( this.SecondaryUpdateFolder ) );
        }

        /// <summary>
        /// Steps through the files the Secondary PMD lists and performs maximum versioning of the Source PMD
        /// </summary>
        /// <returns></returns>
        private bool SetMaxVersionsBySecondaryPMD()
        {
            // The secondary manifest serves only as a list of file locations; its own version
            // fields are not consulted.
            this._SecondaryPatch = this.RetrievePatchFromPMD( this.SecondaryPMD );
            if (this._SecondaryPatch == null)
            {
                return false;
            }
            return this.SetMaxVersions( GetFileVersionsFromPMD( this._SecondaryPatch ) );
        }

        /// <summary>
        /// Sets the max versions of the Source PMD's files from the given file versions and writes it back
        /// </summary>
        /// <param name="avFiles">The FileAndVersion of each file to version by</param>
        /// <returns></returns>
        private bool SetMaxVersions( ArrayList avFiles )
        {
            // Loaded fresh on every call, so changes saved by an earlier Execute are picked up
            // from disk.
            Patch p             = this.RetrievePatchFromPMD( this.SourcePMD );
            Version rev;
            if( p == null )
            {
                return false;
            }
            foreach( Product product in p.Products)
            {
                Console.WriteLine("   Iterating through Product: " + product.Name);
                foreach( PatchFile pfile in product.Files )
                {
                    Console.WriteLine("     Examining File: " + pfile.SourceFile);
                    foreach( FileAndVersion fav in avFiles )
                    {
                        // Only the file-name part of the found file is compared, ignoring case, so
                        // a match requires SourceFile to be a bare name such as "app.dll". Every
                        // patch file with that name, in any product, is updated. When avFiles
                        // holds several files of that name, the last match that has a version
                        // decides the result.
                        if( System.IO.Path.GetFileName( fav.FileName ).ToLower() == pfile.SourceFile.ToLower() )
                        {
                            rev = null;
                            // Three cases are left untouched: a found file with no version, any
                            // file whose name starts with "interop", and a file whose MaxVersion
                            // already equals its MinVersion.
                            if( fav.FileVersion != null 
                                && !pfile.SourceFile.ToLower().StartsWith("interop")
                                && pfile.MaxVersion != pfile.MinVersion)
                            {
                                try
                                {
                                    rev = fav.FileVersion;
                                    Console.WriteLine( fav.FileName + " -> " + rev.ToString() );
                                    switch( this._eVersioningMethod )
                                    {
                                        case VERSIONING_METHOD.SET_MAX_EQUALS:
                                            pfile.MaxVersion = fav.FileVersionString;
                                            break;
                                        case VERSIONING_METHOD.SET_MAX_EQUALS_MINUS_ONE:
                                        default:
                                            // A detached key file keeps its exact version even
                                            // under the minus-one method. It is recognised by
                                            // comparing the product's KeyFile with TargetFile,
                                            // ignoring case.
                                            if( product.DetachedKeyFile && 
                                                product.KeyFile.ToUpper() == pfile.TargetFile.ToUpper() )
                                            {
                                                pfile.MaxVersion = fav.FileVersionString;
                                            }
                                            else if( rev != null )
                                            {
                                                if( rev.Revision > 0 )
                                                {
                                                    rev = new Version( rev.Major, rev.Minor, rev.Build, rev.Revision - 1);
                                                }
                                                else if( rev.Build > 0 && rev.Revision == 0 )
                                                {
                                                    rev = new Version( rev.Major, rev.Minor, rev.Build - 1, 9999);
                                                }
                                                else if( rev.Minor > 0 && rev.Build == 0 && rev.Revision == 0 )
                                                {
                                                    rev = new Version( rev.Major, rev.Minor - 1, 9999, 9999);
                                                }
                                                pfile.MaxVersion = rev.ToString();
                                            }
                                            else
                                            {
                                                pfile.MaxVersion = "";
                                            }
                                            break;
                                    }
                                }
                                catch
                                {
                                    // Any exception ends the run before WriteXML, so all in-memory
                                    // edits are discarded and the manifest on disk is left as it
                                    // was.
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            // Writes to the same path the manifest was read from.
            p.WriteXML( this.SourcePMD );
            return true;
        }

        private ArrayList GetFileVersionsFromFolder(string FolderToCheck)
        {
            ArrayList result = new ArrayList();
            // A missing folder returns an empty list rather than failing; otherwise every
            // subdirectory is visited recursively.
            if( System.IO.Directory.Exists( FolderToCheck ) )
            {
                foreach( string fn in System.IO.Directory.GetFiles(FolderToCheck) )
                {
                    FileAndVersion fav = new FileAndVersion( fn );
                    // Inserting at index 0 builds the list back to front, and the recursion below
                    // puts subfolder entries ahead of this folder's own files. Because
                    // SetMaxVersions lets the last match win, a file directly in the top folder
                    // that has a version overrides a same-named file deeper down.
                    result.Insert(0, fav);
                }
                foreach( string folder in System.IO.Directory.GetDirectories(FolderToCheck) )
                {
                    ArrayList subFolder = this.GetFileVersionsFromFolder( folder );
                    foreach( FileAndVersion fav in subFolder )
                    {
                        result.Insert(0, fav);
                    }
                }
            }

            return result;
        }

        private ArrayList GetFileVersionsFromPMD(Patch patch)
        {
            ArrayList result = new ArrayList();
            foreach( Product product in patch.Products )
            {
                foreach( PatchFile pfile in product.Files )
                {
                    // Each file's location comes from its Source() path passed through
                    // StrMan.ExpVar. There is one entry per listed file, duplicates included.
                    result.Add( new FileAndVersion( StrMan.ExpVar( pfile.Source() ) ) );
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieves the PMD from the patch
        /// </summary>
        /// <param name="PathToPMD"></param>
        /// <returns></returns>
        private Patch RetrievePatchFromPath(string PathToPMD)
        {
            Patch result = null;
            try
            {
                // Takes a folder rather than a file and looks for PatchManifest.xml directly
                // inside it. A missing folder or any load failure returns null.
                if( System.IO.Directory.Exists(PathToPMD) )
                {
                    string fqfname = System.IO.Path.Combine(PathToPMD, "PatchManifest.xml");
                    result = this.RetrievePatchFromPMD( fqfname );
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }

        private Patch RetrievePatchFromPMD(string FullyQualifiedPMDFilename)
        {
            Patch result = null;
            try
            {
                // Both an absent file and an exception from Patch.LoadXML come back as null, and
                // the callers turn that into a false result.
                if( System.IO.File.Exists(FullyQualifiedPMDFilename) )
                {
                    result = Patch.LoadXML(FullyQualifiedPMDFilename);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }

        // PROPERTIES

        public string SourceUpdateFolder
        {
            set
            {
                // Null clears the path. A folder that does not exist is ignored with no error, and
                // the previous value stays.
                if( value == null )
                {
                    this._sSourceUpdateFolder = "";
                    return;
                }
                if (System.IO.Directory.Exists(value))
                {
                    this._sSourceUpdateFolder = value;
                }
            }
            get
            {
                return this._sSourceUpdateFolder;
            }
        }

        public string SourcePMD
        {
            set
            {
                // Same rule for files: null gives "", and a path to a missing file leaves the old
                // path in place.
                if( value == null )
                {
                    this._sSourcePMD = "";
                    return;
                }
                if (System.IO.File.Exists(value))
                {
                    this._sSourcePMD = value;
                }
            }
            get
            {
                return this._sSourcePMD;
            }
        }

        public string SecondaryPMD
        {
            set
            {
                if( value == null )
                {
                    this._sSecondaryPMD = "";
                    return;
                }
                if (System.IO.File.Exists(value))
                {
                    this._sSecondaryPMD = value;
                }
            }
            get
            {
                return this._sSecondaryPMD;
            }
        }

        public string SecondaryUpdateFolder
        {
            set
            {
                if( value == null )
                {
                    this._sSecondaryUpdateFolder = "";
                    return;
                }
                if (System.IO.Directory.Exists(value))
                {
                    this._sSecondaryUpdateFolder = value;
                }
            }
            get
            {
                return this._sSecondaryUpdateFolder;
            }
        }

        public bool Apply
        {
            get
            {
                return this._bApply;
            }
            set
            {
                this._bApply = value;
            }
        }

        /// <summary>
        /// Typed access to the action; the string property VersioningAction below maps names onto
        /// the same field.
        /// </summary>
        public VERSIONING_ACTION VERSIONINGACTION
        {
            get
            {
                return this._eVersioningAction;
            }
            set
            {
                this._eVersioningAction = value;
            }
        }

        public VERSIONING_METHOD VERSIONINGMETHOD
        {
            get
            {
                return this._eVersioningMethod;
            }
            set
            {
                this._eVersioningMethod = value;
            }
        }

        public string VersioningAction
        {
            set
            {
                // Names are matched exactly, and unknown text leaves the current action unchanged
                // rather than resetting it.
                switch( value )
                {
                    case "SET_MAX_BY_DEFAULT":
                        this._eVersioningAction = VERSIONING_ACTION.SET_MAX_BY_DEFAULT;
                        break;
                    case "SET_MAX_BY_SOURCE_UPDATE":
                        this._eVersioningAction = VERSIONING_ACTION.SET_MAX_BY_SOURCE_UPDATE;
                        break;
                    case "SET_MAX_BY_SECONDARY_UPDATE":
                        this._eVersioningAction = VERSIONING_ACTION.SET_MAX_BY_SECONDARY_UPDATE;
                        break;
                    case "SET_MAX_BY_SECONDARY_PMD":
                        this._eVersioningAction = VERSIONING_ACTION.SET_MAX_BY_SECONDARY_PMD;
                        break;
                    default:
                        break;
                }
            }
            get
            {
                string result = "";
                // Values other than the three named actions read back as "SET_MAX_BY_DEFAULT".
                switch (this._eVersioningAction)
                {
                    case VERSIONING_ACTION.SET_MAX_BY_SOURCE_UPDATE:
                        result = "SET_MAX_BY_SOURCE_UPDATE";
                        break;
                    case VERSIONING_ACTION.SET_MAX_BY_SECONDARY_UPDATE:
                        result = "SET_MAX_BY_SECONDARY_UPDATE";
                        break;
                    case VERSIONING_ACTION.SET_MAX_BY_SECONDARY_PMD:
                        result = "SET_MAX_BY_SECONDARY_PMD";
                        break;
                    case VERSIONING_ACTION.SET_MAX_BY_DEFAULT:
                    default:
                        result = "SET_MAX_BY_DEFAULT";
                        break;
                }
                return result;
            }
        }

        public string VersioningMethod
        {
            set
            {
                // Unknown text is ignored and the current method is kept.
                switch( value )
                {
                	case "SET_MAX_EQUALS":
                        this._eVersioningMethod = VERSIONING_METHOD.SET_MAX_EQUALS;
                        break;
                	case "SET_MAX_EQUALS_MINUS_ONE":
                        this._eVersioningMethod = VERSIONING_METHOD.SET_MAX_EQUALS_MINUS_ONE;
                        break;
                    default:
                        break;
                }
            }
            get
            {
                string result = "";
                // Anything other than SET_MAX_EQUALS reads back as "SET_MAX_EQUALS_MINUS_ONE",
                // which matches how SetMaxVersions treats unlisted methods in its default branch.
                switch (this._eVersioningMethod)
                {
                    case VERSIONING_METHOD.SET_MAX_EQUALS:
                        result = "SET_MAX_EQUALS";
                        break;
                    case VERSIONING_METHOD.SET_MAX_EQUALS_MINUS_ONE:
                    default:
                        result = "SET_MAX_EQUALS_MINUS_ONE";
                        break;
                }
                return result;
            }
        }
    }
}
