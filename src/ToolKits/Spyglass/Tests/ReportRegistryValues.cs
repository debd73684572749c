/*
 * Reports a fixed set of values taken from a tsRegistryAnalyzer, writing one Detail per value in
 * the form "label = value". No value is judged. Every line is a Success, and the overall status is
 * Success once every property has been read. If the constructor or any property throws, the result
 * is AbnormalExit, and only the lines added before the throw remain, in the order listed.
 */
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	/// <summary>
	/// Summary description for ReportRegistryValues.
	/// </summary>
	public class ReportRegistryValues : SpyglassTestBase
	{
		#region Public Constructors
		public ReportRegistryValues()
		{
			this._eTestType = SPYGLASS_TEST_TYPE.ValidateAgainstInstallation;
		}
		#endregion
		#region SpyglassTestBase Methods 

		public override TestResult ExecuteTest()
		{
			string sDescription = "This test reports important and frequently used variables that are assigned " +
				"based on values in the Windows registry.  Note:  Since this is for reporting out information only " +
				"failures and abnormal exits can safely be ignored.";
			// Status starts as Null and ends as either Success or AbnormalExit; no other outcome
			// is possible here.
			TestResult oTestResult = new TestResult(this.Name, sDescription);
			oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;
    
			try
			{
				// Created inside the try, so a failure while building the analyzer also yields
				// AbnormalExit, with no details at all.
				tsRegistryAnalyzer oRA = new tsRegistryAnalyzer();

				// String concatenation turns a null property into empty text, so an unset value
				// shows as nothing after the equals sign instead of throwing. Bracketed labels are
				// shown with brackets, while the HKLM_ labels further down are written without
				// them.
				oTestResult.Details.Add(new Detail("[AccountingPath] = " +
					oRA.AccountingPath, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[AccountingVersion] = " +
					oRA.AccountingVersion, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[ApplicationDataDirectory] = " +
					oRA.ApplicationDataDirectory, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[CDVersion] = " +
					oRA.CDVersion, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[CommonAppDatafolder] = " +
					oRA.CommonAppDatafolder, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[DocumentsDirectory] = " +
					oRA.DocumentsDirectory, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[EstimatingPath] = " +
					oRA.EstimatingPath, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[EstimatingVersion] = " +
					oRA.EstimatingVersion, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				// These HKLM_ entries are reported exactly like the bracketed ones; only the label
				// format differs.
				oTestResult.Details.Add(new Detail("HKLM_Software_Timberline = " +
					oRA.HKLM_Software_Timberline, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("HKLM_Software_Timberline_General = " +
					oRA.HKLM_Software_Timberline_General, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("HKLM_Software_Timberline_OfficeInstalls = " +
					oRA.HKLM_Software_Timberline_OfficeInstalls, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("HKLM_Software_Timberline_OfficeInstalls_Accounting = " +
					oRA.HKLM_Software_Timberline_OfficeInstalls_Accounting, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("HKLM_Software_Timberline_OfficeInstalls_Estimating = " +
					oRA.HKLM_Software_Timberline_OfficeInstalls_Estimating, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("HKLM_Software_Timberline_TimberlineOfficeDesktop = " +
					oRA.HKLM_Software_Timberline_TimberlineOfficeDesktop, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[LocalApplicationDataDirectory] = " +
					oRA.LocalApplicationDataDirectory, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[SharedDirectory] = " +
					oRA.SharedDirectory, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[ShowMeDemoFolder] = " +
					oRA.ShowMeDemoFolder, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[SystemDirectory] = " +
					oRA.SystemDirectory, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[TSOfficeDirectory] = " +
					oRA.TSOfficeDirectory, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[WorkstationAllUsersDirectory] = " +
					oRA.WorkstationAllUsersDirectory, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[WorkstationAppDataDirectory] = " +
					oRA.WorkstationAppDataDirectory, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[WorkstationDocumentsDirectory] = " +
					oRA.WorkstationDocumentsDirectory, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				oTestResult.Details.Add(new Detail("[WorkstationSystemDirectory] = " +
					oRA.WorkstationSystemDirectory, "", SPYGLASS_TESTRESULT_FLAGS.Success));
				// Reached only after every property read succeeded. Reordering the lines above
				// changes only the report order and the point at which a failing read cuts the
				// list short.
				oTestResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Success;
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
