/*
 * Reports the machine's configuration as six yes/no details read from a tsRegistryAnalyzer, each
 * recorded as a Success whatever its value. It uses no patch data, so it does not depend on the
 * test context. If creating the analyzer or reading any property throws, the details already added
 * are kept and the status becomes AbnormalExit.
 */
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	public class ReportAccountingConfigurations: SpyglassTestBase
	{
		public ReportAccountingConfigurations() : base()
		{
			_eTestType		= SPYGLASS_TEST_TYPE.ValidateAgainstInstallation;
		}

		public override TestResult				ExecuteTest()
		{
			string				sDescription	= "This test returns a report of certain values for Sage Timberline Office machine configurations at a high level  such as Accounting Server, Workstation, etc.";
			TestResult			trOut			= new TestResult( this.Name, sDescription );
			trOut.eStatusFlags					= SPYGLASS_TESTRESULT_FLAGS.Null;

			try
			{
				tsRegistryAnalyzer		tra		= new tsRegistryAnalyzer();

				// Concatenating a bool yields "True" or "False", which matches the wording of the
				// question.
				trOut.Details.Add( new Detail( "Is Accounting Installed (True/False)? " + tra.IsAccountingInstalled, "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
				trOut.Details.Add( new Detail( "Is Accounting Client Installed (True/False)? " + tra.IsClient, "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
				trOut.Details.Add( new Detail( "Is Estimating Installed (True/False)? " + tra.IsEstimatingInstalled, "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
				trOut.Details.Add( new Detail( "Is this an Accounting Server machine (True/False)? " + tra.IsServer, "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
				trOut.Details.Add( new Detail( "Is this a Full Workstation (True/False)? " + tra.IsWorkstationFull, "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
				trOut.Details.Add( new Detail( "Is this a Partial Workstation installation (True/False)? " + tra.IsWorkstationPartial, "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
				// Reached only after all six properties were read without an exception.
				trOut.eStatusFlags	= SPYGLASS_TESTRESULT_FLAGS.Success;
			}
			catch
			{
				trOut.eStatusFlags		= SPYGLASS_TESTRESULT_FLAGS.AbnormalExit;
			}

			return trOut;
		}
	}
}
