// The game keeps its state in statics, and the in-process tests share the engine stand-in: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
