/*
 * Names of inserted and deleted VBA modules, and the pairs of module names matched across the two
 * workbooks.
 */
namespace BellaTro.Compare.API.Models;

public class VbaModuleStructure
{
		public List<string> InsertedModules { get; set; } = null!;
		public List<string> DeletedModules { get; set; } = null!;

		public List<MatchingModule> MatchingModules { get; set; } = null!;
}

public class MatchingModule
{
		/// <summary>
		/// Name1 is the module name in the first workbook and Name2 the name in the second.
		/// </summary>
		public string Name1 { get; set; } = null!;
		public string Name2 { get; set; } = null!;
}
