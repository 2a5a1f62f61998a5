global using Xunit;

// The API keeps process-wide state (module initialization, one routing service process), so the tests run one after
// another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
