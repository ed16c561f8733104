using Xunit;

// The program's settings and services are static (SingleFileObject.Directory, Workflow): test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
