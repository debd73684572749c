/*
 * Implements a Spyglass test that sets its type to PerformNoTests and reports Success without
 * inspecting the machine. The returned TestResult is built from the inherited Name.
 */
using Sage.Install.SparrowSDK.ToolKits.Spyglass;
using Microsoft.Win32;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
    public class IsApplicableToTargetMachine : SpyglassTestBase
    {
        public IsApplicableToTargetMachine()
        {
            _eTestType = SPYGLASS_TEST_TYPE.PerformNoTests;
        }

        public override TestResult ExecuteTest()
        {
            string sDescription = "Validate that the Patch being referred to is applicable on the current test machine.";
            TestResult oResult = new TestResult(Name, sDescription);
            oResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;

            try
            {
                // Status was just set to Null, so this branch always runs and the result becomes
                // Success.
                if (oResult.eStatusFlags != SPYGLASS_TESTRESULT_FLAGS.Failure)
                {
                    oResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Success;
                }
            }
            catch
            {
                // Any exception becomes AbnormalExit instead of reaching the caller.
                oResult.eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.AbnormalExit;
            }

            return oResult;
        }

    }

}
