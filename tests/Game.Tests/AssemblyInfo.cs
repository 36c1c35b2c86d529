using Xunit;

// The engine stand-in keeps one world: test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
