/*
 * Inspects only products whose key file is marked as detached, and checks that the patch's source
 * copy of that key file, after variable expansion, does not exist on disk. Finding one records a
 * Failure and stops scanning that product's files. Products without a detached key file produce no
 * lines, and with none at all the result is Success.
 */
using System;
using System.IO;
using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	/// <summary>
	/// Summary description for VerifyDetachedKeyFilesDoNotExist.
	/// </summary>
	public class VerifyDetachedKeyFilesDoNotExist : SpyglassTestBase
	{
		#region Public Constructors

		public VerifyDetachedKeyFilesDoNotExist()
		{
			this._eTestType = SPYGLASS_TEST_TYPE.ValidateAgainstSelf;
		}
		#endregion
		#region SpyglassTestBase Methods 

		public override TestResult ExecuteTest()
		{
			string sDescription = "Verify that files marked as detached key files in the Patch Manifest " +
				"Definition are not included in the built patch.";
			TestResult oTestResult = new TestResult(this.Name, sDescription);
			oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;

			try
			{
				foreach (Product oProduct in this._oSTC.patch.Products)
				{
					if (oProduct.DetachedKeyFile)
					{
						foreach (PatchFile oPF in oProduct.Files)
						{
							// The file name is matched against KeyFile ignoring case.
							if (oPF.SourceFile.ToLower() == oProduct.KeyFile.ToLower())
							{
								if (File.Exists(StrMan.ExpVar(oPF.Source())))
								{
									oTestResult.Details.Add(new Detail("The file " + oPF.Source() + " exists for product " + oProduct.Name, "", SPYGLASS_TESTRESULT_FLAGS.Failure));
									oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Failure;
									// The break exits only this product's file loop, so the
									// remaining products are still checked.
									break;
								}
								else
								{
									oTestResult.Details.Add(new Detail("The file " + oPF.Source() + " does not exist for product " + oProduct.Name, "", SPYGLASS_TESTRESULT_FLAGS.Success));
								}
							}
						}
					}
				}

				// Failure is never reset once set; any other status becomes Success.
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
		#endregion SpyglassTestBase Methods 
	}
}
