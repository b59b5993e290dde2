// Part of the replacement of a paid spreadsheet library: reads the Power Query queries from the workbook's DataMashup
// part (a customXml item holding base64 of a binary stream: a zip package with Formulas/Section1.m, then permissions,
// then metadata that names each query's group), and splits the section document into queries and let-steps.
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
using Aspose.Cells.QueryTables;
using DocumentFormat.OpenXml.Packaging;

namespace Aspose.Cells
{
    /// <summary>
    /// Finds the custom XML part whose root is the DataMashup element, skipping parts that are not
    /// well-formed XML, base64-decodes it and reads its length-prefixed blocks: version, zip
    /// package, permissions and, when four or more bytes remain, metadata. The Formulas/Section1.m
    /// text is cut into members by a character scanner that steps over strings, quoted names,
    /// comments, brackets and nested let…in pairs. Each member becomes a parameter
    /// (IsParameterQuery = true in its meta record), a function (its expression, or the step its
    /// let returns, opens with a parameter list and =&gt;) or a plain query with let-steps, named
    /// with its group from the metadata's XML. No matching part gives null.
    /// </summary>
    internal static class MashupReader
    {
        private const string MashupNamespace = "http://schemas.microsoft.com/DataMashup";

        internal static DataMashup Read(IEnumerable<CustomXmlPart> parts)
        {
            foreach (var part in parts)
            {
                XDocument document;
                using (var stream = part.GetStream())
                {
                    try
                    {
                        document = XDocument.Load(stream);
                    }
                    catch (System.Xml.XmlException)
                    {
                        continue;
                    }
                }
                if (document.Root is { } root && root.Name == XName.Get("DataMashup", MashupNamespace))
                {
                    return Parse(Convert.FromBase64String(root.Value.Trim()));
                }
            }
            return null;
        }

        internal static DataMashup Parse(byte[] data)
        {
            using var reader = new BinaryReader(new MemoryStream(data));
            reader.ReadInt32(); // version
            var packageParts = reader.ReadBytes(reader.ReadInt32());
            reader.ReadBytes(reader.ReadInt32()); // permissions
            var metadata = data.Length - reader.BaseStream.Position >= 4 ? reader.ReadBytes(reader.ReadInt32()) : [];

            string section;
            using (var zip = new ZipArchive(new MemoryStream(packageParts), ZipArchiveMode.Read))
            {
                var entry = zip.GetEntry("Formulas/Section1.m");
                if (entry is null)
                {
                    return new DataMashup([]);
                }
                using var text = new StreamReader(entry.Open(), Encoding.UTF8);
                section = text.ReadToEnd();
            }

            var groups = ReadGroups(metadata);
            return new DataMashup(SplitSection(section).Select(x => CreateFormula(x.Name, x.Expression, groups.GetValueOrDefault(x.Name))));
        }

        /// <summary>
        /// The group name of each query, from the metadata's XML: each formula item's QueryGroupID entry, and the
        /// QueryGroups entry (a JSON list of groups with Id and Name).
        /// </summary>
        private static Dictionary<string, string> ReadGroups(byte[] metadata)
        {
            var result = new Dictionary<string, string>();
            if (metadata.Length < 8)
            {
                return result;
            }
            var length = BitConverter.ToInt32(metadata, 4);
            if (length <= 0 || 8 + length > metadata.Length)
            {
                return result;
            }
            XDocument document;
            try
            {
                using var stream = new MemoryStream(metadata, 8, length);
                document = XDocument.Load(stream);
            }
            catch (System.Xml.XmlException)
            {
                return result;
            }

            var groupNames = new Dictionary<string, string>();
            var queryGroups = new Dictionary<string, string>();
            foreach (var item in document.Descendants().Where(x => x.Name.LocalName == "Item"))
            {
                var path = item.Descendants().FirstOrDefault(x => x.Name.LocalName == "ItemPath")?.Value ?? "";
                foreach (var entry in item.Descendants().Where(x => x.Name.LocalName == "Entry"))
                {
                    var type = (string)entry.Attribute("Type");
                    var value = (string)entry.Attribute("Value");
                    if (value is null || value.Length < 1)
                    {
                        continue;
                    }
                    // Entry values start with a letter for their type: "s" for a string.
                    value = value.Substring(1);
                    if (type == "QueryGroups")
                    {
                        try
                        {
                            using var json = JsonDocument.Parse(value);
                            foreach (var group in json.RootElement.EnumerateArray())
                            {
                                if (group.TryGetProperty("Id", out var id) && group.TryGetProperty("Name", out var name))
                                {
                                    groupNames[id.GetString() ?? ""] = name.GetString();
                                }
                            }
                        }
                        catch (JsonException)
                        {
                        }
                    }
                    else if (type == "QueryGroupID" && path.StartsWith("Section1/", StringComparison.Ordinal))
                    {
                        queryGroups[Uri.UnescapeDataString(path.Substring("Section1/".Length))] = value;
                    }
                }
            }
            foreach (var (query, groupId) in queryGroups)
            {
                if (groupNames.TryGetValue(groupId, out var name))
                {
                    result[query] = name;
                }
            }
            return result;
        }

        private static PowerQueryFormula CreateFormula(string name, string expression, string group)
        {
            var meta = SplitTopLevel(expression, "meta");
            if (meta.Count == 2 && meta[1].Contains("IsParameterQuery", StringComparison.Ordinal)
                && System.Text.RegularExpressions.Regex.IsMatch(meta[1], @"IsParameterQuery\s*=\s*true"))
            {
                return new PowerQueryFormulaParameter(name, group, expression, meta[0].Trim());
            }

            var steps = SplitLet(expression, out var result);
            if (IsFunction(expression) || (result is not null && steps.FirstOrDefault(x => x.Name == Unquote(result.Trim()))?.Value is { } last && IsFunction(last)))
            {
                return new PowerQueryFormulaFunction(name, group, expression, steps);
            }
            return new PowerQueryFormula(name, group, expression, steps);
        }

        private static bool IsFunction(string expression)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(expression.TrimStart(),
                @"^\((?:[^()""]|""[^""]*"")*\)\s*(?:as\s+(?:nullable\s+)?[A-Za-z]+\s*)?=>");
        }

        /// <summary>
        /// The shared members of a section document ("section Section1; shared Name = expression; ..."), names
        /// unquoted.
        /// </summary>
        internal static IEnumerable<(string Name, string Expression)> SplitSection(string section)
        {
            var members = SplitTopLevel(section, ";");
            foreach (var member in members)
            {
                var text = member.Trim();
                if (text.StartsWith("section ", StringComparison.Ordinal) || text.Length == 0)
                {
                    continue;
                }
                // Leading comments and attribute records ([ Description = "..." ]) come before the member's name.
                text = StripLeadingTrivia(text);
                if (text.StartsWith("shared ", StringComparison.Ordinal))
                {
                    text = text.Substring("shared ".Length).TrimStart();
                }
                var equals = IndexOfTopLevelEquals(text);
                if (equals < 0)
                {
                    continue;
                }
                yield return (Unquote(text.Substring(0, equals).Trim()), text.Substring(equals + 1).Trim());
            }
        }

        private static string StripLeadingTrivia(string text)
        {
            while (true)
            {
                text = text.TrimStart();
                if (text.StartsWith("//", StringComparison.Ordinal))
                {
                    var end = text.IndexOf('\n');
                    text = end < 0 ? "" : text.Substring(end + 1);
                }
                else if (text.StartsWith("/*", StringComparison.Ordinal))
                {
                    var end = text.IndexOf("*/", StringComparison.Ordinal);
                    text = end < 0 ? "" : text.Substring(end + 2);
                }
                else if (text.StartsWith('['))
                {
                    var end = SplitTopLevel(text, "]", afterBracket: true);
                    text = end.Count > 1 ? string.Join("]", end.Skip(1)) : "";
                }
                else
                {
                    return text;
                }
            }
        }

        /// <summary>
        /// The steps of a let-expression ("let a = 1, b = a + 1 in b") and its result expression; no steps when the
        /// expression is no let-expression.
        /// </summary>
        internal static List<PowerQueryFormulaItem> SplitLet(string expression, out string result)
        {
            result = null;
            var text = expression.Trim();
            if (!text.StartsWith("let", StringComparison.Ordinal) || text.Length < 4 || !char.IsWhiteSpace(text[3]))
            {
                return [];
            }
            var body = text.Substring(3);
            var parts = SplitTopLevel(body, "in");
            if (parts.Count < 2)
            {
                return [];
            }
            result = string.Join("in", parts.Skip(1));
            var items = new List<PowerQueryFormulaItem>();
            foreach (var step in SplitTopLevel(parts[0], ","))
            {
                var equals = IndexOfTopLevelEquals(step);
                if (equals < 0)
                {
                    continue;
                }
                items.Add(new PowerQueryFormulaItem(Unquote(step.Substring(0, equals).Trim()), step.Substring(equals + 1).Trim()));
            }
            return items;
        }

        private static string Unquote(string name)
        {
            return name.StartsWith("#\"", StringComparison.Ordinal) && name.EndsWith('"') && name.Length >= 3
                ? name.Substring(2, name.Length - 3).Replace("\"\"", "\"")
                : name;
        }

        private static int IndexOfTopLevelEquals(string text)
        {
            var index = 0;
            while (index < text.Length)
            {
                if (text[index] == '#' && index + 1 < text.Length && text[index + 1] == '"')
                {
                    index = SkipString(text, index + 1);
                    continue;
                }
                if (text[index] == '=' && (index + 1 >= text.Length || text[index + 1] != '>'))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        private static int SkipString(string text, int quote)
        {
            var index = quote + 1;
            while (index < text.Length)
            {
                if (text[index] == '"')
                {
                    if (index + 1 < text.Length && text[index + 1] == '"')
                    {
                        index += 2;
                        continue;
                    }
                    return index + 1;
                }
                index++;
            }
            return index;
        }

        /// <summary>
        /// Splits at a separator that stands outside brackets, strings, quoted names, comments and nested
        /// let-expressions. A word separator ("in", "meta") must stand as a whole word.
        /// </summary>
        private static List<string> SplitTopLevel(string text, string separator, bool afterBracket = false)
        {
            var parts = new List<string>();
            var depth = afterBracket ? -1 : 0;
            var lets = 0;
            var start = 0;
            var word = char.IsLetter(separator[0]);
            var index = afterBracket ? 1 : 0;
            while (index < text.Length)
            {
                var c = text[index];
                if (c == '"')
                {
                    index = SkipString(text, index);
                    continue;
                }
                if (c == '/' && index + 1 < text.Length && text[index + 1] == '/')
                {
                    var end = text.IndexOf('\n', index);
                    index = end < 0 ? text.Length : end;
                    continue;
                }
                if (c == '/' && index + 1 < text.Length && text[index + 1] == '*')
                {
                    var end = text.IndexOf("*/", index + 2, StringComparison.Ordinal);
                    index = end < 0 ? text.Length : end + 2;
                    continue;
                }
                if (separator == "]" && c == ']' && depth == -1)
                {
                    parts.Add(text.Substring(0, index));
                    parts.Add(text.Substring(index + 1));
                    return parts;
                }
                if (c == '(' || c == '[' || c == '{')
                {
                    depth++;
                }
                else if (c == ')' || c == ']' || c == '}')
                {
                    depth--;
                }
                else if (char.IsLetter(c) && (index == 0 || !IsNamePart(text[index - 1])))
                {
                    var end = index;
                    while (end < text.Length && IsNamePart(text[end]))
                    {
                        end++;
                    }
                    var token = text.Substring(index, end - index);
                    if (depth == 0 && token == "let")
                    {
                        lets++;
                    }
                    else if (depth == 0 && token == "in" && lets > 0)
                    {
                        lets--;
                    }
                    else if (word && depth == 0 && lets == 0 && token == separator)
                    {
                        parts.Add(text.Substring(start, index - start));
                        start = end;
                    }
                    index = end;
                    continue;
                }
                else if (!word && depth == 0 && lets == 0 && string.CompareOrdinal(text, index, separator, 0, separator.Length) == 0)
                {
                    parts.Add(text.Substring(start, index - start));
                    index += separator.Length;
                    start = index;
                    continue;
                }
                index++;
            }
            parts.Add(text.Substring(start));
            return parts;
        }

        private static bool IsNamePart(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '.';
    }
}
