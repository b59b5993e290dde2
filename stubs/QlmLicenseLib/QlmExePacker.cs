// Stand-in for the licensing library (QlmLicenseLib): reads data packed onto the end of a
// program file. The packed area is a run of blocks, each a 4-byte little-endian length and its
// bytes, followed by the area's 8-byte length and the 8-byte mark "QLMPACK1".
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace QlmLicenseLib
{
    public class QlmExePacker
    {
        private static readonly byte[] Mark = Encoding.ASCII.GetBytes("QLMPACK1");

        private readonly string path;

        public QlmExePacker(string path, bool writable, bool encrypted)
        {
            this.path = path;
        }

        /// <summary>
        /// Reads the block that starts at offset + position in the packed area, where position is
        /// what an earlier call left in <paramref name="position"/>; then moves position past it.
        /// <paramref name="packed"/> tells whether the file has a packed area. Returns null when
        /// there is no packed area or no further block.
        /// </summary>
        public byte[] ReadData(int offset, ref long position, ref bool packed)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (BinaryReader reader = new BinaryReader(stream))
            {
                long trailer = Mark.Length + sizeof(long);
                packed = false;
                if (stream.Length < trailer)
                {
                    return null;
                }
                stream.Seek(-trailer, SeekOrigin.End);
                long areaLength = reader.ReadInt64();
                if (!reader.ReadBytes(Mark.Length).SequenceEqual(Mark) || areaLength < 0 || areaLength > stream.Length - trailer)
                {
                    return null;
                }
                packed = true;
                long areaStart = stream.Length - trailer - areaLength;
                long start = offset + position;
                if (start < 0 || start + sizeof(int) > areaLength)
                {
                    return null;
                }
                stream.Seek(areaStart + start, SeekOrigin.Begin);
                int length = reader.ReadInt32();
                if (length < 0 || start + sizeof(int) + length > areaLength)
                {
                    return null;
                }
                byte[] data = reader.ReadBytes(length);
                position = start + sizeof(int) + length;
                return data;
            }
        }

        /// <summary>
        /// Decrypts packed data: AES with the SHA-256 of the key, the IV in the first 16 bytes.
        /// </summary>
        public static byte[] Decrypt(byte[] data, string key)
        {
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
                aes.IV = data.Take(16).ToArray();
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                }
            }
        }
    }
}
