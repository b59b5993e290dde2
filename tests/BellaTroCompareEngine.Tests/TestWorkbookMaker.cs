// Test-data helper: writes small .xlsx/.xlsm workbooks that hold what the spreadsheet replacement (stubs/Aspose.Cells)
// reads: values, formulas, hidden rows/columns, sheet states, defined names, a Power Query DataMashup part and a VBA
// project. Uses ClosedXML for the sheets, DocumentFormat.OpenXml for the extra parts and OpenMcdf for vbaProject.bin
// (all three come with a reference to stubs/Aspose.Cells).
using System.IO.Compression;
using System.Text;
using ClosedXML.Excel;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using OpenMcdf;

namespace BellaTroCompareEngine.Tests;

public static class TestWorkbookMaker
{
    /// <summary>
    /// Adds a Power Query DataMashup part holding the given section document (e.g. "section Section1;\r\n\r\nshared
    /// Query1 = let\r\n    Source = 1\r\nin\r\n    Source;"). groups maps a query name to its group name (optional).
    /// </summary>
    public static void AddPowerQuery(string path, string section1, IDictionary<string, string> groups = null)
    {
        var package = new MemoryStream();
        // leaveOpen keeps package usable after the archive is disposed, which is when its central
        // directory is written, so the length and bytes are only read after this block.
        using (var zip = new ZipArchive(package, ZipArchiveMode.Create, true))
        {
            void Add(string name, string text)
            {
                // Each entry's writer is disposed before the next CreateEntry, since a zip in
                // Create mode allows one open entry at a time; the encoding writes no byte order
                // mark.
                using var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false));
                writer.Write(text);
            }
            Add("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"xml\" ContentType=\"text/xml\" /><Default Extension=\"m\" ContentType=\"application/x-ms-m\" /></Types>");
            Add("Config/Package.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Package xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Version>1.0.0.0</Version><MinVersion>1.0.0.0</MinVersion><Culture>en-US</Culture></Package>");
            Add("Formulas/Section1.m", section1);
        }

        var items = new StringBuilder();
        // With null or no groups, the Items element stays empty.
        if (groups is { Count: > 0 })
        {
            // Each distinct group name gets one fresh GUID, so queries in the same group share an
            // ID; for example, {Q1: Sales, Q2: Sales} gives a single ID used twice.
            var ids = groups.Values.Distinct().ToDictionary(x => x, _ => Guid.NewGuid().ToString());
            var json = "[" + string.Join(",", ids.Select(x => $"{{\"Id\":\"{x.Value}\",\"Name\":\"{x.Key}\",\"Description\":null,\"ParentId\":null,\"Order\":0}}")) + "]";
            // The JSON list sits inside an XML attribute, so SecurityElement.Escape turns its
            // quotes into &quot;.
            items.Append($"<Item><ItemLocation><ItemType>AllFormulas</ItemType><ItemPath /></ItemLocation><StableEntries><Entry Type=\"QueryGroups\" Value=\"s{System.Security.SecurityElement.Escape(json)}\" /></StableEntries></Item>");
            foreach (var (query, group) in groups)
            {
                // The query name is escaped in the path, so "My Query" appears as
                // Section1/My%20Query.
                items.Append($"<Item><ItemLocation><ItemType>Formula</ItemType><ItemPath>Section1/{Uri.EscapeDataString(query)}</ItemPath></ItemLocation><StableEntries><Entry Type=\"QueryGroupID\" Value=\"s{ids[group]}\" /></StableEntries></Item>");
            }
        }
        var metadataXml = Encoding.UTF8.GetBytes($"<?xml version=\"1.0\" encoding=\"utf-8\"?><LocalPackageMetadataFile xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Items>{items}</Items></LocalPackageMetadataFile>");
        var permissions = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><PermissionList xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><CanEvaluateFuturePackages>false</CanEvaluateFuturePackages><FirewallEnabled>true</FirewallEnabled></PermissionList>");

        var binary = new MemoryStream();
        // BinaryWriter writes little-endian ints, each length followed by its bytes; leaveOpen
        // keeps binary readable once the writer is disposed and flushed.
        using (var writer = new BinaryWriter(binary, Encoding.UTF8, true))
        {
            writer.Write(0);
            writer.Write((int)package.Length);
            writer.Write(package.ToArray());
            writer.Write(permissions.Length);
            writer.Write(permissions);
            // This length covers the metadata block up to the permission bindings: the zero int,
            // the XML length int, the XML and the trailing zero int, so 300 bytes of XML give 312.
            writer.Write(4 + 4 + metadataXml.Length + 4);
            writer.Write(0);
            writer.Write(metadataXml.Length);
            writer.Write(metadataXml);
            writer.Write(0);
            writer.Write(0); // permission bindings
        }

        // The binary is stored as base64 text inside a custom XML part of the workbook.
        using var document = SpreadsheetDocument.Open(path, true);
        var part = document.WorkbookPart.AddCustomXmlPart(CustomXmlPartType.CustomXml);
        using var stream = part.GetStream(FileMode.Create);
        // Writes little-endian UTF-16 with a byte order mark to match the utf-16 declaration; the
        // using declarations dispose writer, stream and then document, so the text is flushed
        // before the package is saved.
        using var xml = new StreamWriter(stream, new UnicodeEncoding(false, true));
        xml.Write("<?xml version=\"1.0\" encoding=\"utf-16\"?><DataMashup xmlns=\"http://schemas.microsoft.com/DataMashup\">"
            + Convert.ToBase64String(binary.ToArray()) + "</DataMashup>");
    }

    /// <summary>
    /// Makes the workbook macro-enabled (save it as .xlsm) and adds a VBA project with the given modules. kind is
    /// "Module", "Class" or "Document" (a sheet's or the workbook's module). Codes are given without Attribute lines.
    /// </summary>
    public static void AddVbaProject(string path, params (string Name, string Kind, string Code)[] modules)
    {
        var cfb = new MemoryStream();
        // LeaveOpen keeps cfb alive after the root storage is disposed, so it can be fed into the
        // workbook afterwards.
        using (var root = RootStorage.Create(cfb, OpenMcdf.Version.V3, StorageModeFlags.LeaveOpen))
        {
            var project = new StringBuilder("ID=\"{00000000-0000-0000-0000-000000000000}\"\r\n");
            foreach (var module in modules)
            {
                // Each module adds one line to the PROJECT text; Document modules get a
                // /&H00000000 suffix, and the others are listed as Kind=Name.
                project.Append(module.Kind == "Document" ? $"Document={module.Name}/&H00000000\r\n" : $"{module.Kind}={module.Name}\r\n");
            }
            project.Append("Name=\"VBAProject\"\r\n");
            WriteStream(root, "PROJECT", Encoding.Latin1.GetBytes(project.ToString()));

            var vba = root.CreateStorage("VBA");
            var dir = new MemoryStream();
            // Each dir record is a two-byte id, a four-byte data length and the data, so a
            // one-character Latin1 name takes 2 + 4 + 1 = 7 bytes.
            void Record(ushort id, byte[] data)
            {
                dir.Write(BitConverter.GetBytes(id));
                dir.Write(BitConverter.GetBytes(data.Length));
                dir.Write(data);
            }
            Record(0x0001, BitConverter.GetBytes(1));            // PROJECTSYSKIND: 32-bit Windows
            Record(0x0003, BitConverter.GetBytes((ushort)1252)); // PROJECTCODEPAGE
            Record(0x0004, Encoding.Latin1.GetBytes("VBAProject"));
            dir.Write(BitConverter.GetBytes((ushort)0x0009));    // PROJECTVERSION: size 4, then 6 bytes
            dir.Write(BitConverter.GetBytes(4));
            dir.Write(BitConverter.GetBytes(1));
            dir.Write(BitConverter.GetBytes((ushort)0));
            // The count comes from modules.Length, the same array the loop below walks, so it
            // agrees with the number of module record groups written.
            Record(0x000F, BitConverter.GetBytes((ushort)modules.Length));
            Record(0x0013, BitConverter.GetBytes((ushort)0xFFFF));
            foreach (var module in modules)
            {
                Record(0x0019, Encoding.Latin1.GetBytes(module.Name));
                Record(0x0047, Encoding.Unicode.GetBytes(module.Name));
                Record(0x001A, Encoding.Latin1.GetBytes(module.Name));
                Record(0x0032, Encoding.Unicode.GetBytes(module.Name));
                Record(0x0031, BitConverter.GetBytes(0));
                // Only Kind "Module" gets the first id; Class and Document both get the second,
                // and both records are empty.
                Record(module.Kind == "Module" ? (ushort)0x0021 : (ushort)0x0022, []);
                Record(0x002B, []);
                // A VB_Name attribute naming the module goes in front of the given code before it
                // is compressed into a stream named after the module.
                var code = $"Attribute VB_Name = \"{module.Name}\"\r\n" + module.Code;
                WriteStream(vba, module.Name, Compress(Encoding.Latin1.GetBytes(code)));
            }
            Record(0x0010, []);
            // The dir stream is written only after the loop and the closing record, so it holds
            // every record.
            WriteStream(vba, "dir", Compress(dir.ToArray()));
            WriteStream(vba, "_VBA_PROJECT", [0xCC, 0x61, 0xFF, 0xFF, 0x00, 0x00, 0x00]);
            root.Flush();
        }

        using var document = SpreadsheetDocument.Open(path, true);
        document.ChangeDocumentType(SpreadsheetDocumentType.MacroEnabledWorkbook);
        var part = document.WorkbookPart.AddNewPart<VbaProjectPart>();
        // Writing the compound file left cfb at its end, so it is rewound before FeedData copies
        // it.
        cfb.Position = 0;
        part.FeedData(cfb);
    }

    private static void WriteStream(Storage storage, string name, byte[] data)
    {
        using var stream = storage.CreateStream(name);
        stream.Write(data);
    }

    /// <summary>
    /// MS-OVBA compression with literal tokens only (valid, if not small): full 4096-byte chunks go raw, the last one
    /// as literals, which holds up to 3640 bytes.
    /// </summary>
    private static byte[] Compress(byte[] data)
    {
        var output = new MemoryStream();
        // The leading 1 is the container signature; for empty data it is the whole output, and
        // data whose length is a multiple of 4096 gets no literal chunk.
        output.WriteByte(1);
        for (var start = 0; start < data.Length; start += 4096)
        {
            var length = Math.Min(4096, data.Length - start);
            if (length == 4096)
            {
                // 0x3000 marks an uncompressed chunk, and 4095 is the chunk size minus 3: 2 header
                // bytes plus 4096 data bytes.
                output.Write(BitConverter.GetBytes((ushort)(0x3000 | 4095)));
                output.Write(data, start, 4096);
                continue;
            }
            // A literal chunk takes the data, one flag byte per 8 bytes and a 2-byte header, so
            // 3640 + 455 + 2 = 4097 fits the 4098-byte chunk limit, while 3641 would need 4099.
            if (length > 3640)
            {
                throw new ArgumentException("The test compressor takes up to 3640 bytes after the last full 4096.");
            }
            var chunk = new MemoryStream();
            for (var i = 0; i < length; i += 8)
            {
                // A zero flag byte marks up to the next 8 tokens as literals, so 10 bytes become
                // flag, 8 bytes, flag, 2 bytes: 12 bytes in all.
                chunk.WriteByte(0);
                chunk.Write(data, start + i, Math.Min(8, length - i));
            }
            // 0xB000 sets the compressed flag and signature, and the size field is the chunk size
            // with its header minus 3, so those 12 bytes give 11 and the header 0xB00B.
            output.Write(BitConverter.GetBytes((ushort)(0xB000 | (chunk.Length + 2 - 3))));
            output.Write(chunk.ToArray());
        }
        return output.ToArray();
    }
}
