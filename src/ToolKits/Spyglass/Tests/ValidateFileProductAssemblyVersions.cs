/*
 * Checks each .exe and .dll that exists among the patch's source files, reading its FileVersion,
 * its ProductVersion and, where the file has one, its assembly version. It runs two comparisons:
 * all four version fields (a mismatch is a Warning) and major/minor only (a mismatch is a
 * Failure). Per-file results are ORed into the status as it goes, then reduced to a single value:
 * Failure if any Failure bit is set, otherwise Warning if any Warning bit is set, otherwise
 * Success. A per-file error becomes a Warning and the scan goes on; an error outside the per-file
 * block ends the run as AbnormalExit.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	/// <summary>
	/// Summary description for ValidateFileProductAssemblyVersions.
	/// </summary>
	public class ValidateFileProductAssemblyVersions : SpyglassTestBase
	{
		#region Public Constructors
		public ValidateFileProductAssemblyVersions()
		{
			this._eTestType = SPYGLASS_TEST_TYPE.ValidateAgainstSelf;
		}
		#endregion
		#region SpyglassTestBase Overrides 

		public override TestResult ExecuteTest()
		{
			string sExt;
			string sFilePath;
			FileVersionInfo oFileVerInfo = null;
			// These are reused across iterations and reassigned for every qualifying file.
			Version vFileVer, vProdVer, vAssemblyVer;
    
			string sDescription = "Insure that the major and minor version numbers of the Assembly, File, and " +
				"Product versions match.  If not raise a failure.  Also raises warnings if all " +
				"four don't match.";
			TestResult oTestResult = new TestResult(this.Name, sDescription);
			// The |= steps below accumulate Success, Warning and Failure bits onto this starting
			// value until the final reduction.
			oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;
    
			try
			{
				foreach (Product oProduct in this._oSTC.patch.Products)
				{
					foreach (PatchFile oPF in oProduct.Files)
					{
						// Uses the expanded source path inside the patch. Files with other
						// extensions, and files missing from disk, are skipped without any detail
						// line.
						sFilePath = StrMan.ExpVar(oPF.Source());
						sExt = Path.GetExtension(sFilePath).ToLower();
						if ((sExt == ".exe") || (sExt == ".dll"))
						{
							if (File.Exists(sFilePath))
							{
								try
								{
									oTestResult.Details.Add(new Detail("   Comparing File, Product, and Assembly version " +
										"information for file:  " + oPF.SourceFile, "", SPYGLASS_TESTRESULT_FLAGS.Comment));
									oFileVerInfo = FileVersionInfo.GetVersionInfo(sFilePath);
									// new Version throws on a null string, on non-numeric text or
									// on fewer than two parts; any of these is caught below as a
									// Warning. A two-part string such as "2.1" yields -1 for Build
									// and Revision.
									vFileVer = new Version(oFileVerInfo.FileVersion);
									vProdVer = new Version(oFileVerInfo.ProductVersion);
									try
									{
										vAssemblyVer = AssemblyName.GetAssemblyName(sFilePath).Version;
									}
									catch
									{
										vAssemblyVer = new Version("0.0.0.0");
									}
                    
									if ((vFileVer.Major == vProdVer.Major) &&
										(vFileVer.Minor == vProdVer.Minor) &&
										(vFileVer.Build == vProdVer.Build) &&
										(vFileVer.Revision == vProdVer.Revision) &&
										((vFileVer.Major == vAssemblyVer.Major) &&
										(vFileVer.Minor == vAssemblyVer.Minor) &&
										(vFileVer.Build == vAssemblyVer.Build) &&
										(vFileVer.Revision == vAssemblyVer.Revision) ||
										(vAssemblyVer.ToString() == "0.0.0.0")))
									{
										oTestResult.Details.Add(new Detail("   The Major, Minor, Build, and Revision " +
											"version fields for File, Product, and Assembly versions match.", "", SPYGLASS_TESTRESULT_FLAGS.Success));
										oTestResult.eStatusFlags |= SPYGLASS_TESTRESULT_FLAGS.Success;
									}
									else
									{
										oTestResult.Details.Add(new Detail("   The Major, Minor, Build, and Revision " +
											"versions do not match:  p = v" + vFileVer.ToString() + ", f = v" +
											vProdVer.ToString() + ", a = v" + vAssemblyVer.ToString(), "",
											SPYGLASS_TESTRESULT_FLAGS.Warning));
										oTestResult.eStatusFlags |= SPYGLASS_TESTRESULT_FLAGS.Warning;
									}

									if ((vFileVer.Major == vProdVer.Major) &&
										(vFileVer.Minor == vProdVer.Minor) &&
										((vFileVer.Major == vAssemblyVer.Major) &&
										(vFileVer.Minor == vAssemblyVer.Minor) ||
										(vAssemblyVer.ToString() == "0.0.0.0")))
									{
										oTestResult.Details.Add(new Detail("   The Major and Minor " +
											"version fields for File, Product, and Assembly match.", "", SPYGLASS_TESTRESULT_FLAGS.Success));
										oTestResult.eStatusFlags |= SPYGLASS_TESTRESULT_FLAGS.Success;
									}
									else
									{
										oTestResult.Details.Add(new Detail("   The Major and Minor " +
											"version fields for File, Product, and Assembly do not match:  p = v" +
											vFileVer.ToString() + ", f = v" + vProdVer.ToString() + ", a = v" +
											vAssemblyVer.ToString(), "", SPYGLASS_TESTRESULT_FLAGS.Failure));
										oTestResult.eStatusFlags |= SPYGLASS_TESTRESULT_FLAGS.Failure;
									}
								}
								catch (Exception e)
								{
									oTestResult.Details.Add(new Detail("   Error attempting to read version " +
										"information.  Exception = " + e.Message, "", SPYGLASS_TESTRESULT_FLAGS.Warning));
									oTestResult.eStatusFlags |= SPYGLASS_TESTRESULT_FLAGS.Warning;
								}
							}
						}
					}
				}
                
				// Failure outranks Warning, which outranks Success. For example, accumulated
				// Success|Warning reduces to Warning. With no qualifying files, the status falls
				// through to Success.
				if ((oTestResult.eStatusFlags & SPYGLASS_TESTRESULT_FLAGS.Failure) == SPYGLASS_TESTRESULT_FLAGS.Failure)
				{
					oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Failure;
				}
				else
				{
					if ((oTestResult.eStatusFlags & SPYGLASS_TESTRESULT_FLAGS.Warning) ==
						SPYGLASS_TESTRESULT_FLAGS.Warning)
					{
						oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Warning;
					}
					else
					{
						oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Success;
					}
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
