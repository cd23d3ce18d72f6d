/*
 * Round-trips a folder through ZipHelper.ZipFiles and UnZipFiles, with and without a password,
 * while recording reported progress. A second test zips over a larger existing file, checks that
 * the result is a whole archive that Decompress reads back, and checks that a missing source
 * folder reaches the awaiting caller as an exception. A third test checks the first bytes produced
 * by the byte-level Compress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

public class ZipHelperTests : EngineTest
{
    /// <summary>
    /// Collects every reported progress value, and the lock guards the list in case reports arrive
    /// from more than one thread.
    /// </summary>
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
        // A seeded Random gives the same 100000 bytes on each run, so the binary entry can be
        // compared byte for byte.
        var bytes = new byte[100000];
        new Random(7).NextBytes(bytes);
        File.WriteAllBytes(Path.Combine(source, "sub", "b.bin"), bytes);
        string zip = Path.Combine(dataPath, "out.zip");

        var zipped = new Recorder();
        await ZipHelper.ZipFiles(source, zip, 5, password, "images", zipped);
        var unzipped = new Recorder();
        await ZipHelper.UnZipFiles(zip, Path.Combine(dataPath, "unzipped") + "/", password, unzipped);

        // Zipping is expected to report exactly two values, both 1, while unzipping only has to
        // end at 1.
        Assert.Equal(new float[] { 1, 1 }, zipped.values);
        Assert.Equal(1f, unzipped.values[unzipped.values.Count - 1]);
        Assert.Equal("flower clock", File.ReadAllText(Path.Combine(dataPath, "unzipped", "a.txt")));
        Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(dataPath, "unzipped", "sub", "b.bin")));
    }

    [Fact]
    public async Task ZippingOverALargerArchiveWritesAWholeZipAndFailuresReachTheCaller()
    {
        string source = Path.Combine(dataPath, "source");
        Directory.CreateDirectory(source);
        File.WriteAllText(Path.Combine(source, "a.txt"), "flower clock");
        string zip = Path.Combine(dataPath, "out.zip");
        // 100000 zero bytes already sit at the target path, so any stale bytes left after the new
        // archive could make TestArchive fail.
        File.WriteAllBytes(zip, new byte[100000]);

        await ZipHelper.ZipFiles(source, zip, 0, null, null);
        using (var archive = new ZipFile(zip))
        {
            Assert.True(archive.TestArchive(true));
        }
        byte[] bytes = File.ReadAllBytes(zip);
        var unzipped = new MemoryStream();
        // Decompressing the whole archive is expected to yield the text of its single file.
        Assert.True(new ZipHelper().Decompress(bytes, 0, bytes.Length, unzipped));
        Assert.Equal("flower clock", Encoding.UTF8.GetString(unzipped.ToArray()));
        // A missing source folder must fault the returned task with DirectoryNotFoundException
        // rather than being swallowed.
        await Assert.ThrowsAsync<DirectoryNotFoundException>(() => ZipHelper.ZipFiles(Path.Combine(dataPath, "missing"), zip, 0, null, null));
    }

    [Fact]
    public void CompressedBytesMakeAZipWithItsHeaderPatched()
    {
        var zipped = new MemoryStream();
        Assert.True(new ZipHelper().Compress(Encoding.UTF8.GetBytes("flower clock"), 0, 12, zipped));
        byte[] zip = zipped.ToArray();
        // Only the first eight bytes of the output are compared, against a fixed sequence.
        Assert.Equal(new byte[] { 0x50, 0x4b, 3, 4, 0x19, 0x86, 2, 0x20 }, zip.Take(8));
    }
}
