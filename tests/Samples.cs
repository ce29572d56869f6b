using Xunit;

// the library keeps its settings in static fields: run the tests one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Samples
{
    /// <summary>
    /// The sample files must be copied to a samples folder beside the test assembly.
    /// </summary>
    public static string Read(string name) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "samples", name));
}
