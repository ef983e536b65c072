using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The program keeps its state in static settings and managers: test classes run one after another, in the
// same order on every machine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Tests.ByName", "Tests")]
[assembly: TestCaseOrderer("Tests.ByName", "Tests")]

namespace Tests
{
    public class ByName : ITestCollectionOrderer, ITestCaseOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> Collections) { return Collections.OrderBy(c => c.DisplayName, System.StringComparer.Ordinal); }

        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> Cases) where T : ITestCase { return Cases.OrderBy(c => c.TestMethod.Method.Name, System.StringComparer.Ordinal); }
    }
}
