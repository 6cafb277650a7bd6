/*
 * Compresses and decompresses whole byte arrays in gzip format using memory streams. Decompress
 * pulls the output in 4096-byte chunks into a growing MemoryStream until a read returns zero.
 */
using System.IO;
using System.IO.Compression;

namespace GameUtilities
{
    public class GZipHelper
    {
        public byte[] Compress(byte[] uncompressedData)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (GZipStream gZipStream = new GZipStream(
                    memoryStream, CompressionMode.Compress))
                {
                    gZipStream.Write(uncompressedData, 0, uncompressedData.Length);
                }

                // ToArray runs only after the inner using block has disposed the GZipStream, which
                // writes the last compressed block and the gzip trailer. ToArray still works even
                // though that disposal also closed the MemoryStream.
                return memoryStream.ToArray();
            }
        }

        public byte[] Decompress(byte[] compressedData)
        {
            using (GZipStream gZipStream = new GZipStream(
                new MemoryStream(compressedData), CompressionMode.Decompress))
            {
                byte[] buffer = new byte[4096];

                using (MemoryStream destinationStream = new MemoryStream())
                {
                    int bytesRead;

                    do
                    {
                        // Read may return fewer bytes than the buffer holds, so only bytesRead
                        // bytes are copied. Zero marks the end of the data.
                        bytesRead = gZipStream.Read(buffer, 0, buffer.Length);

                        if (bytesRead > 0)
                        {
                            destinationStream.Write(buffer, 0, bytesRead);
                        }
                    }
                    while (bytesRead > 0);

                    return destinationStream.ToArray();
                }
            }
        }
    }
}
