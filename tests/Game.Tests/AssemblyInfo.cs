using Xunit;

// The game keeps static singletons and the Unity stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
