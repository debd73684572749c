/*
 * Static helpers for building file system paths, copying and deleting files, starting external
 * processes, and reading and comparing file versions and contents. Several helpers catch failures
 * themselves and report them through return values such as an empty string, -1, false or null.
 * CopyFile and CleanFolderByExtension instead wrap errors in ApplicationException with a message
 * taken from the Errors resources. The nested FileAndVersion pairs an existing file's path with
 * its parsed version, obtained through GetVersionInfoAsString.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Diagnostics;
using System.Windows.Forms;
using System.DirectoryServices;         // to access ADSI elements
using System.ServiceProcess;
using Sage.Install.SparrowSDK.Resources;

namespace Sage.Install.SparrowSDK.Libraries
{
    /// <summary>
    /// Sealed with a private constructor, so it cannot be instantiated or derived from and is used
    /// only through its static members.
    /// </summary>
    public sealed class StdLib
    {

        private StdLib()
        {
        }

        /// <summary>
        /// Returns the directory part of a path, so C:\Data\a.xml gives C:\Data. A path that makes
        /// GetDirectoryName throw yields an empty string instead of an exception.
        /// </summary>
        public static string GetPathFromFilename(string sFullyQualifiedFilename)
        {
            string sReturn = "";
            try
            {
                sReturn = Path.GetDirectoryName(sFullyQualifiedFilename);
            }
            catch { }
            return sReturn;
        }

        /// <summary>
        /// Takes the folder of the executing assembly from its CodeBase. When the result begins
        /// with file:\, those six characters are dropped and a backslash is appended, so
        /// file:\C:\App becomes C:\App\. Otherwise the directory is returned as given, without a
        /// trailing backslash.
        /// </summary>
        public static string ExecutingAssemblyPath()
        {
            //use context of executing assembly
            string sPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            //strip leading file:\ chars if running from a virtual directory
            if (sPath.ToLower().StartsWith(@"file:\"))
                sPath = sPath.Substring(6) + @"\";

            return sPath;
        }

        /// <summary>
        /// The three folder helpers here append a backslash, so callers can concatenate a file name
        /// directly onto the result.
        /// </summary>
        public static string CommonProgramFilesPath()
        {
            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + @"\";
            return sPath;
        }

        public static string ProgramFilesPath()
        {
            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\";
            return sPath;
        }

        public static string WindowsPath()
        {
            // Reads the windir environment variable. If it is unset, the result is a lone
            // backslash.
            string sPath = Environment.GetEnvironmentVariable("windir") + @"\";
            return sPath;
        }

        /// <summary>
        /// Copies a file into a destination folder under its own name, creating the folder if
        /// needed and replacing any existing copy. If the source does not exist, nothing is copied
        /// and no error is raised.
        /// </summary>
        public static void CopyFile(string sSourcePath, string sDestinationPath)
        {
            try
            {
                FileInfo fiSource = new FileInfo(sSourcePath);
                FileInfo fiTarget = new FileInfo(Path.Combine(sDestinationPath, fiSource.Name));
                if (fiSource.Exists)
                {
                    DirectoryInfo dirTarget = new DirectoryInfo(sDestinationPath);
                    if (!dirTarget.Exists)
                    {
                        dirTarget.Create();
                    }
                    if (File.Exists(fiTarget.ToString()) == true)
                    {
                        fiTarget.Delete();
                    }
                    fiSource.CopyTo(Path.Combine(sDestinationPath, fiSource.Name), true);
                    // Gives the copy the source's attributes minus ReadOnly. This lets File.Delete
                    // and a later CopyFile into the same folder remove or replace it, since both
                    // refuse read-only files.
                    File.SetAttributes(Path.Combine(sDestinationPath, fiSource.Name), fiSource.Attributes & (~FileAttributes.ReadOnly));
                    dirTarget.Refresh();
                    dirTarget.GetFiles();
                }
            }
            catch (FileNotFoundException fnfe)
            {
                // A missing file during the copy gets a message naming the source path. Any other
                // failure is reported with a general deployment message, with the original
                // exception kept as the inner exception.
                throw new ApplicationException(String.Format(Errors.ERROR_SOURCE_FILE_NOT_FOUND, sSourcePath), fnfe);
            }
            catch (Exception e)
            {
                throw new ApplicationException(Errors.ERROR_DEPLOYING_FILES, e);
            }
        }

        /// <summary>
        /// FileExtension is passed to Directory.GetFiles as a search pattern, for example *.tmp.
        /// Only the top level of the folder is searched.
        /// </summary>
        public static void CleanFolderByExtension(string Folder, string FileExtension)
        {
            string sFile = "";
            try
            {
                string[] sFilesToBeDeleted = System.IO.Directory.GetFiles(Folder, FileExtension);
                foreach (string sFileToBeDeleted in sFilesToBeDeleted)
                {
                    // Records the file being deleted so the error message can name it. If listing
                    // the folder itself fails, the name in the message is still empty.
                    sFile = sFileToBeDeleted;
                    System.IO.File.Delete(sFileToBeDeleted);
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException(String.Format(Errors.ERROR_DELETING_FILE, sFile), e);
            }
        }

        /// <summary>
        /// Returns the full path of ProductManifest.xml under the common application data folder,
        /// or an empty string when that file is not present.
        /// </summary>
        public static string GetProductManifestPath()
        {
            string sXML = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"Sage\ProductManifest.xml");
            if (File.Exists(sXML))
            {
                return sXML;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Starts a program with the given arguments. With bWait the call blocks until the process
        /// exits and returns its exit code. Without bWait it returns 0 once the process has
        /// started. Any exception while starting or waiting gives -1.
        /// </summary>
        public static int LaunchFile(string sFile, string sArguments, bool bWait, bool bHidden)
        {
            int iExitCode = 0;
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = sFile;
                p.StartInfo.Arguments = sArguments;

                if (bHidden)
                {
                    // Hide the console if there is one.
                    p.StartInfo.CreateNoWindow = bHidden;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                }
                else
                {
                    // Show the console if there is one.
                    p.StartInfo.CreateNoWindow = !bHidden;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                }
                p.Start();
                if (bWait)
                {
                    p.WaitForExit();
                    iExitCode = p.ExitCode;
                }
                p.Close();
            }
            catch
            {
                iExitCode = -1;
            }
            return iExitCode;
        }


        /// <summary>
        /// Starts a fixed executable with the URL as its only argument and does not wait. Returns 0
        /// if the start succeeds and -1 if it throws.
        /// </summary>
        public static int LaunchWebPage(string sURL)
        {
            int iExitCode = 0;
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "iexplore";
                p.StartInfo.Arguments = sURL;
                p.Start();
            }
            catch
            {
                iExitCode = -1;
            }
            return iExitCode;
        }

        /// <summary>
        /// With UseShellExecute off, sApplication must name an executable rather than a document,
        /// and sFileName is passed to it as the argument. Returns false only when starting the
        /// process throws.
        /// </summary>
        public static bool OpenDocument(string sApplication, string sWorkingFolder, string sFileName)
        {
            bool bOpen = true;
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = sApplication;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.WorkingDirectory = sWorkingFolder;
                p.StartInfo.Arguments = sFileName;
                p.Start();
            }
            catch
            {
                bOpen = false;
            }
            return bOpen;
        }

        /// <summary>
        /// Files of different lengths are reported as different without reading any content. Files
        /// of equal length are compared in 8-byte blocks read side by side. Any error, such as a
        /// missing file, gives false. Two empty files match, because zero blocks are compared.
        /// </summary>
        public static bool DoFilesMatch(string sFile1, string sFile2)
        {
            bool bReturn = true;
            try
            {
                FileInfo fileInfo = new FileInfo(sFile1);
                FileInfo fileInfo2 = new FileInfo(sFile2);

                // Check the file sizes. If they are not the same, the files 

                // are not the same.
                if (fileInfo.Length != fileInfo2.Length)
                {
                    bReturn = false;
                }
                else
                {
                    bReturn = true;
                }

                // Compare the contents 64 bits at a time
                if (bReturn)
                {
                    // Number of blocks needed to cover the file, rounded up: a 20-byte file gives
                    // 20 / 8 = 2.5, so 3 blocks.
                    int iCount = (int)Math.Ceiling((double)fileInfo.Length / 8);
                    using (FileStream fs = fileInfo.OpenRead())
                    {
                        using (FileStream fs2 = fileInfo2.OpenRead())
                        {
                            byte[] firstBytes = new byte[8];
                            byte[] secondBytes = new byte[8];
                            // Each pair of 8-byte blocks is compared as one 64-bit integer, and
                            // the first mismatch ends the loop with false.
                            for (int i = 0; i < iCount; i++)
                            {
                                fs.Read(firstBytes, 0, 8);
                                fs2.Read(secondBytes, 0, 8);

                                // Convert those to BigWhole numbers
                                if (BitConverter.ToInt64(firstBytes, 0) != BitConverter.ToInt64(secondBytes, 0))
                                {
                                    bReturn = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                bReturn = false;
            }
            return bReturn;
        }

        public static string GetVersionInfoAsString(string sFile)
        {
            string sVersion;
            try
            {
                sVersion = FileVersionInfo.GetVersionInfo(sFile).FileVersion;

                // Do not accept versions that contain anything other than digits 0-9 or .
                System.Text.RegularExpressions.Regex objPattern = new System.Text.RegularExpressions.Regex(@"[^0-9\.]", System.Text.RegularExpressions.RegexOptions.Singleline);

                if (objPattern.IsMatch(sVersion))
                {
                    sVersion = "";
                }
            }
            catch
            {
                sVersion = "";
            }
            return sVersion;
        }

        /// <summary>
        /// Returns the full FileVersionInfo only when GetVersionInfoAsString accepts the file's
        /// version string; otherwise, and on any error, returns null. The version data is read from
        /// the file twice.
        /// </summary>
        public static FileVersionInfo GetVersionInfoAsVersion(string sFile)
        {
            try
            {
                if (GetVersionInfoAsString(sFile) != "")
                {
                    return FileVersionInfo.GetVersionInfo(sFile);
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        #region "FileAndVersion"

        /// <summary>
        /// Pairs a file path with its parsed version. Both are set from the single path passed to
        /// the constructor.
        /// </summary>
        public class FileAndVersion
        {
            private string _sFileName;
            private Version _vFileVersion;

            public FileAndVersion(string FullyQualifiedFilename)
            {
                // If the file does not exist, FileName becomes an empty string. The version lookup
                // on that same missing path then returns an empty string, so the version is left
                // null.
                FileName = FullyQualifiedFilename;
                FileVersionString = StdLib.GetVersionInfoAsString(FullyQualifiedFilename);
            }

            public string FileName
            {
                get
                {
                    return _sFileName;
                }
                // Keeps the path only if the file exists at the moment of assignment; otherwise
                // stores an empty string.
                set
                {
                    if (File.Exists(value))
                    {
                        _sFileName = value;
                    }
                    else
                    {
                        _sFileName = "";
                    }
                }
            }

            public System.Version FileVersion
            {
                get
                {
                    return _vFileVersion;
                }
                // Copies the value through its string form. A null value throws inside the try, so
                // the stored version becomes null.
                set
                {
                    try
                    {
                        _vFileVersion = new Version(value.ToString());

                    }
                    catch
                    {
                        _vFileVersion = null;
                    }
                }
            }

            /// <summary>
            /// Returns an empty string when no version is held. The setter needs at least
            /// major.minor: 1.2 parses, but 5, an empty string or null all store null.
            /// </summary>
            public string FileVersionString
            {
                get
                {
                    if (_vFileVersion == null)
                    {
                        return "";
                    }
                    return _vFileVersion.ToString();
                }
                set
                {
                    try
                    {
                        _vFileVersion = new Version(value);
                    }
                    catch
                    {
                        _vFileVersion = null;
                    }
                }
            }
        }

        #endregion FileAndVersion

    }
}
