/*
 * Walks a Power Query parse tree, recording each identifier expression's context and identifier
 * text in one list read back through GetResults.
 */
using Antlr4.Runtime;
using BellaTro.Tools.Parser;

namespace BellaTro.Compare.Engine.Utility;

internal class PowerQueryVisitor : PowerQueryParserBaseVisitor<object>
{
    private readonly List<PowerQueryVisitorResult> _results = new();

    public override object VisitIdentifier_expression(PowerQueryParser.Identifier_expressionContext context)
    {
        _results.Add(new PowerQueryVisitorResult { Context = context, Value = context.IDENTIFIER().GetText() });
        // Keeps descending so nested identifier expressions are recorded too.
        return VisitChildren(context);
    }

    public List<PowerQueryVisitorResult> GetResults()
    {
        return _results;
    }
}

internal class PowerQueryVisitorResult
{
    public ParserRuleContext Context { get; set; }
    public string Value { get; set; }
}
