/*
 * Checks StartUp's key table: how it is read, its lookups by key, value and index with their
 * fallbacks, and reading a launcher key and quit info from files under /sdcard.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests : EngineTest
{
    [Fact]
    public void ShippedTableTurnsLauncherKeysIntoExhibitIds()
    {
        // Count is 0 before the first lookup and 20 after it, so the table is read on first use.
        Assert.Equal(0, StartUp.Count());
        Assert.Equal(17, StartUp.GetArId("AR_17"));
        // "all" gives −100, and a key missing from the table, such as AR_99, gives 0.
        Assert.Equal(-100, StartUp.GetArId("all"));
        Assert.Equal(0, StartUp.GetArId("AR_99"));
        Assert.Equal(20, StartUp.Count());

        int index = StartUp.GetValueIndex(33);
        Assert.Equal("AR_33", StartUp.GetKey(index));
        Assert.Equal(33, StartUp.GetValue(index));
        // An index equal to Count gives an empty key, and index −1 gives value 0.
        Assert.Equal("", StartUp.GetKey(StartUp.Count()));
        Assert.Equal(0, StartUp.GetValue(-1));
    }

    [Fact]
    public void TheTableReadAgainKeepsEachKeyOnce()
    {
        StartUpMap map = StartUp.Map;
        // Reading the same JSON into the loaded map again keeps Count at 20 and leaves the values
        // as they were.
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("map").text, map);
        Assert.Equal(20, map.Count);
        Assert.Equal(17, map["AR_17"]);
    }

    [Fact]
    public void StartUpFileChoosesTheExhibitByItsExactKey()
    {
        const string path = "/sdcard/unity.txt";
        Directory.CreateDirectory("/sdcard");
        File.Delete(path);
        try
        {
            Assert.Equal(0, StartUp.ReadStartUpID());
            File.WriteAllText(path, "AR_8");
            Assert.Equal(8, StartUp.ReadStartUpID());
            // A trailing newline means the key no longer matches exactly, so the result falls back
            // to 0.
            File.WriteAllText(path, "AR_8\n");
            Assert.Equal(0, StartUp.ReadStartUpID());
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void QuitInfoIsNullUntilItsFileExists()
    {
        const string path = "/sdcard/quitiInfo.json";
        Directory.CreateDirectory("/sdcard");
        File.Delete(path);
        try
        {
            Assert.Null(StartUp.GetQuitAppInfo());
            File.WriteAllText(path, "{\"openApp\":true,\"buildId\":\"com.example.launcher\"}");
            QuitAppInfo info = StartUp.GetQuitAppInfo();
            Assert.True(info.openApp);
            Assert.Equal("com.example.launcher", info.buildId);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
