// Test set-up (not game code): the engine stand-in is one global state, so no two tests run at once.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
