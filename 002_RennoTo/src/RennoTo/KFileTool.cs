/*
 * Reads and writes files whose bytes are scrambled by KEncode: writing encodes before saving,
 * reading decodes after loading, and text goes through UTF-8.
 */
using System.IO;
using System.Text;

namespace RennoTo
{
    public class KFileTool
    {
        public KFileTool()
        {
        }

        public static byte[] ReadAllBytes(string path)
        {
            var bs = File.ReadAllBytes(path);
            bs = KEncode.Decode(bs);
            return bs;
        }

        public static void WriteAllBytes(string path, byte[] bytes)
        {            
            // Encode rewrites the caller's array in place, so the bytes passed in are scrambled
            // after this call.
            bytes = KEncode.Encode(bytes);
            File.WriteAllBytes(path, bytes);
        }

        public static string ReadAllText(string path)
        {
            var v = ReadAllBytes(path);
            return Encoding.UTF8.GetString(v);
        }

        public static void WriteAllText(string path, string text)
        {
            var v = Encoding.UTF8.GetBytes(text);
            WriteAllBytes(path, v);
        }

    }
}
