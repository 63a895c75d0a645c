using Xunit;

// The library keeps static state (UIService.Instance, UIDataBinder.Instance, UIData's dirty lists) and the
// Unity stand-in keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
