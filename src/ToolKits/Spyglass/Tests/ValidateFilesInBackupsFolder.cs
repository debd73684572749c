/*
 * For each product's patch files, checks that a file with the target file's name exists in the
 * expanded patch backup folder, under that file's own BackupFolder subfolder. Detached key files
 * are left out. Any missing backup makes the whole result Failure; otherwise the result is
 * Success. Only presence is checked, not content, and an exception yields AbnormalExit.
 */
using System;
using System.IO;
using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	/// <summary>
	/// Summary description for ValidateFilesInBackupsFolder.
	/// </summary>
	public class ValidateFilesInBackupsFolder : SpyglassTestBase
	{
		#region Constructors
		public ValidateFilesInBackupsFolder()
		{
			_eTestType = SPYGLASS_TEST_TYPE.ValidateAgainstInstallation;
		}
		#endregion

		#region SpyglassTestBase Overrides
		public override TestResult ExecuteTest()
		{
			string sDescription = "Checks that the backups folder on the target machine contains all the " +
				"correct files.  Note:  This cannot determine if the files are the correct files " +
				"since the ones in the installation locations should have been modified during installation " +
				"of the patch.";
			TestResult oTestResult = new TestResult(this.Name, sDescription);
			oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;

			try
			{
				// The backup root is expanded once, outside the loops, and shared by every
				// product.
				string sFullBackupPath = StrMan.ExpVar(_oSTC.patch.PatchBackupFolder);
				string sBackupFolderPath;
				foreach (Product oProduct in _oSTC.patch.Products)
				{
					oTestResult.Details.Add(new Detail("Checking files under product " + oProduct.Name + ".", "", SPYGLASS_TESTRESULT_FLAGS.Comment));
					foreach (PatchFile oPF in oProduct.Files)
					{
						// Insure that we are not looking at a key file that is detached...
						if ((! oProduct.DetachedKeyFile) || (oProduct.KeyFile.ToLower() != oPF.TargetFile.ToLower()))
						{
							// The layout is backup root / BackupFolder / TargetFile. If
							// BackupFolder is a rooted path, Path.Combine discards the root in
							// favour of it.
							sBackupFolderPath = Path.Combine(sFullBackupPath, oPF.BackupFolder);
							if (File.Exists(Path.Combine(sBackupFolderPath, oPF.TargetFile)))
							{
								oTestResult.Details.Add(new Detail("File " + oPF.TargetFile + " is found in the backups folder.", "", SPYGLASS_TESTRESULT_FLAGS.Success));
							}
							else
							{
								oTestResult.Details.Add(new Detail("File " + oPF.TargetFile + " is not found in the backups folder.", "", SPYGLASS_TESTRESULT_FLAGS.Failure));
								// Once Failure is set it stays set; the remaining files are still
								// checked and reported.
								oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Failure;
							}
						}
					}
				}

				// A Null status here means no backup was missing, which also covers products with
				// no files.
				if (oTestResult.eStatusFlags != SPYGLASS_TESTRESULT_FLAGS.Failure)
				{
					oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Success;
				}
			}
			catch
			{
				oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.AbnormalExit;
			}

			return oTestResult;
		}
		#endregion SpyglassTestBase Overrides
	}
}
