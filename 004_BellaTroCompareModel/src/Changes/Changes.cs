/*
 * Classifies detected differences at two levels. ChangeCategory groups them broadly, and
 * ChangeType names each specific kind across cells, defined names, rows, columns, worksheets,
 * queries and VBA.
 */
namespace BellaTro.Compare.Model.Changes;

/// <summary>
/// Cell change classes report these through Category. ValueChangeToFormula gives
/// ValueAndFormulaChange, while ValueDelete, ValueEdit and ValueInsert give ValueChange.
/// </summary>
public enum ChangeCategory
{
    ValueChange,
    FormulaChange,
    ValueAndFormulaChange,
    StructureChange,
    QueryChange,
    VbaChange
}

public enum ChangeType
{
    ValueInsert,
    ValueEdit,
    ValueChangeToFormula,
    ValueDelete,
    FormulaInsert,
    FormulaEdit,
    FormulaChangeToValue,
    FormulaDelete,
    DefinedNameInsert,
    DefinedNameEdit,
    DefinedNameRename,
    DefinedNameDelete,
    RowInsert,
    RowDelete,
    RowHidden,
    RowVisible,
    ColumnInsert,
    ColumnDelete,
    ColumnHidden,
    ColumnVisible,
    WorksheetInsert,
    WorksheetRename,
    WorksheetOrderChange,
    WorksheetDelete,
    WorksheetHidden,
    WorksheetVisible,
    WorksheetProtected,
    WorksheetUnprotected,
    QueryInsert,
    QueryDelete,
    QueryRename,
    QueryItemInsert,
    QueryItemDelete,
    QueryItemEdit,
    QueryParameterInsert,
    QueryParameterEdit,
    QueryParameterDelete,
    VbaModuleInsert,
    VbaModuleDelete,
    VbaModuleRename,
    VbaCodeLineDelete,
    VbaCodeLineEdit,
    VbaCodeLineInsert
}
