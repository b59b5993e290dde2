// Replacement of the used surface of a paid spreadsheet library: icon-set conditional formats
// (ConditionalFormattingCollection, FormatConditionCollection, FormatCondition, IconSet and their values). Held in
// memory and written by WorkbookWriter through ClosedXML.
namespace Aspose.Cells
{
    public class ConditionalFormattingCollection
    {
        private readonly List<FormatConditionCollection> _items = new();

        internal ConditionalFormattingCollection()
        {
        }

        internal IEnumerable<FormatConditionCollection> Items => _items;

        public FormatConditionCollection this[int index] => _items[index];

        /// <summary>Adds an empty set of conditions and returns its index.</summary>
        public int Add()
        {
            _items.Add(new FormatConditionCollection());
            return _items.Count - 1;
        }
    }

    /// <summary>
    /// Conditions that apply to the same areas.
    /// </summary>
    public class FormatConditionCollection
    {
        private readonly List<FormatCondition> _conditions = new();
        private readonly List<CellArea> _areas = new();

        internal FormatConditionCollection()
        {
        }

        internal IEnumerable<FormatCondition> Conditions => _conditions;
        internal IEnumerable<CellArea> Areas => _areas;

        public FormatCondition this[int index] => _conditions[index];

        public int AddArea(CellArea area)
        {
            _areas.Add(area);
            return _areas.Count - 1;
        }

        public int AddCondition(FormatConditionType type)
        {
            _conditions.Add(new FormatCondition(type));
            return _conditions.Count - 1;
        }
    }

    public class FormatCondition
    {
        internal FormatCondition(FormatConditionType type)
        {
            Type = type;
            IconSet = new IconSet();
        }

        internal FormatConditionType Type { get; }

        public IconSet IconSet { get; }
    }

    public class IconSet
    {
        internal IconSet()
        {
            Cfvos = new ConditionalFormattingValueCollection();
        }

        public IconSetType Type { get; set; } = IconSetType.TrafficLights3;

        /// <summary>Shows the icons in the opposite order.</summary>
        public bool Reverse { get; set; }

        /// <summary>False shows the icon alone, without the cell's value.</summary>
        public bool ShowValue { get; set; } = true;

        /// <summary>The thresholds, one for each icon (three for a three-icon set).</summary>
        public ConditionalFormattingValueCollection Cfvos { get; }
    }

    public class ConditionalFormattingValueCollection
    {
        private readonly List<ConditionalFormattingValue> _values = new()
        {
            new ConditionalFormattingValue { Type = FormatConditionValueType.Percent, Value = 0 },
            new ConditionalFormattingValue { Type = FormatConditionValueType.Percent, Value = 33 },
            new ConditionalFormattingValue { Type = FormatConditionValueType.Percent, Value = 67 }
        };

        internal ConditionalFormattingValueCollection()
        {
        }

        internal IEnumerable<ConditionalFormattingValue> Values => _values;

        public ConditionalFormattingValue this[int index] => _values[index];
    }

    public class ConditionalFormattingValue
    {
        internal ConditionalFormattingValue()
        {
        }

        public FormatConditionValueType Type { get; set; }

        public object Value { get; set; }
    }

    public enum FormatConditionType
    {
        IconSet
    }

    public enum IconSetType
    {
        TrafficLights3
    }

    public enum FormatConditionValueType
    {
        Number,
        Percent
    }
}
