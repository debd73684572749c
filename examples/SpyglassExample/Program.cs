/*
 * Builds the patch folder, then finds each exported concrete ISpyglassTest class in the SDK
 * assembly by reflection and runs it against one shared context. Every result goes into a single
 * report, which is written as XML. Exit code 2 means wrong arguments, 1 a failed build, and 0
 * completion.
 */
using System;
using Sage.Install.SparrowSDK.ToolKits;
using Sage.Install.SparrowSDK.ToolKits.Spyglass;

// Builds a patch folder, runs every Spyglass check in the SDK against it and writes the report.
// Usage: mono SpyglassExample.exe <patch folder> <suite build version> <report.xml>
class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("Usage: SpyglassExample <patch folder> <suite build version> <report.xml>");
            return 2;
        }
        // The Version constructor throws on a malformed version string rather than returning
        // false.
        if (!new PatchBuilder(args[0], new Version(args[1]), true, true).Build())
        {
            return 1;
        }

        SpyglassTestContext context = new SpyglassTestContext(args[0]);
        SpyglassReport report = new SpyglassReport(context);
        foreach (Type type in typeof(ISpyglassTest).Assembly.GetExportedTypes())
        {
            // Interfaces and abstract classes are skipped because Activator.CreateInstance cannot
            // instantiate them. Each remaining class needs a public parameterless constructor.
            if (typeof(ISpyglassTest).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract)
            {
                ISpyglassTest check = (ISpyglassTest)Activator.CreateInstance(type);
                check.Initialize(context);
                TestResult result = check.ExecuteTest();
                report.TestResults.Add(result);
                Console.WriteLine("{0}: {1}", check.Name, result.StatusFlags);
            }
        }
        report.WriteXML(args[2]);
        Console.WriteLine("Successes: {0}, Failures: {1}, Warnings: {2}", report.Successes, report.Failures, report.Warnings);
        return 0;
    }
}
