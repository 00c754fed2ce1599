using Xunit;

// The tests share the program's static state (Utils.C, the engine, the current language).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
