/*
 * For each product in the loaded patch that is found installed on this machine, compares every
 * patch file's source copy with its installed target and records one Detail per file. The overall
 * status becomes Failure as soon as any compared pair differs. A missing target only adds a
 * Warning line, so the test can still end as Success. Files with .scr, .dct or .chm extensions are
 * not compared. An exception anywhere ends the run as AbnormalExit, and the details gathered up to
 * that point are kept.
 */
using System;
using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	/// <summary>
	/// Summary description for FoundProductFilesAreInstalled.
	/// </summary>
	public class FoundProductFilesAreInstalled : SpyglassTestBase
	{
		#region Public Constructors
		public FoundProductFilesAreInstalled()
		{
			this._eTestType = SPYGLASS_TEST_TYPE.ValidateAgainstInstallation;
		}
		#endregion
		#region SpyglassTestBase Overrides

		public override TestResult ExecuteTest()
		{
			string sDescription = "This test first determines what products are installed on the current machine.  " +
				"If installed it then does a binary compare of all the files in the patch against those on the machine.  " +
				"The following file types are ignored:  .scr, .dct, and .chm.  Note:  This is not a test for insuring " +
				"whether or not the files should be installed, only that they are when their corresponding Products are found.";
			TestResult oTestResult = new TestResult(this.Name, sDescription);
			oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;
    		
			try
			{
				oTestResult.Details.Add(new Detail("(Note:  .scr and .dct files will " +
					"be skipped...)", "", SPYGLASS_TESTRESULT_FLAGS.Comment));

				// Products that are not installed are skipped without any detail line.
				foreach (Product oProduct in this._oSTC.patch.Products)
				{
					if (CoreObjectLib.IsProductInstalled(this._oSTC.patch, oProduct.Name))
					{
						oTestResult.Details.Add(new Detail("Product " + oProduct.Name +
							" is installed to the client machine.", "",
							SPYGLASS_TESTRESULT_FLAGS.Comment));

						foreach (PatchFile oPF in oProduct.Files)
						{
							// Extensions are lowercased first, so "HELP.CHM" is excluded as well.
							// An excluded file gets a Success line only when its target exists;
							// otherwise it produces no line at all.
							if ((System.IO.Path.GetExtension(oPF.SourceFile).ToLower() != ".scr") &&
								(System.IO.Path.GetExtension(oPF.SourceFile).ToLower() != ".dct") &&
								(System.IO.Path.GetExtension(oPF.SourceFile).ToLower() != ".chm"))
							{
								if (oPF.TargetExists())
								{
									// This reduces to: compare unless the file is the product's
									// key file and that key file is detached. For example, with
									// KeyFile "App.exe", DetachedKeyFile true and SourceFile
									// "app.exe", the file goes to the skip branch below.
									if (((oPF.SourceFile.ToLower() == oProduct.KeyFile.ToLower()) &&
										(! oProduct.DetachedKeyFile)) ||
										(oPF.SourceFile.ToLower() != oProduct.KeyFile.ToLower()))
									{
										// Both paths are expanded with StrMan.ExpVar before
										// comparing. A mismatch sets the overall status to
										// Failure, and nothing later resets it.
										if (! StdLib.DoFilesMatch(StrMan.ExpVar((oPF.Source())),
											StrMan.ExpVar((oPF.Target()))))
										{
											oTestResult.Details.Add(new Detail(StrMan.ExpVar(oPF.Source()) +
												" and " + StrMan.ExpVar(oPF.Target()) + " are not identical.",
												"", SPYGLASS_TESTRESULT_FLAGS.Failure));
											oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Failure;
										}
										else
										{
											oTestResult.Details.Add(new Detail(StrMan.ExpVar(oPF.Source()) +
												" and " + StrMan.ExpVar(oPF.Target()) + " are identical.",
												"", SPYGLASS_TESTRESULT_FLAGS.Success));
										}
									}
									else
									{
										oTestResult.Details.Add(new Detail(StrMan.ExpVar(oPF.Target()) +
											" is a detached key file, skipping.", "",
											SPYGLASS_TESTRESULT_FLAGS.Comment));
									}
								}
								else
								{
									// A missing target is reported as a Warning detail but does
									// not change the overall status.
									oTestResult.Details.Add(new Detail(StrMan.ExpVar(oPF.Target()) +
										" was not found on the target machine.", "",
										SPYGLASS_TESTRESULT_FLAGS.Warning));
								}
							}
							else
							{
								if (oPF.TargetExists())
								{
									oTestResult.Details.Add(new Detail(StrMan.ExpVar(oPF.Source()) +
										" and " + 	StrMan.ExpVar(oPF.Target()) + " are on the target machine.  " +
										"Not performing compare as these should be different.",
										"", SPYGLASS_TESTRESULT_FLAGS.Success));
								}
							}
						}
					}
				}

				// A Null status means no comparison failed, including when no product was
				// installed, so it becomes Success.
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
