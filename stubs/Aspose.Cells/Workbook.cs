// Replacement of the used surface of a paid spreadsheet library: the workbook (Workbook, WorkbookSettings,
// FormulaSettings, CalcModeType, BuiltInDocumentPropertyCollection). Loading hands on to DocumentFormat.OpenXml
// (WorkbookReader), saving to ClosedXML (WorkbookWriter).
using Aspose.Cells.ExternalConnections;
using Aspose.Cells.QueryTables;
using Aspose.Cells.Vba;

namespace Aspose.Cells
{
    public class Workbook
    {
        /// <summary>
        /// A new workbook with one empty sheet, "Sheet1".
        /// </summary>
        public Workbook()
        {
            Init();
            Worksheets.Add("Sheet1");
        }

        /// <summary>
        /// Loads an .xlsx or .xlsm file.
        /// </summary>
        public Workbook(string file)
        {
            Init();
            FileName = file;
            using var stream = File.OpenRead(file);
            WorkbookReader.Read(this, stream);
        }

        /// <summary>
        /// Loads an .xlsx or .xlsm workbook from a stream.
        /// </summary>
        public Workbook(Stream stream)
        {
            Init();
            WorkbookReader.Read(this, stream);
        }

        private void Init()
        {
            Worksheets = new WorksheetCollection(this);
            Settings = new WorkbookSettings();
            BuiltInDocumentProperties = new BuiltInDocumentPropertyCollection();
            DataConnections = new ExternalConnectionCollection();
            VbaProject = new VbaProject();
            DefaultStyle = new Style();
        }

        /// <summary>The path the workbook was loaded from; null when it came from a stream or is new.</summary>
        public string FileName { get; private set; }

        public WorksheetCollection Worksheets { get; private set; }

        public WorkbookSettings Settings { get; private set; }

        public BuiltInDocumentPropertyCollection BuiltInDocumentProperties { get; private set; }

        /// <summary>The Power Query queries; null when the workbook holds none.</summary>
        public DataMashup DataMashup { get; internal set; }

        public ExternalConnectionCollection DataConnections { get; private set; }

        /// <summary>The VBA project; without macros it has no modules.</summary>
        public VbaProject VbaProject { get; internal set; }

        public Style DefaultStyle { get; set; }

        internal bool Date1904 { get; set; }

        public Style CreateStyle()
        {
            return DefaultStyle.Clone();
        }

        public Style CreateBuiltinStyle(BuiltinStyleType type)
        {
            var style = DefaultStyle.Clone();
            if (type == BuiltinStyleType.Hyperlink)
            {
                style.Font.IsUnderline = true;
                style.Font.Color = System.Drawing.Color.FromArgb(0x05, 0x63, 0xC1);
            }
            return style;
        }

        /// <summary>
        /// Saves as an .xlsx file.
        /// </summary>
        public void Save(string file)
        {
            WorkbookWriter.Save(this, file);
        }
    }

    public class WorkbookSettings
    {
        internal WorkbookSettings()
        {
            FormulaSettings = new FormulaSettings();
        }

        public FormulaSettings FormulaSettings { get; }

        /// <summary>True when the workbook's structure or windows are protected.</summary>
        public bool IsProtected { get; internal set; }
    }

    public class FormulaSettings
    {
        internal FormulaSettings()
        {
        }

        public CalcModeType CalculationMode { get; internal set; } = CalcModeType.Automatic;
    }

    public enum CalcModeType
    {
        Automatic,
        AutomaticExceptTable,
        Manual
    }

    public class BuiltInDocumentPropertyCollection
    {
        internal BuiltInDocumentPropertyCollection()
        {
        }

        public string LastSavedBy { get; internal set; }

        /// <summary>When the file was last saved, as its properties say; DateTime.MinValue when they don't.</summary>
        public DateTime LastSavedTime { get; internal set; }
    }
}
