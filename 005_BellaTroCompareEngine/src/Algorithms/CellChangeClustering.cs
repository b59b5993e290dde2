/*
 * Groups the change records not yet marked IsAggregated into clusters of orthogonally adjacent
 * cells with matching Type, using a flood fill. Each round seeds from the first entry left in a
 * coordinate map, then expands through the up, right, down and left neighbours. Every visited
 * change is flagged IsAggregated and removed from the map so no other group can take it. Groups
 * are yielded lazily, so flags are set only as the caller enumerates.
 */
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.DTO;
using BellaTro.Compare.Engine.Extensions;

namespace BellaTro.Compare.Engine.Algorithms;

public static class CellChangeClustering
{
    public static IEnumerable<CellChangeGroup> GroupChanges(List<CellChange> cellChanges)
    {
        // Keyed by (row, column), so only one change survives per coordinate.
        Dictionary<(int row, int col), CellChange> changesByCoordinates = cellChanges.Where(x => !x.IsAggregated).ToDictionaryWithOverwrite(x => (x.Row, x.Column));

        // A set rather than a queue, so a cell reachable from two neighbours is pending only once.
        HashSet<CellChange> queue = new ();

        while (changesByCoordinates.Any())
        {
            CellChangeGroup group = new CellChangeGroup();

            queue.Add(changesByCoordinates.First().Value);

            while (queue.Any())
            {
                CellChange last = queue.First();

                queue.Remove(last);
                last.IsAggregated = true;
                
                // Removal stops later lookups from re-queuing this cell, which keeps the outer
                // loop finite.
                changesByCoordinates.Remove((last.Row, last.Column));

                group.Add(last);

                // Only neighbours still in the map whose Type equals the group's Type join the
                // cluster.
                if (changesByCoordinates.TryGetValue((last.Row - 1, last.Column), out CellChange top) && top.Type == group.Type)
                {
                    queue.Add(top);
                }

                if (changesByCoordinates.TryGetValue((last.Row, last.Column + 1), out CellChange right) && right.Type == group.Type)
                {
                    queue.Add(right);
                }

                if (changesByCoordinates.TryGetValue((last.Row + 1, last.Column), out CellChange bottom) && bottom.Type == group.Type)
                {
                    queue.Add(bottom);
                }

                if (changesByCoordinates.TryGetValue((last.Row, last.Column - 1), out CellChange left) && left.Type == group.Type)
                {
                    queue.Add(left);
                }
            }

            yield return group;
        }
    }
}
