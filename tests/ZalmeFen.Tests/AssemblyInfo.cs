// The libraries keep process-wide state (device registry, loaded configuration, alarm worker), so
// the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
