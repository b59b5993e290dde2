using Aspose.Cells;

namespace BellaTro.Compare.Engine.IO;

/// <summary>
/// Opens a workbook file (.xlsx, .xlsm) for comparison.
/// </summary>
public static class ExcelReader
{
    public static Workbook LoadFile(string path)
    {
        return new Workbook(path);
    }
}
