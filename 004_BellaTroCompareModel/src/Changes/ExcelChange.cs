using System;
using System.Text.Json.Serialization;

namespace BellaTro.Compare.Model.Changes
{
    /// <summary>
    /// Represents a change between two versions of an Excel document
    /// </summary>
    public abstract class ExcelChange : ICountable
    {
        /// <summary>
        /// Gets the ID of this change
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The type of the change
        /// </summary>
        public ChangeType Type => (ChangeType)Enum.Parse(typeof(ChangeType), GetType().Name);

        /// <summary>
        /// Returns whether this change should be hidden from display.
        /// </summary>
        [JsonIgnore]
        public virtual bool IsHidden => false;

        /// <summary>
        /// Returns the data needed to create a link from a change to the old version of the document in Excel.
        /// </summary>
        public string[] LinkToExcel1 { get; set; }

        /// <summary>
        /// Returns the data needed to create a link from a change to the new version of the document in Excel.
        /// </summary>
        public string[] LinkToExcel2 { get; set; }

        /// <summary>
        /// The action taking place, insert, edit or delete
        /// </summary>
        public abstract ChangeAction Action { get; }

        /// <summary>
        /// The category is not serialised, but the flags derived from it are.
        /// </summary>
        [JsonIgnore]
        public abstract ChangeCategory Category { get; }
        /// <summary>
        /// ValueAndFormulaChange counts as both a data change and a formula change, so the two
        /// flags can both be true.
        /// </summary>
        public bool IsDataChange => Category == ChangeCategory.ValueChange || Category == ChangeCategory.ValueAndFormulaChange;
        public bool IsFormulaChange => Category == ChangeCategory.FormulaChange || Category == ChangeCategory.ValueAndFormulaChange;
        public bool IsStructureChange => Category == ChangeCategory.StructureChange;
        public bool IsVbaChange => Category == ChangeCategory.VbaChange;
        public bool IsQueryChange => Category == ChangeCategory.QueryChange;

        /// <inheritdoc />
        public abstract string Text { get; }

        /// <summary>
        /// Gets the worksheet where this change takes place
        /// Should only return null for Change classes inheriting from WorkbookChange
        /// </summary>
        public abstract string Worksheet { get; }

        /// <summary>
        /// The value of the cell from the old version of the document.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public abstract object Value1 { get; }

        /// <summary>
        /// The value of the cell from the new version of the document.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public abstract object Value2 { get; }

        /// <summary>
        /// Protected ctor
        /// </summary>
        protected ExcelChange()
        {
        }
    }
}
