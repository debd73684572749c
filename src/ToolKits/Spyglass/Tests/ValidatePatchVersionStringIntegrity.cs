/*
 * Checks every product in the patch against patch-level data. A product that has a
 * ProductManifestVersion must equal PatchVersion, ignoring case. A product without one must have
 * its name appear as a whole word in AssociatedApplications. Each check ORs Success or Failure
 * into the status, and the status is then reduced with Failure taking precedence. This test never
 * sets Warning, so the outcome is Failure, Success, or AbnormalExit if an exception is thrown.
 */
using System;
using System.Text.RegularExpressions;
using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	/// <summary>
	/// Summary description for ValidatePatchVersionStringIntegrity.
	/// </summary>
	public class ValidatePatchVersionStringIntegrity : SpyglassTestBase
	{
		#region Public Constructors

		public ValidatePatchVersionStringIntegrity()
		{
			this._eTestType = SPYGLASS_TEST_TYPE.ValidateAgainstSelf;
		}
		#endregion
		#region SpyglassTestBase Overrides 

		public override TestResult ExecuteTest()
		{
			string sPatchVersion;
			string sAssociatedApplications;
    
			string sDescription = "Check that each Product Version matches the Patch level PatchVersion.  If " +
				"the Product Version is an empty string, make sure the Product is listed in " +
				"the Patch level Associated Applications string.";
			TestResult oTestResult = new TestResult(this.Name, sDescription);
			oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;
    
			try
			{
				// Both patch-level values are read once and reused for every product.
				sPatchVersion = this._oSTC.patch.PatchVersion;
				sAssociatedApplications = this._oSTC.patch.AssociatedApplications;

				foreach (Product oProduct in this._oSTC.patch.Products)
				{
					oTestResult.Details.Add(new Detail("Checking Versions for Product:  " + oProduct.Name,
						"", SPYGLASS_TESTRESULT_FLAGS.Comment));
					oTestResult.Details.Add(new Detail("   Patch Version:  " +
						sPatchVersion, "", SPYGLASS_TESTRESULT_FLAGS.Comment));
					oTestResult.Details.Add(new Detail("   Product Manifest Version:  " + oProduct.ProductManifestVersion,
						"", SPYGLASS_TESTRESULT_FLAGS.Comment));
					if (oProduct.ProductManifestVersion != "")
					{
						// Case-insensitive, so "2.0.1a" and "2.0.1A" count as equal.
						if (oProduct.ProductManifestVersion.ToLower() == sPatchVersion.ToLower())
						{
							oTestResult.Details.Add(new Detail("   Product Manifest Version [" + oProduct.ProductManifestVersion +
								"] = Patch Version [" + sPatchVersion + "]", "", SPYGLASS_TESTRESULT_FLAGS.Success));
							oTestResult.eStatusFlags |= SPYGLASS_TESTRESULT_FLAGS.Success;
						}
						else
						{
							oTestResult.Details.Add(new Detail("   Product Manifest Version [" + oProduct.ProductManifestVersion +
								"] != Patch Version [" + sPatchVersion + "]", "", SPYGLASS_TESTRESULT_FLAGS.Failure));
							oTestResult.eStatusFlags |= SPYGLASS_TESTRESULT_FLAGS.Failure;
						}
					}
					else
					{
						// The escaped name must be neither preceded nor followed by a word
						// character, ignoring case. Example: with "Accounting, Estimating", the
						// product "Estimating" matches but "Account" does not, because an "i"
						// follows it. Regex.Escape makes characters such as "+" in a name match
						// literally.
						if (Regex.IsMatch(sAssociatedApplications, @"(?<!\w)" + Regex.Escape(oProduct.Name) + @"(?!\w)", RegexOptions.IgnoreCase))
						{
							oTestResult.Details.Add(new Detail("   Product Version = '', Product Name " +
								"found in AssociatedApplications String.", "",
								SPYGLASS_TESTRESULT_FLAGS.Success));
							oTestResult.eStatusFlags |= SPYGLASS_TESTRESULT_FLAGS.Success;
						}
						else
						{
							oTestResult.Details.Add(new Detail("   Product Version = '', Product Name " +
								"not found AssociatedApplications String.", "", SPYGLASS_TESTRESULT_FLAGS.Failure));
							oTestResult.eStatusFlags |= SPYGLASS_TESTRESULT_FLAGS.Failure;
						}
					}
				}

				// With no products at all, no bits are set and the result is Success.
				if ((oTestResult.eStatusFlags & SPYGLASS_TESTRESULT_FLAGS.Failure) ==
					SPYGLASS_TESTRESULT_FLAGS.Failure)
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
