// The program keeps its state in static settings and managers: test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
