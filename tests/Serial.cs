// The engine's player loop (EngineLoop) and its clock are static: tests that run frames would tick each
// other's objects if run at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
