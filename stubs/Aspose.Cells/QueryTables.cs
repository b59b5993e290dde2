// Replacement of the used surface of a paid spreadsheet library: the workbook's Power Query queries (DataMashup,
// PowerQueryFormula and its kinds, PowerQueryFormulaItem and the collections). MashupReader reads them from the
// file's DataMashup part.
using System.Collections;

namespace Aspose.Cells.QueryTables
{
    public class DataMashup
    {
        internal DataMashup(IEnumerable<PowerQueryFormula> formulas)
        {
            PowerQueryFormulas = new PowerQueryFormulaCollection(formulas);
        }

        public PowerQueryFormulaCollection PowerQueryFormulas { get; }
    }

    public class PowerQueryFormulaCollection : IEnumerable<PowerQueryFormula>
    {
        private readonly List<PowerQueryFormula> _formulas;

        internal PowerQueryFormulaCollection(IEnumerable<PowerQueryFormula> formulas)
        {
            _formulas = formulas.ToList();
        }

        public int Count => _formulas.Count;

        public PowerQueryFormula this[int index] => _formulas[index];

        public IEnumerator<PowerQueryFormula> GetEnumerator() => _formulas.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// One query of the section document: its name, its group, its whole definition and its let-steps.
    /// </summary>
    public class PowerQueryFormula
    {
        internal PowerQueryFormula(string name, string groupName, string formulaDefinition, IEnumerable<PowerQueryFormulaItem> items)
        {
            Name = name;
            GroupName = groupName;
            FormulaDefinition = formulaDefinition;
            PowerQueryFormulaItems = new PowerQueryFormulaItemCollection(items);
        }

        /// <summary>The query's name, unquoted (a name written #"My Query" is My Query).</summary>
        public string Name { get; }

        /// <summary>The name of the query's group, or null when it is in none.</summary>
        public string GroupName { get; }

        /// <summary>The query's expression as written after its "=", without the closing ";".</summary>
        public string FormulaDefinition { get; }

        public virtual PowerQueryFormulaType Type => PowerQueryFormulaType.Formula;

        /// <summary>The steps of the query's let-expression in order; empty when it is no let-expression.</summary>
        public PowerQueryFormulaItemCollection PowerQueryFormulaItems { get; }
    }

    /// <summary>
    /// A query whose value is a function.
    /// </summary>
    public class PowerQueryFormulaFunction : PowerQueryFormula
    {
        internal PowerQueryFormulaFunction(string name, string groupName, string formulaDefinition, IEnumerable<PowerQueryFormulaItem> items)
            : base(name, groupName, formulaDefinition, items)
        {
        }

        public override PowerQueryFormulaType Type => PowerQueryFormulaType.Function;
    }

    /// <summary>
    /// A parameter query (marked with IsParameterQuery=true in its meta record).
    /// </summary>
    public class PowerQueryFormulaParameter : PowerQueryFormula
    {
        internal PowerQueryFormulaParameter(string name, string groupName, string formulaDefinition, string value)
            : base(name, groupName, formulaDefinition, [])
        {
            Value = value;
        }

        /// <summary>The parameter's value as written, such as "\"C:\\data.csv\"" or 42 (the part before "meta").</summary>
        public string Value { get; }

        public override PowerQueryFormulaType Type => PowerQueryFormulaType.Parameter;
    }

    public enum PowerQueryFormulaType
    {
        Formula,
        Function,
        Parameter
    }

    public class PowerQueryFormulaItemCollection : IEnumerable<PowerQueryFormulaItem>
    {
        private readonly List<PowerQueryFormulaItem> _items;

        internal PowerQueryFormulaItemCollection(IEnumerable<PowerQueryFormulaItem> items)
        {
            _items = items.ToList();
        }

        public int Count => _items.Count;

        public PowerQueryFormulaItem this[int index] => _items[index];

        public IEnumerator<PowerQueryFormulaItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// One let-step: its name (unquoted) and its expression.
    /// </summary>
    public class PowerQueryFormulaItem
    {
        internal PowerQueryFormulaItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }
}

namespace Aspose.Cells.ExternalConnections
{
    using Aspose.Cells.QueryTables;

    public class ExternalConnectionCollection : IEnumerable<ExternalConnection>
    {
        private readonly List<ExternalConnection> _connections = new();

        internal ExternalConnectionCollection()
        {
        }

        public int Count => _connections.Count;

        public ExternalConnection this[int index] => _connections[index];

        /// <summary>The first connection that matches, or null.</summary>
        public ExternalConnection Find(Predicate<ExternalConnection> match) => _connections.Find(match);

        internal void Add(ExternalConnection connection) => _connections.Add(connection);

        public IEnumerator<ExternalConnection> GetEnumerator() => _connections.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A data connection of the workbook (xl/connections.xml).
    /// </summary>
    public class ExternalConnection
    {
        internal ExternalConnection(string name, PowerQueryFormula powerQueryFormula)
        {
            Name = name;
            PowerQueryFormula = powerQueryFormula;
        }

        public string Name { get; }

        /// <summary>The Power Query query that the connection loads (its Location), or null.</summary>
        public PowerQueryFormula PowerQueryFormula { get; }
    }
}
