namespace BellaTro.Compare.Model.DTO;

/// <summary>
/// VBA modules of the two workbooks sorted into inserted, deleted and matched pairs.
/// </summary>
public class VbaModuleStructure
{
    public List<VbaModule> InsertedVbaModules { get; set; }
    public List<VbaModule> DeletedVbaModules { get; set; }
    public List<(VbaModule, VbaModule)> MatchingVbaModules { get; set; }
}
