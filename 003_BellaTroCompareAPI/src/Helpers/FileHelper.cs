using System.Reflection;

namespace BellaTro.Compare.API.Helpers;

/// <summary>
/// Reads files that are embedded in this assembly.
/// </summary>
public static class FileHelper
{
    /// <summary>
    /// The path is relative to the assembly, with folders joined by '/' or '\'. The resource name
    /// is the assembly name followed by the path with dots, so "Resources/Logo.png" is read from
    /// "BellaTro.Compare.API.Resources.Logo.png".
    /// </summary>
    public static Stream GetEmbeddedFile(string path)
    {
        var assembly = Assembly.GetExecutingAssembly();
        var name = assembly.GetName().Name + "." + path.Replace('/', '.').Replace('\\', '.');
        return assembly.GetManifestResourceStream(name)
            ?? throw new FileNotFoundException($"Embedded file '{path}' not found.", name);
    }
}
