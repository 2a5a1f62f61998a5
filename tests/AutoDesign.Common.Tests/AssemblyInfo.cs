global using Xunit;

// The tests share the process-wide services of the common module (DIContainer, log file, environment), so they run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
