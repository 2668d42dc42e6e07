using Xunit;

// The engine stand-in and the game's Config are global static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
