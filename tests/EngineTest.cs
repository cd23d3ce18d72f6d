using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in a fresh play mode with a data folder of its own.
/// </summary>
public abstract class EngineTest
{
    protected readonly string dataPath;

    protected EngineTest()
    {
        EngineLoop.Reset();
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
    }
}
