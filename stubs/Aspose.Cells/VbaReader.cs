// Part of the replacement of a paid spreadsheet library: reads the VBA modules from vbaProject.bin, a compound file
// opened through OpenMcdf. The "dir" stream and each module's source are in the MS-OVBA compressed form, which
// Decompress undoes; the "PROJECT" stream tells module kinds apart.
using System.Text;
using Aspose.Cells.Vba;
using OpenMcdf;

namespace Aspose.Cells
{
    /// <summary>
    /// Copies the stream into memory and opens it as a compound file, then decompresses the VBA
    /// storage's "dir" stream and walks its records (a 2-byte id and a 4-byte size each),
    /// collecting each module's name, stream name, source offset and procedural flag and keeping an
    /// entry at each module terminator. The PROJECT stream's "Module=", "Class=", "BaseClass=" and
    /// "Document=" lines then give each module's kind; a non-procedural module that it doesn't list
    /// counts as Class. Each module's stream is decompressed from its offset and decoded with the
    /// project's code page, which is 1252 until a PROJECTCODEPAGE record says otherwise. The
    /// "Attribute VB_" lines are then dropped before the module is added. A missing module stream
    /// gives empty source, and a record that runs past the end of "dir" stops the walk instead of
    /// throwing.
    /// </summary>
    internal static class VbaReader
    {
        static VbaReader()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        internal static void Read(Stream stream, VbaModuleCollection modules)
        {
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            memory.Position = 0;
            using var root = RootStorage.Open(memory);
            var vba = root.OpenStorage("VBA");

            var dir = Decompress(ReadAll(vba, "dir"), 0);
            var encoding = Encoding.GetEncoding(1252);
            var entries = new List<(string Name, string Stream, int Offset, bool Procedural)>();
            string name = null, streamName = null;
            var offset = 0;
            var procedural = true;
            var position = 0;
            while (position + 6 <= dir.Length)
            {
                var id = BitConverter.ToUInt16(dir, position);
                var size = BitConverter.ToInt32(dir, position + 2);
                position += 6;
                // PROJECTVERSION's size field says 4 but 6 bytes follow.
                var length = id == 0x0009 ? 6 : size;
                if (length < 0 || position + length > dir.Length)
                {
                    break;
                }
                var data = new ReadOnlySpan<byte>(dir, position, length);
                switch (id)
                {
                    case 0x0003: // PROJECTCODEPAGE
                        encoding = Encoding.GetEncoding(BitConverter.ToUInt16(data));
                        break;
                    case 0x0019: // MODULENAME
                        name = encoding.GetString(data);
                        streamName = name;
                        offset = 0;
                        procedural = true;
                        break;
                    case 0x0047: // MODULENAMEUNICODE
                        name = Encoding.Unicode.GetString(data);
                        break;
                    case 0x001A: // MODULESTREAMNAME
                        streamName = encoding.GetString(data);
                        break;
                    case 0x0032: // MODULESTREAMNAME, Unicode
                        streamName = Encoding.Unicode.GetString(data);
                        break;
                    case 0x0031: // MODULEOFFSET
                        offset = BitConverter.ToInt32(data);
                        break;
                    case 0x0021: // MODULETYPE: procedural
                        procedural = true;
                        break;
                    case 0x0022: // MODULETYPE: document, class or designer
                        procedural = false;
                        break;
                    case 0x002B: // the module's TERMINATOR
                        if (name is not null)
                        {
                            entries.Add((name, streamName, offset, procedural));
                        }
                        name = null;
                        break;
                }
                position += length;
            }

            var kinds = ReadKinds(root, encoding);
            foreach (var entry in entries)
            {
                var code = vba.TryOpenStream(entry.Stream, out var moduleStream)
                    ? encoding.GetString(Decompress(ReadAll(moduleStream), entry.Offset))
                    : "";
                var type = kinds.TryGetValue(entry.Name, out var kind) ? kind
                    : entry.Procedural ? VbaModuleType.Procedural : VbaModuleType.Class;
                modules.Add(new VbaModule(entry.Name, type, VisibleCode(code)));
            }
        }

        /// <summary>
        /// The kind of each module from the PROJECT stream's lines: "Module=", "Class=", "BaseClass=" (a form) and
        /// "Document=Name/&amp;H00000000".
        /// </summary>
        private static Dictionary<string, VbaModuleType> ReadKinds(RootStorage root, Encoding encoding)
        {
            var kinds = new Dictionary<string, VbaModuleType>();
            if (!root.TryOpenStream("PROJECT", out var project))
            {
                return kinds;
            }
            var text = encoding.GetString(ReadAll(project));
            foreach (var line in text.Split(["\r\n", "\n"], StringSplitOptions.None))
            {
                var equals = line.IndexOf('=');
                if (equals < 0)
                {
                    continue;
                }
                var key = line.Substring(0, equals);
                var value = line.Substring(equals + 1);
                switch (key)
                {
                    case "Module":
                        kinds[value] = VbaModuleType.Procedural;
                        break;
                    case "Class":
                        kinds[value] = VbaModuleType.Class;
                        break;
                    case "BaseClass":
                        kinds[value] = VbaModuleType.Designer;
                        break;
                    case "Document":
                        kinds[value.Split('/')[0]] = VbaModuleType.Document;
                        break;
                }
            }
            return kinds;
        }

        /// <summary>
        /// The source without the "Attribute VB_..." lines that the VBA editor hides.
        /// </summary>
        private static string VisibleCode(string code)
        {
            var lines = code.Split("\r\n");
            return string.Join("\r\n", lines.Where(x => !x.StartsWith("Attribute VB_", StringComparison.Ordinal)));
        }

        private static byte[] ReadAll(Storage storage, string name)
        {
            using var stream = storage.OpenStream(name);
            return ReadAll(stream);
        }

        private static byte[] ReadAll(CfbStream stream)
        {
            using (stream)
            {
                using var memory = new MemoryStream();
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Undoes the MS-OVBA compression (2.4.1) of a container that starts at offset: a signature byte 1, then chunks
        /// of a 2-byte header and either 4096 raw bytes or flag bytes each followed by 8 literal bytes or copy tokens.
        /// </summary>
        internal static byte[] Decompress(byte[] data, int offset)
        {
            var output = new List<byte>(data.Length * 2);
            if (offset >= data.Length || data[offset] != 1)
            {
                return [];
            }
            var position = offset + 1;
            while (position + 2 <= data.Length)
            {
                var header = BitConverter.ToUInt16(data, position);
                var chunkEnd = Math.Min(data.Length, position + (header & 0x0FFF) + 3);
                var compressed = (header & 0x8000) != 0;
                position += 2;
                var chunkStart = output.Count;
                if (!compressed)
                {
                    var count = Math.Min(4096, data.Length - position);
                    output.AddRange(new ArraySegment<byte>(data, position, count));
                    position += count;
                    continue;
                }
                while (position < chunkEnd)
                {
                    var flags = data[position++];
                    for (var bit = 0; bit < 8 && position < chunkEnd; bit++)
                    {
                        if ((flags & (1 << bit)) == 0)
                        {
                            output.Add(data[position++]);
                            continue;
                        }
                        if (position + 2 > chunkEnd)
                        {
                            position = chunkEnd;
                            break;
                        }
                        var token = BitConverter.ToUInt16(data, position);
                        position += 2;
                        var difference = output.Count - chunkStart;
                        var bitCount = 4;
                        while ((1 << bitCount) < difference)
                        {
                            bitCount++;
                        }
                        var lengthMask = 0xFFFF >> bitCount;
                        var length = (token & lengthMask) + 3;
                        var copyOffset = (token >> (16 - bitCount)) + 1;
                        var source = output.Count - copyOffset;
                        for (var i = 0; i < length && source + i >= 0; i++)
                        {
                            output.Add(output[source + i]);
                        }
                    }
                }
                position = chunkEnd;
            }
            return output.ToArray();
        }
    }
}
