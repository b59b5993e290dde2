using Aspose.Cells;

namespace BellaTro.Compare.Model.DTO;

/// <summary>
/// Defined names of the two workbooks sorted into inserted, deleted and matched ones, each with the
/// worksheet it is scoped to (null for the workbook). A matched pair holds name 1, name 2, scope 1
/// and scope 2.
/// </summary>
public class DefinedNameStructure
{
    public List<(Name, string?)> InsertedDefinedNames { get; set; }
    public List<(Name, string?)> DeletedDefinedNames { get; set; }
    public List<(Name, Name, string?, string?)> MatchedDefinedNames { get; set; }
}
