/*
 * Packs a single file into an in-memory zip archive at the highest deflate level and returns the
 * archive bytes. The archive holds one entry named after the file.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace DataServices.DbCompressorFiles;

public class DatabaseCompressor : IDatabaseCompressor
{
    public byte[] CompressDatabase(string databasePath)
    {
        using var memoryStream = new MemoryStream();
        using (var zipStream = new ZipOutputStream(memoryStream)) {
            zipStream.SetLevel(9);

            var entry = new ZipEntry(Path.GetFileName(databasePath));
            entry.DateTime = DateTime.Now;
            zipStream.PutNextEntry(entry);

            using var fileStream = File.OpenRead(databasePath);
            var buffer = new byte[4096];
            int bytesRead;
            do {
                bytesRead = fileStream.Read(buffer, 0, buffer.Length);
                zipStream.Write(buffer, 0, bytesRead);
            } while (bytesRead > 0);

            zipStream.CloseEntry();
            zipStream.Finish();
        }

        // The zip stream's disposal has already run Finish and closed this MemoryStream, but
        // ToArray still works on a closed MemoryStream and now returns the complete archive.
        return memoryStream.ToArray();
    }
}
