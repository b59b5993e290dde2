/*
 * Turns a precomputed DefinedNameStructure into workbook changes for defined names. It adds
 * inserts first, then deletes, then changes for matched pairs, and checks cancellation between the
 * three steps. A matched pair whose text differs becomes a rename without its RefersTo being
 * compared. Pairs with the same text are compared after the first RefersTo is rewritten by the
 * FormulaTransformer. Each DetectChanges call starts a new list.
 */
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Changes.Workbook;
using BellaTro.Compare.Model.DTO;
using BellaTro.Compare.Engine.Utility;
using Aspose.Cells;

namespace BellaTro.Compare.Engine.Detections;

public class DefinedNameChangeDetector
{
    private readonly DefinedNameStructure _definedNameStructure;
    private readonly FormulaTransformer _formulaTransformer;
    private List<WorkbookChange> _changes;

    public DefinedNameChangeDetector(DefinedNameStructure definedNameStructure, FormulaTransformer formulaTransformer)
    {
        _definedNameStructure = definedNameStructure;
        _formulaTransformer = formulaTransformer;
    }

    public List<WorkbookChange> DetectChanges(CancellationToken cancellationToken)
    {
        _changes = new List<WorkbookChange>();

        DetectNameInserts();
        cancellationToken.ThrowIfCancellationRequested();

        DetectNameDeletes();
        cancellationToken.ThrowIfCancellationRequested();

        DetectChangesInMatchingNames();
        cancellationToken.ThrowIfCancellationRequested();

        return _changes;
    }

    private void DetectNameInserts()
    {
        foreach (var (name, sheetName) in _definedNameStructure.InsertedDefinedNames)
        {
            _changes.Add(new DefinedNameInsert(name.Text, name.RefersTo, sheetName));
        }
    }

    private void DetectNameDeletes()
    {
        foreach (var (name, sheetName) in _definedNameStructure.DeletedDefinedNames)
        {
            _changes.Add(new DefinedNameDelete(name.Text, name.RefersTo, sheetName));
        }
    }
    
    private void DetectChangesInMatchingNames()
    {
        foreach (var (name1, name2, sheetName1, sheetName2) in _definedNameStructure.MatchedDefinedNames)
        {
            // This is an ordinal, case-sensitive comparison, so "Sales" matched with "sales" is
            // reported as a rename rather than an edit.
            if (string.Equals(name1.Text, name2.Text))
            {
                if (!DefinedNameEqual(name1, name2, sheetName1, out var transformedFormula, out var modified))
                {
                    _changes.Add(new DefinedNameEdit(name1.Text, name1.RefersTo, name2.RefersTo, transformedFormula, sheetName2, modified));
                }
            }
            else
            {
                // Merge the delete and insert change into a rename change
                _changes.Add(new DefinedNameRename(name1.Text, name2.Text, name2.RefersTo, sheetName2));
            }
        }
    }            

    /// <summary>
    /// Only a RefersTo starting with '=' goes through the transformer; any other value, including
    /// null, is compared as it is. Two null RefersTo values therefore count as equal.
    /// </summary>
    private bool DefinedNameEqual(Name name1, Name name2, string? sheetName, out string transformedFormula, out bool modified)
    {
        if (name1.RefersTo is not null && name1.RefersTo.StartsWith('='))
        {
            // The first name's sheet name is passed, so sheet-scoped references are rewritten
            // relative to the sheet of the original name.
            transformedFormula = _formulaTransformer.Transform(name1.RefersTo, sheetName, out modified);
        }
        else
        {
            transformedFormula = name1.RefersTo;
            modified = false;
        }
        // A #REF! error from the transformer marks the name as edited, even if the result matches.
        return !modified && transformedFormula == name2.RefersTo;
    }
}
