/*
 * Contract for a Spyglass test: a name, setup from a context, a test type, and execution that
 * yields a TestResult.
 */
namespace Sage.Install.SparrowSDK.ToolKits.Spyglass
{
    public interface ISpyglassTest
    {
        string Name { get; set; }

        void Initialize(SpyglassTestContext stc);

        SPYGLASS_TEST_TYPE GetTestType();

        TestResult ExecuteTest();
    }

    
}
