// Replacement of the used surface of a paid spreadsheet library: cell styles (Style, Font, StyleFlag and their
// enumerations). A style is a plain value object; WorkbookWriter hands it on to ClosedXML when saving.
using System.Drawing;

namespace Aspose.Cells
{
    public class Style
    {
        internal Style()
        {
            Font = new Font();
        }

        public Font Font { get; private set; }

        public TextAlignmentType HorizontalAlignment { get; set; } = TextAlignmentType.General;

        /// <summary>
        /// The number format code, such as "dd.mm.yyyy" or "0.00"; a built-in format read from a file gives its code
        /// too. Null for the General format.
        /// </summary>
        public string Custom { get; set; }

        /// <summary>
        /// The number format's id in the file (0 is General, 164 and up are the file's own codes).
        /// </summary>
        public int Number { get; set; }

        internal Style Clone()
        {
            var clone = (Style)MemberwiseClone();
            clone.Font = Font.Clone();
            return clone;
        }

        /// <summary>
        /// Copies the properties that the flag names.
        /// </summary>
        internal void Apply(Style style, StyleFlag flag)
        {
            if (flag.FontBold)
            {
                Font.IsBold = style.Font.IsBold;
            }
            if (flag.HorizontalAlignment)
            {
                HorizontalAlignment = style.HorizontalAlignment;
            }
        }
    }

    public class Font
    {
        internal Font()
        {
        }

        /// <summary>The font name; null leaves the workbook's default.</summary>
        public string Name { get; set; }

        /// <summary>The size in points; 0 leaves the workbook's default.</summary>
        public int Size { get; set; }

        /// <summary>The colour; Color.Empty leaves the automatic colour.</summary>
        public Color Color { get; set; } = Color.Empty;

        public bool IsBold { get; set; }

        internal bool IsUnderline { get; set; }

        internal Font Clone() => (Font)MemberwiseClone();
    }

    /// <summary>
    /// Names the style properties that Range.ApplyStyle copies.
    /// </summary>
    public class StyleFlag
    {
        public bool FontBold { get; set; }

        public bool HorizontalAlignment { get; set; }
    }

    public enum TextAlignmentType
    {
        General,
        Left,
        Center,
        Right
    }

    public enum BuiltinStyleType
    {
        Hyperlink
    }
}
