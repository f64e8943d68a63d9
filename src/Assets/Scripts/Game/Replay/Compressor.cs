using System.IO;
using System.IO.Compression;
using System.Text;

namespace Assets.Scripts.Game.Replay
{
/// <summary>
/// Packs replay JSON for disk and upload: the text as UTF-8, gzip-compressed, and back.
/// </summary>
public static class Compressor
{
    public static byte[] CompressStringToBytes(string text)
    {
        byte[] raw = Encoding.UTF8.GetBytes(text);
        using (MemoryStream output = new MemoryStream())
        {
            using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
            {
                gzip.Write(raw, 0, raw.Length);
            }
            return output.ToArray();
        }
    }

    /// <summary>
    /// Bytes that are not gzip data throw, as the callers expect of a corrupt replay.
    /// </summary>
    public static string DecompressBytesToString(byte[] compressed)
    {
        using (GZipStream gzip = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
        using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }
}
}
