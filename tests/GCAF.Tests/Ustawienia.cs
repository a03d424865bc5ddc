using Xunit;

// GIMLParser keeps the file's language in a static field, so two files must not load at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
