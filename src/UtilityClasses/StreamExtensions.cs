/*
 * Reads a stream to its end into a byte array, disposing the stream, and declares the platform
 * hook that compresses image bytes.
 */
using System.IO;

namespace FenneTra.UtilityClasses
{
    public static class StreamExtensions
    {
        public static byte[] _GetBytes(this Stream stream)
        {
            using (stream)
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }

    // The platform's image compression (quality 0-100).
    public interface ImageUtlInterface
    {
        byte[] CompressImage(byte[] imageData, int quality);
    }
}
