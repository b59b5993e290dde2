// Replacement of the used surface of a paid spreadsheet library: a sheet's hyperlinks, pictures and page setup
// (HyperlinkCollection, PictureCollection, PageSetup, PaperSizeType, PageOrientationType). Held in memory and
// written by WorkbookWriter through ClosedXML.
namespace Aspose.Cells
{
    public class HyperlinkCollection
    {
        private readonly List<(CellArea Area, string Address)> _links = new();

        internal HyperlinkCollection()
        {
        }

        internal IEnumerable<(CellArea Area, string Address)> Links => _links;

        /// <summary>
        /// Links the cells from a 0-based row and column over the given counts to an address: a URL, or a place in the
        /// workbook such as "'Details'!A2:H4". Returns the link's index.
        /// </summary>
        public int Add(int firstRow, int firstColumn, int totalRows, int totalColumns, string address)
        {
            _links.Add((CellArea.CreateCellArea(firstRow, firstColumn, firstRow + totalRows - 1, firstColumn + totalColumns - 1), address));
            return _links.Count - 1;
        }
    }

    public class PageSetup
    {
        internal PageSetup()
        {
        }

        public PaperSizeType PaperSize { get; set; } = PaperSizeType.PaperA4;

        public PageOrientationType Orientation { get; set; } = PageOrientationType.Portrait;

        /// <summary>Pages across to fit the print on; 0 leaves it free.</summary>
        public int FitToPagesWide { get; set; }

        /// <summary>Pages down to fit the print on; 0 leaves it free.</summary>
        public int FitToPagesTall { get; set; }

        /// <summary>Margins in centimetres.</summary>
        public double LeftMargin { get; set; } = 1.8;

        public double RightMargin { get; set; } = 1.8;

        public double TopMargin { get; set; } = 1.9;

        public double BottomMargin { get; set; } = 1.9;

        /// <summary>Rows repeated at the top of each printed page, such as "$15:$15" (1-based).</summary>
        public string PrintTitleRows { get; set; }
    }

    public enum PaperSizeType
    {
        PaperA4,
        PaperA3
    }

    public enum PageOrientationType
    {
        Portrait,
        Landscape
    }
}

namespace Aspose.Cells.Drawing
{
    public class PictureCollection
    {
        private readonly List<(int Row, int Column, byte[] Image, int WidthScale, int HeightScale)> _pictures = new();

        internal PictureCollection()
        {
        }

        internal IEnumerable<(int Row, int Column, byte[] Image, int WidthScale, int HeightScale)> Pictures => _pictures;

        /// <summary>
        /// Places an image with its top left corner at a 0-based row and column, scaled in percent. Returns its index.
        /// </summary>
        public int Add(int upperLeftRow, int upperLeftColumn, Stream stream, int widthScale, int heightScale)
        {
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            _pictures.Add((upperLeftRow, upperLeftColumn, memory.ToArray(), widthScale, heightScale));
            return _pictures.Count - 1;
        }
    }
}
