// Replacement of the used surface of a paid spreadsheet library: worksheets (Worksheet, WorksheetCollection,
// VisibilityType). WorkbookReader fills them from the file through DocumentFormat.OpenXml.
using System.Collections;
using Aspose.Cells.Drawing;
using Aspose.Cells.Tables;

namespace Aspose.Cells
{
    public class Worksheet
    {
        internal Worksheet(Workbook workbook, string name)
        {
            Workbook = workbook;
            Name = name;
            Cells = new Cells(this);
            PageSetup = new PageSetup();
            ListObjects = new ListObjectCollection(this);
            ConditionalFormattings = new ConditionalFormattingCollection();
            Hyperlinks = new HyperlinkCollection();
            Pictures = new PictureCollection();
        }

        public Workbook Workbook { get; }

        public string Name { get; internal set; }

        /// <summary>The 0-based position among the workbook's sheets.</summary>
        public int Index { get; internal set; }

        public Cells Cells { get; }

        public VisibilityType VisibilityType { get; internal set; } = VisibilityType.Visible;

        public bool IsVisible => VisibilityType == VisibilityType.Visible;

        /// <summary>True when the sheet's contents are protected.</summary>
        public bool IsProtected { get; internal set; }

        /// <summary>
        /// The sheet's revision id, a GUID that stays with the sheet when it is renamed or moved; null when the file
        /// has none.
        /// </summary>
        public string UniqueId { get; internal set; }

        /// <summary>The sheet's id in the workbook (sheetId), which stays with it when it is renamed or moved.</summary>
        public int TabId { get; internal set; }

        /// <summary>The name of the sheet's document module in the VBA project; null when the file gives none.</summary>
        public string CodeName { get; internal set; }

        public bool IsGridlinesVisible { get; set; } = true;

        public PageSetup PageSetup { get; }

        public ListObjectCollection ListObjects { get; }

        public ConditionalFormattingCollection ConditionalFormattings { get; }

        public HyperlinkCollection Hyperlinks { get; }

        public PictureCollection Pictures { get; }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly Workbook _workbook;
        private readonly List<Worksheet> _sheets = new();

        internal WorksheetCollection(Workbook workbook)
        {
            _workbook = workbook;
            Names = new NameCollection();
        }

        public int Count => _sheets.Count;

        public Worksheet this[int index] => _sheets[index];

        /// <summary>The sheet with that name, or null.</summary>
        public Worksheet this[string name] => _sheets.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>The workbook's defined names.</summary>
        public NameCollection Names { get; }

        public int ActiveSheetIndex { get; set; }

        public Worksheet Add(string name)
        {
            var sheet = new Worksheet(_workbook, name) { Index = _sheets.Count, TabId = _sheets.Count == 0 ? 1 : _sheets.Max(x => x.TabId) + 1 };
            _sheets.Add(sheet);
            return sheet;
        }

        public void Clear()
        {
            _sheets.Clear();
            ActiveSheetIndex = 0;
        }

        public IEnumerator<Worksheet> GetEnumerator() => _sheets.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum VisibilityType
    {
        Visible,
        Hidden,
        VeryHidden
    }
}
