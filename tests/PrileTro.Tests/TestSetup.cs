using Xunit;

// The importer keeps its state in statics (Shared), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
