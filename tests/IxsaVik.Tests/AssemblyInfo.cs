// The tests start server and launcher processes and read screens once the app is idle; run one at a
// time so that two cores are not shared by several phones at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
