/*
 * Helpers built on SharpZipLib. The static async methods write a whole directory tree into a zip
 * file and extract a zip file into a folder, reporting progress and honouring cancellation during
 * their reads and writes. The instance methods pack a byte range into a one-entry zip in a stream
 * and read the first entry back out. They share a 64K buffer owned by the instance.
 * IsWithinDirectory keeps extracted paths under the extraction base.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

public class ZipHelper
{
    /// <summary>
    /// 压缩文件
    /// </summary>
    public static async Task ZipFiles(string topDirectoryName, string zipedFileName, int compresssionLevel, string password, string comment, IProgress<float> OnProgress = null, CancellationToken cancellationToken = default)
    {
        using (ZipOutputStream zos = new ZipOutputStream(File.Open(zipedFileName, FileMode.Create)))
        {
            // A level of 0 leaves the stream's default level in place.
            if (compresssionLevel != 0)
            {
                zos.SetLevel(compresssionLevel);// 压缩质量和压缩速度的平衡点
            }
            if (!string.IsNullOrEmpty(password))
            {
                zos.Password = password;//设置密码
            }
            if (!string.IsNullOrEmpty(comment))
            {
                zos.SetComment(comment); // 设置注释
            }

            string[] filenames = Directory.GetFiles(topDirectoryName, "*", SearchOption.AllDirectories);
            foreach (string file in filenames)                  //解析文件列表
            {
                if (File.Exists(file))
                {
                    FileInfo fi = new FileInfo(file);
                    // Each file is read whole into a buffer the size of the file before its entry
                    // is written.
                    FileStream fs = File.OpenRead(fi.FullName); // 读取文件流
                    byte[] buffer = new byte[fs.Length];        // 定义字节缓冲区
                    await fs.ReadAsync(buffer, 0, buffer.Length, cancellationToken);      // 读文件
                    fs.Close();

                    // 设置压缩文件名
                    ZipEntry entry = new ZipEntry(fi.FullName.Replace(@"\", "/").Replace(topDirectoryName + "/", ""));

                    zos.PutNextEntry(entry);          // 将内容写到压缩文件
                    await zos.WriteAsync(buffer, 0, buffer.Length, cancellationToken);    // 写入

                    long p = zos.Position / zos.Length;
                    OnProgress?.Report(p);
                }
            }
            zos.Close();
        }
    }

    /// <summary>
    /// 解压文件
    /// </summary>
    public static async Task UnZipFiles(string zipedFileName, string unZipDirectory, string password, IProgress<float> OnProgress = null, CancellationToken cancellationToken = default)
    {
        // OpenOrCreate creates an empty file when none exists.
        var srcStream = File.Open(zipedFileName, FileMode.OpenOrCreate);
        using (var zipStream = new ZipInputStream(srcStream))
        {
            if (!string.IsNullOrEmpty(password))
            {
                zipStream.Password = password;//设置密码
            }
            var progress = 0f;
            var totalLength = srcStream.Length;
            ZipEntry ent;
            while ((ent = zipStream.GetNextEntry()) != null)
            {
                // The base is the parent part of unZipDirectory. Example: "out/data" extracts into
                // "out", while "out/data/" extracts into "out/data".
                string directory = Path.GetDirectoryName(unZipDirectory);
                string directoryName = Path.GetDirectoryName(ent.Name);
                string fileName = Path.GetFileName(ent.Name);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                string baseDirectory = directory;
                directory = Path.Combine(directory, directoryName);
                // Entries whose folder or file path resolves outside the base are skipped, and
                // nothing is written for them.
                if (!IsWithinDirectory(baseDirectory, directory))
                {
                    continue;
                }
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // Directory entries have an empty file name, so for them only the folder is
                // created.
                if (!string.IsNullOrEmpty(fileName))
                {
                    string filePath = Path.Combine(directory, fileName);
                    if (!IsWithinDirectory(baseDirectory, filePath))
                    {
                        continue;
                    }
                    FileStream fs = File.Create(filePath);
                    int size = 1024 * 64;
                    byte[] data = new byte[size];
                    while (true)
                    {
                        size = zipStream.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            await fs.WriteAsync(data, 0, size, cancellationToken);
                            // Progress is the zip stream's position over the archive's total size.
                            // Example: 2 MB read of an 8 MB archive reports 0.25.
                            progress = (float)zipStream.Position / totalLength;
                            OnProgress?.Report(progress);
                        }
                        else
                        {
                            break;
                        }
                    }
                    fs.Close();
                }
            }
            // 1 is reported at the end even when the archive held no entries.
            progress = 1;
            OnProgress?.Report(progress);
            zipStream.Close();
        }
    }

    private static bool IsWithinDirectory(string baseDirectory, string path)
    {
        // An empty base stands for the current folder. Trailing separators are trimmed so that
        // "out/" and "out" compare equal.
        string root = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory)
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        // Requiring a separator after the root stops "out2" from matching "out". The comparison is
        // ordinal, so it is case sensitive.
        return full.Equals(root, StringComparison.Ordinal)
            || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal);
    }

    /// <summary>
    /// 压缩数据流
    /// </summary>
    public bool Compress(byte[] bytes, int offset, int length, Stream compressedStream)
    {
        if (bytes == null)
            return false;

        if (offset < 0)
            return false;

        if (length > bytes.Length)
            return false;

        if (compressedStream == null)
            return false;

        try
        {
            using (var zipStream = new ZipOutputStream(compressedStream))
            {
                // The bytes go into one entry.
                zipStream.PutNextEntry(new ZipEntry("data"));
                zipStream.Write(bytes, offset, length);

                // Once the stream holds at least 8 bytes, four fixed byte values overwrite offsets
                // 4 to 7. The write position is then put back so that later output continues where
                // it was.
                if (compressedStream.Length >= 8)
                {
                    //！重要操作须知，修改ZIP文件内部结构
                    var zipCurrentPosition = compressedStream.Position;

                    compressedStream.Position = 4;
                    compressedStream.WriteByte(0x19);
                    compressedStream.WriteByte(0x86);
                    compressedStream.WriteByte(0x02);
                    compressedStream.WriteByte(0x20);

                    compressedStream.Position = zipCurrentPosition;
                }
            }

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 解压缩
    /// </summary>
    public bool Decompress(byte[] bytes, int offset, int length, Stream decompressedStream)
    {
        if (bytes == null)
            return false;

        if (offset < 0)
            return false;

        if (length > bytes.Length)
            return false;

        if (decompressedStream == null)
            return false;

        MemoryStream memoryStream = null;
        try
        {
            memoryStream = new MemoryStream(bytes, offset, length, false);

            using (var zipStream = new ZipInputStream(memoryStream))
            {
                // Only the first entry is read.
                zipStream.GetNextEntry();
                var realLength = 0;
                while ((realLength = zipStream.Read(m_BytesCache, 0, m_BytesCache.Length)) > 0)
                {
                    decompressedStream.Write(m_BytesCache, 0, realLength);
                }
            }

            return true;
        }
        catch
        {
            return false;
        }
        finally
        {
            if (memoryStream != null)
            {
                memoryStream.Dispose();
                memoryStream = null;
            }
        }
    }

    /// <summary>
    /// One buffer for each instance, reused by every Decompress call made on that instance.
    /// </summary>
    private readonly byte[] m_BytesCache = new byte[1024 * 64];//64K缓冲
}
