/*
 * Derives worksheet-level changes from a precomputed matching of old and new sheets. DetectChanges
 * resets a shared change list, then runs inserts and deletes, renames, visibility and protection
 * changes, and order changes in that sequence, checking for cancellation after each. Order changes
 * are found by renumbering matched sheets to ignore gaps left by inserted and deleted sheets, then
 * keeping those outside a longest common subsequence of old and new order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Aspose.Cells;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Changes.Workbook;
using BellaTro.Compare.Model.DTO;
using VisibilityType = Aspose.Cells.VisibilityType;

namespace BellaTro.Compare.Engine.Detections;

public class WorksheetChangeDetector
{
	private readonly WorkbookStructure _workbookStructure;
	
	private List<WorkbookChange> _changes;

	public WorksheetChangeDetector(WorkbookStructure workbookStructure)
	{
		_workbookStructure = workbookStructure;
	}

	public List<WorkbookChange> DetectChanges(CancellationToken cancellationToken)
	{
		_changes = [];

		DetectInsertsAndDeletes();
		cancellationToken.ThrowIfCancellationRequested();

		DetectRenames();
		cancellationToken.ThrowIfCancellationRequested();

		DetectStateChanges();
		cancellationToken.ThrowIfCancellationRequested();

		DetectOrderChanges();
		cancellationToken.ThrowIfCancellationRequested();

		return _changes;
	}

	private void DetectInsertsAndDeletes()
	{
		_changes.AddRange(_workbookStructure.InsertedWorksheets.Select(sheet => new WorksheetInsert(sheet.Name)));
		_changes.AddRange(_workbookStructure.DeletedWorksheets.Select(sheet => new WorksheetDelete(sheet.Name)));
	}

	private void DetectRenames()
	{
		var renamedSheets = _workbookStructure.MatchingWorksheets
			.Where(sheet => sheet.Item1.Name != sheet.Item2.Name);

		_changes.AddRange(renamedSheets.Select(sheet => new WorksheetRename(sheet.Item1.Name, sheet.Item2.Name)));
	}

	private void DetectStateChanges()
	{
		foreach (var (oldSheet, newSheet) in _workbookStructure.MatchingWorksheets)
		{
			CompareWorksheetStates(oldSheet, newSheet);
		}
		foreach (Worksheet sheet in _workbookStructure.InsertedWorksheets)
		{
			CheckWorksheetState(sheet);
		}
	}

	private void CompareWorksheetStates(Worksheet oldSheet, Worksheet newSheet)
	{
		// Checking IsVisible first means a switch between hidden and very hidden reports nothing;
		// the flag records whether the hidden side was very hidden.
		if (oldSheet.IsVisible != newSheet.IsVisible)
		{
			if (oldSheet.VisibilityType == VisibilityType.Visible && newSheet.VisibilityType != VisibilityType.Visible)
			{
				_changes.Add(new WorksheetHidden(newSheet.Name, newSheet.VisibilityType == VisibilityType.VeryHidden));
			}
			else if (oldSheet.VisibilityType != VisibilityType.Visible && newSheet.VisibilityType == VisibilityType.Visible)
			{
				_changes.Add(new WorksheetVisible(newSheet.Name, oldSheet.VisibilityType == VisibilityType.VeryHidden));
			}
		}

		if (oldSheet.IsProtected != newSheet.IsProtected)
		{
			if (!oldSheet.IsProtected && newSheet.IsProtected)
			{
				_changes.Add(new WorksheetProtected(newSheet.Name));
			}
			else if (oldSheet.IsProtected && !newSheet.IsProtected)
			{
				_changes.Add(new WorksheetUnprotected(newSheet.Name));
			}
		}
	}

	/// <summary>
	/// Inserted sheets have no old state, so any hidden state or protection they start with is
	/// reported as a change.
	/// </summary>
	private void CheckWorksheetState(Worksheet sheet)
	{
		if (sheet.VisibilityType == VisibilityType.Hidden)
		{
			_changes.Add(new WorksheetHidden(sheet.Name));
		}
		else if (sheet.VisibilityType == VisibilityType.VeryHidden)
		{
			_changes.Add(new WorksheetHidden(sheet.Name, true));
		}

		if (sheet.IsProtected)
		{
			_changes.Add(new WorksheetProtected(sheet.Name));
		}
	}

	private void DetectOrderChanges()
	{
		GetWorksheetsOrder(out var oldOrder, out var newOrder);

		// Identical renumbered orders mean no matched sheet moved.
		if (oldOrder.SequenceEqual(newOrder))
			return;

		var changedSheets = FindReorderedWorksheets(oldOrder, newOrder);

		foreach (var (oldSheet, newSheet) in changedSheets.Select(i =>  _workbookStructure.MatchingWorksheets[i]))
		{ 
			// Positions are reported 1-based from the sheets' own indices, not the renumbered
			// ones.
			_changes.Add(new WorksheetOrderChange(newSheet.Name, oldSheet.Index + 1, newSheet.Index + 1));
		}
	}
	
	private void GetWorksheetsOrder(out List<int> oldOrder, out List<int> newOrder)
	{
		var oldIndices = _workbookStructure.MatchingWorksheets.Select(x => x.Item1.Index);
		var newIndices = _workbookStructure.MatchingWorksheets.Select(x => x.Item2.Index);
		
		// First fix the inserted sheets
		foreach (var insertedSheet in _workbookStructure.InsertedWorksheets.OrderByDescending(x => x.Index))
		{
			newIndices = newIndices.Select(x => x > insertedSheet.Index ? x - 1 : x);
		}
		
		// Then fix the deleted sheets
		foreach (var deletedSheet in _workbookStructure.DeletedWorksheets.OrderByDescending(x => x.Index))
		{
			oldIndices = oldIndices.Select(x => x > deletedSheet.Index ? x - 1 : x);
		}
		
		// Convert result to list for further steps
		oldOrder = oldIndices.ToList();
		newOrder = newIndices.ToList();
	}
	
	private List<int> FindReorderedWorksheets(List<int> oldOrder, List<int> newOrder)
	{
		// Both orders are converted to uint arrays, the element type the LCS routine takes.
		var matchedWorksheets = oldOrder.Select(x => (uint)x).ToArray();
		var currentOrder = newOrder.Select(x => (uint)x).ToArray();
		
		var lcsResult = Algorithms.LongestCommonSubsequence.CalculateLCS(currentOrder, matchedWorksheets);
		var selectionIndices = lcsResult.Item1;
		
		// Values of newOrder absent from the LCS result's first item are the moved sheets; Except
		// also drops duplicates, and the sorted values are used by the caller as positions in
		// MatchingWorksheets.
		return newOrder.Except(selectionIndices).Order().ToList();
	}
}
