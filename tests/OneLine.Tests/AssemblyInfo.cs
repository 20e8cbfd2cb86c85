// The engine stand-in holds one scene at a time, so the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
