/*
 * Builds module-level VBA changes from a precomputed pairing of old and new modules: an insert or
 * delete per unmatched module, then a rename for each matched pair whose names differ, checking
 * for cancellation between the two passes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Changes.Vba;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Detections;

public class VbaModuleChangeDetector
{
	private readonly VbaModuleStructure _vbaModuleStructure;
	
	private List<WorkbookChange> _changes;

	public VbaModuleChangeDetector(VbaModuleStructure vbaModuleStructure)
	{
		_vbaModuleStructure = vbaModuleStructure;
	}

	public List<WorkbookChange> DetectChanges(CancellationToken cancellationToken)
	{
		// A fresh list per call, filled by the two helpers through the shared field, so results
		// from one call are not mixed into the next.
		_changes = [];

		DetectInsertsAndDeletes();
		cancellationToken.ThrowIfCancellationRequested();

		DetectRenames();
		cancellationToken.ThrowIfCancellationRequested();

		return _changes;
	}

	private void DetectInsertsAndDeletes()
	{
		_changes.AddRange(_vbaModuleStructure.InsertedVbaModules.Select(module => new VbaModuleInsert(module.Name)));
		_changes.AddRange(_vbaModuleStructure.DeletedVbaModules.Select(module => new VbaModuleDelete(module.Name)));
	}

	private void DetectRenames()
	{
		_changes.AddRange(_vbaModuleStructure.MatchingVbaModules
			.Where(match => !match.Item1.Name.Equals(match.Item2.Name))
			.Select(match => new VbaModuleRename(match.Item1.Name, match.Item2.Name)));
	}
}
