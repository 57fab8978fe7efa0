// Replacement for the outside grid-pathfinding package, written from its callers: A* over the walkable tiles of Pathfinder2D.
using System.Collections.Generic;
using UnityEngine;

public class Pathfinding2D : MonoBehaviour
{
    public List<Vector3> Path = new List<Vector3>();

    // Leaves in Path the centres of the tiles on the way from start to end; the start tile, where the walker already
    // stands, is left out unless it is the end. Path is empty when there is no way.
    public void FindPath(Vector3 start, Vector3 end)
    {
        Pathfinder2D grid = Pathfinder2D.Instance;
        Vector2 s = grid.TileFromPosition(start), e = grid.TileFromPosition(end);
        int sx = (int)s.x, sy = (int)s.y, ex = (int)e.x, ey = (int)e.y;
        Path.Clear();
        if (!grid.ValidMapPosition(sx, sy) || !grid.ValidMapPosition(ex, ey) || !grid.Map[ex, ey].walkable) return;

        Dictionary<(int, int), (int, int)> cameFrom = new Dictionary<(int, int), (int, int)>();
        Dictionary<(int, int), int> cost = new Dictionary<(int, int), int> { [(sx, sy)] = 0 };
        PriorityQueue<(int x, int y), int> open = new PriorityQueue<(int, int), int>();
        open.Enqueue((sx, sy), 0);
        while (open.TryDequeue(out (int x, int y) tile, out _) && tile != (ex, ey))
        {
            foreach ((int x, int y) next in new[] { (tile.x + 1, tile.y), (tile.x - 1, tile.y), (tile.x, tile.y + 1), (tile.x, tile.y - 1) })
            {
                int c = cost[tile] + 1;
                if (!grid.ValidMapPosition(next.x, next.y) || !grid.Map[next.x, next.y].walkable || cost.TryGetValue(next, out int old) && old <= c)
                    continue;
                cost[next] = c;
                cameFrom[next] = tile;
                open.Enqueue(next, c + System.Math.Abs(ex - next.x) + System.Math.Abs(ey - next.y));
            }
        }
        if (!cost.ContainsKey((ex, ey))) return;
        for ((int x, int y) t = (ex, ey); t != (sx, sy); t = cameFrom[t])
            Path.Insert(0, grid.TileCentre(t.x, t.y));
        if (Path.Count == 0) Path.Add(grid.TileCentre(ex, ey));
    }
}
