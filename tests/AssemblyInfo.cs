using Xunit;

// WinForms under Mono keeps one UI thread; the tests share forms, settings and files, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
