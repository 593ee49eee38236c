/*
 * Unzips only the first entry of an in-memory zip archive and returns its bytes, which matches the
 * compressor's single-entry format. Any later entries are ignored.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace DataServices.DbCompressorFiles;

public class DatabaseDeCompressor : IDatabaseDeCompressor
{
    public byte[] DecompressDatabase(byte[] compressedData)
    {
        using var memoryStream = new MemoryStream(compressedData);
        using var outputStream = new MemoryStream();
        using (var zipStream = new ZipInputStream(memoryStream)) {
            var entry = zipStream.GetNextEntry();
            // An archive with no entry at all is rejected here instead of returning an empty
            // result.
            if (entry == null)
                throw new ArgumentException("Invalid compressed data");

            var buffer = new byte[4096];
            int bytesRead;
            while ((bytesRead = zipStream.Read(buffer, 0, buffer.Length)) > 0) {
                outputStream.Write(buffer, 0, bytesRead);
            }
        }

        return outputStream.ToArray();
    }
}
