using Xunit;

// The tests share the host stand-in's in-memory database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
