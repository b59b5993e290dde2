// Replacement of the used surface of a paid spreadsheet library: the workbook's defined names (Name, NameCollection),
// read from the file's definedNames element by WorkbookReader.
using System.Collections;

namespace Aspose.Cells
{
    public class NameCollection : IEnumerable<Name>
    {
        private readonly List<Name> _names = new();

        internal NameCollection()
        {
        }

        public int Count => _names.Count;

        public Name this[int index] => _names[index];

        internal void Add(Name name) => _names.Add(name);

        public IEnumerator<Name> GetEnumerator() => _names.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Name
    {
        internal Name(string text, string refersTo, int sheetIndex, bool isVisible)
        {
            Text = text;
            RefersTo = refersTo;
            SheetIndex = sheetIndex;
            IsVisible = isVisible;
        }

        /// <summary>The name itself, such as "TaxRate" (without a sheet prefix).</summary>
        public string Text { get; }

        /// <summary>What the name stands for, with a leading "=", such as "=Sheet1!$B$2".</summary>
        public string RefersTo { get; }

        /// <summary>0 for a name of the whole workbook; for a name scoped to a sheet, that sheet's index plus one.</summary>
        public int SheetIndex { get; }

        public bool IsVisible { get; }
    }
}
