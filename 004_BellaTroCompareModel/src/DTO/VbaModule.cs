namespace BellaTro.Compare.Model.DTO;

/// <summary>
/// One VBA module read from a workbook: its name, kind and code.
/// </summary>
public class VbaModule
{
    public string Name { get; set; }
    public VbaModuleType Type { get; set; }
    public string Code { get; set; }

    /// <summary>
    /// The number of code lines; empty code has none.
    /// </summary>
    public int LineCount => string.IsNullOrEmpty(Code) ? 0 : Code.TrimEnd('\r', '\n').Split('\n').Length;
}
