using Aspose.Cells;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Utility;

public static class VbaModuleExtensions
{
    /// <summary>
    /// Reads a module of the workbook's VBA project. A document module is the workbook's own when
    /// no worksheet has its code name, else that worksheet's.
    /// </summary>
    public static VbaModule GetVbaModule(this Aspose.Cells.Vba.VbaModule module, Workbook workbook)
    {
        return new VbaModule
        {
            Name = module.Name,
            Type = module.Type switch
            {
                Aspose.Cells.Vba.VbaModuleType.Procedural => VbaModuleType.Module,
                Aspose.Cells.Vba.VbaModuleType.Class => VbaModuleType.Class,
                Aspose.Cells.Vba.VbaModuleType.Designer => VbaModuleType.UserForm,
                _ => workbook.Worksheets.Any(x => x.CodeName == module.Name) ? VbaModuleType.Worksheet : VbaModuleType.Workbook
            },
            Code = module.Codes
        };
    }
}
