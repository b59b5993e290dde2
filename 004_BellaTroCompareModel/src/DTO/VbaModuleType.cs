/*
 * Kinds of VBA module container, from worksheet code to class modules.
 */
namespace BellaTro.Compare.Model.DTO;

public enum VbaModuleType
{
    Worksheet,
    Workbook,
    UserForm,
    Module,
    Class
}
