/*
 * Compares two versions of a VBA module's code with a side-by-side line diff and turns each
 * inserted, deleted or modified row into a change record holding the module name, line text,
 * positions and row index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DiffPlex;
using DiffPlex.DiffBuilder;
using DiffPlex.DiffBuilder.Model;
using ChangeType = DiffPlex.DiffBuilder.Model.ChangeType;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Changes.Vba;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Detections;

public class VbaCodeChangeDetector
{
	private readonly VbaModule _module1;
	private readonly VbaModule _module2;
	
	public VbaCodeChangeDetector(VbaModule module1, VbaModule module2)
	{
		_module1 = module1;
		_module2 = module2;
	}

	public List<VbaCodeChange> DetectChanges()
	{
		var changes = new List<VbaCodeChange>();
		
		// Either module may be null: the name prefers the newer one and missing code counts as
		// empty, so a one-sided module yields only inserts or only deletes.
		var moduleName = _module2?.Name ?? _module1?.Name;
		var code1 = _module1?.Code ?? "";
		var code2 = _module2?.Code ?? "";
		
		var differ = new Differ();
		var builder = new SideBySideDiffBuilder(differ);
		var diffModel = builder.BuildDiffModel(code1, code2);

		foreach (var (index, (lineOriginal, lineChanged)) in diffModel.OldText.Lines.Zip(diffModel.NewText.Lines)
			         .Select((value, index) => (index, value)))
		{
			// Rows of other kinds, such as unchanged ones, add no change.
			if (lineChanged.Type == ChangeType.Inserted)
				changes.Add(new VbaCodeLineInsert(moduleName, lineChanged.Text, lineChanged.Position.GetValueOrDefault(), index));
			
			else if (lineOriginal.Type == ChangeType.Deleted)
				changes.Add(new VbaCodeLineDelete(moduleName, lineOriginal.Text, lineOriginal.Position.GetValueOrDefault(), index));
			
			else if (lineChanged.Type == ChangeType.Modified)
				changes.Add(new VbaCodeLineEdit(moduleName, lineOriginal.Text, lineChanged.Text, lineOriginal.Position.GetValueOrDefault(), lineChanged.Position.GetValueOrDefault(), index));
		}
		
		return changes;
	}
}
