// GameData is static, and every job test shares one X display.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
