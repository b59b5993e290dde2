using BellaTro.Compare.Model;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;

namespace BellaTro.Compare.API.Helpers;

/// <summary>
/// Short texts that the export writes into its Category, Location and Place columns.
/// </summary>
public static class LabelExtensions
{
    public static string GetCategoryLabel(this ExcelDifference difference)
    {
        return difference.Category switch
        {
            DifferenceCategory.DataDifference => "Data",
            DifferenceCategory.FormulaDifference => "Formula",
            DifferenceCategory.DataOrFormulaDifference => "Data or formula",
            DifferenceCategory.StructureDifference => "Structure",
            DifferenceCategory.QueryDifference => "Query",
            DifferenceCategory.VbaDifference => "VBA",
            _ => difference.Category.ToString()
        };
    }

    public static string GetCategoryLabel(this ExcelChange change)
    {
        return change.Category switch
        {
            ChangeCategory.ValueChange => "Value",
            ChangeCategory.FormulaChange => "Formula",
            ChangeCategory.ValueAndFormulaChange => "Value and formula",
            ChangeCategory.StructureChange => "Structure",
            ChangeCategory.QueryChange => "Query",
            ChangeCategory.VbaChange => "VBA",
            _ => change.Category.ToString()
        };
    }

    /// <summary>
    /// The query or module of the change, else its worksheet; changes that belong to no sheet,
    /// such as a workbook-scoped defined name, are in the workbook.
    /// </summary>
    public static string GetLocationLabel(this ExcelChange change)
    {
        return change switch
        {
            QueryChange queryChange => queryChange.Query,
            VbaChange vbaChange => vbaChange.Module,
            _ => change.Worksheet ?? "Workbook"
        };
    }

    /// <summary>
    /// Where in its location the change is: the cell, row, column, code line, query step or
    /// defined name. Empty for changes to a whole sheet, module or query.
    /// </summary>
    public static string GetLocationDetailLabel(this ExcelChange change)
    {
        return change switch
        {
            CellChange cellChange => ExcelUtility.GetLocation(cellChange.Row, cellChange.Column),
            RowChange rowChange => "Row " + ExcelUtility.GetRowName(rowChange.Row),
            ColumnChange columnChange => "Column " + ExcelUtility.GetColumnName(columnChange.Column),
            VbaCodeChange codeChange => "Line " + (codeChange.LineNumber2 ?? codeChange.LineNumber1),
            QueryItemChange itemChange => itemChange.Step2 ?? itemChange.Step1 ?? string.Empty,
            DefinedNameChange nameChange => nameChange.DefinedName2 ?? nameChange.DefinedName1,
            _ => string.Empty
        };
    }
}
