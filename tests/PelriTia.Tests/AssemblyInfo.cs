using Xunit;

// Mono can crash when several threads load the WPF types named in QueryController's fields at
// the same time, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
