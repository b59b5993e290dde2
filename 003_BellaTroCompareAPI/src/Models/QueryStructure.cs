/*
 * Names of inserted and deleted queries, and the pairs of query names matched across the two
 * workbooks.
 */
namespace BellaTro.Compare.API.Models;

public class QueryStructure
{
		public List<string> InsertedQueries { get; set; } = null!;
		public List<string> DeletedQueries { get; set; } = null!;

		public List<MatchingQuery> MatchingQueries { get; set; } = null!;
}

public class MatchingQuery
{
		/// <summary>
		/// Name1 is the name in the first workbook and Name2 the name in the second.
		/// </summary>
		public string Name1 { get; set; } = null!;
		public string Name2 { get; set; } = null!;
}
