global using Xunit;

// The tests share the process-wide services of the common module (DIContainer, runtime info), so they run one after
// another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
