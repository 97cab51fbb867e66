using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one static world: tests run one at a time, with saves in a fresh folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    /// <summary>
    /// Runs before any test, so saves already point at the fresh folder.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        // A new GUID per run keeps earlier runs' saves out.
        string dir = Path.Combine(Path.GetTempPath(), "ninja-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("NINJA_DATA_PATH", dir);
    }
}
