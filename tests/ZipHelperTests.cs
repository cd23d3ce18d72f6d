using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class ZipHelperTests : EngineTest
{
    private class Recorder : IProgress<float>
    {
        public readonly List<float> values = new List<float>();

        public void Report(float value)
        {
            lock (values)
            {
                values.Add(value);
            }
        }
    }

    [Theory]
    [InlineData(null)]
    [InlineData("secret")]
    public async Task ZippedFolderUnzipsToTheSameFiles(string password)
    {
        string source = Path.Combine(dataPath, "source");
        Directory.CreateDirectory(Path.Combine(source, "sub"));
        File.WriteAllText(Path.Combine(source, "a.txt"), "flower clock");
        var bytes = new byte[100000];
        new Random(7).NextBytes(bytes);
        File.WriteAllBytes(Path.Combine(source, "sub", "b.bin"), bytes);
        string zip = Path.Combine(dataPath, "out.zip");

        var zipped = new Recorder();
        ZipHelper.ZipFiles(source, zip, 5, password, "images", zipped);
        WaitUntilClosed(zip);
        var unzipped = new Recorder();
        await ZipHelper.UnZipFiles(zip, Path.Combine(dataPath, "unzipped") + "/", password, unzipped);

        Assert.Equal(new float[] { 1, 1 }, zipped.values);
        Assert.Equal(1f, unzipped.values[unzipped.values.Count - 1]);
        Assert.Equal("flower clock", File.ReadAllText(Path.Combine(dataPath, "unzipped", "a.txt")));
        Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(dataPath, "unzipped", "sub", "b.bin")));
    }

    /// ZipFiles returns at its first await; the archive is done once its file is closed.
    private static void WaitUntilClosed(string zip)
    {
        for (int i = 0; i < 500; i++)
        {
            try
            {
                using (File.Open(zip, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return;
                }
            }
            catch (IOException)
            {
                Thread.Sleep(10);
            }
        }
        throw new TimeoutException(zip);
    }
}
