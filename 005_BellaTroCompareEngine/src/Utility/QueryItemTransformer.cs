/*
 * Rewrites a Power Query step formula so that it refers to the step before it in the second list
 * instead of the one before it in the first. Each step name is looked up in its own list, and the
 * item just before it is taken as its previous step. When the two previous steps differ in name,
 * the formula is parsed, and each identifier equal to the old name in quoted form is replaced by
 * the new one.
 */
using System.Text.RegularExpressions;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Aspose.Cells.QueryTables;
using BellaTro.Compare.Model.Changes.Query;
using BellaTro.Tools.Parser;

namespace BellaTro.Compare.Engine.Utility;

public class QueryItemTransformer(List<PowerQueryFormulaItem> items1, List<PowerQueryFormulaItem> items2)
{
    private readonly List<PowerQueryFormulaItem> _items1 = items1;
    private readonly List<PowerQueryFormulaItem> _items2 = items2;

    public string TransformQueryItem(string step1, string step2, string formula, out TransformedStep? result)
    {
        (PowerQueryFormulaItem? previousItem1, PowerQueryFormulaItem? previousItem2) =
            DeterminePreviousItems(step1, step2);

        // If either side has no previous step, or both previous steps share a name, the formula is
        // returned unchanged and result is null.
        if (previousItem1 == null || previousItem2 == null || previousItem1.Name == previousItem2.Name)
        {
            result = null;
            return formula;
        }

        result = new TransformedStep { Step1 = previousItem1.Name, Step2 = previousItem2.Name };
        return ReplacePreviousItemName(previousItem1.Name, previousItem2.Name, formula);
    }

    private (PowerQueryFormulaItem? previousItem1, PowerQueryFormulaItem? previousItem2) DeterminePreviousItems(
        string step1, string step2)
    {
        var currentIndex1 = _items1.FindIndex(x => x.Name == step1);
        var currentIndex2 = _items2.FindIndex(x => x.Name == step2);
        // Index 0 (first step) and -1 (not found) have no predecessor, so both sides come back
        // null; a step at index 3 yields the item at index 2.
        return currentIndex1 > 0 && currentIndex2 > 0
            ? (_items1[currentIndex1 - 1], _items2[currentIndex2 - 1])
            : (null, null);
    }

    private string ReplacePreviousItemName(string old, string @new, string formula)
    {
        var inputStream = new AntlrInputStream(formula);
        var lexer = new PowerQueryLexer(inputStream);

        var commonTokenStream = new CommonTokenStream(lexer);

        var parser = new PowerQueryParser(commonTokenStream);

        var parserInterpreter = parser.Interpreter;
        parserInterpreter.PredictionMode = PredictionMode.SLL;

        ParserRuleContext tree;
        try
        {
            // Faster SLL prediction is tried first; if that throws, the stream and parser are
            // reset and the whole formula is reparsed as a document with full LL.
            tree = parser.expression();
        }
        catch (Exception)
        {
            commonTokenStream.Reset();
            parser.Reset();
            parserInterpreter.PredictionMode = PredictionMode.LL;
            tree = parser.document();
        }

        var visitor = new PowerQueryVisitor();
        // ReSharper disable once ExpressionResultUnused
        visitor.Visit(tree);

        var results = visitor.GetResults();
        var oldQuoted = QuoteIdentifier(old);
        var newQuoted = QuoteIdentifier(@new);

        // Spans come from each matching context's start token, which gives inclusive character
        // offsets into the formula.
        var resultsToReload = results
            .Where(x => x.Value == oldQuoted)
            .Select(x => (startIndex: x.Context.Start.StartIndex, stopIndex: x.Context.Start.StopIndex))
            .ToList();

        var rewrittenFormula = formula;
        // Replacing from the last match backwards keeps the earlier start offsets valid when the
        // new name has a different length.
        foreach (var result in resultsToReload.OrderByDescending(x => x.startIndex))
        {
            var length = result.stopIndex - result.startIndex + 1;
            rewrittenFormula = rewrittenFormula.Remove(result.startIndex, length)
                .Insert(result.startIndex, newQuoted);
        }

        return rewrittenFormula;
    }

    private string QuoteIdentifier(string value)
    {
        var keywords = new HashSet<string>(StringComparer.Ordinal)
        {
            "and", "as", "each", "else", "error", "false", "if", "in",
            "is", "let", "meta", "not", "null", "or", "otherwise", "section",
            "shared", "then", "true", "try", "type"
        };
        var regex = new Regex("^[\\p{L}_][_.\\p{L}\\p{N}\\p{Mn}\\p{Mc}\\p{Pc}\\p{Cf}]*$");

        // Keywords, and names that don't fit the plain identifier pattern, take the #"..." form,
        // so "Changed Type" becomes #"Changed Type" and matches the identifier text the parser
        // produced.
        return keywords.Contains(value) || !regex.IsMatch(value) ? "#\"" + value + "\"" : value;
    }
}
