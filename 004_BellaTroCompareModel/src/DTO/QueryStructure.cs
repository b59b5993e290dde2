/*
 * Groups Power Query formulas into inserted, deleted and matched pairs, each pair holding two
 * formulas.
 */
using Aspose.Cells.QueryTables;

namespace BellaTro.Compare.Model.DTO;

public class QueryStructure
{
	public List<PowerQueryFormula> InsertedQueries { get; set; }
	public List<PowerQueryFormula> DeletedQueries { get; set; }
	public List<(PowerQueryFormula, PowerQueryFormula)> MatchingQueries { get; set; }
}
