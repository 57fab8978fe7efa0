// Replacement for the outside grid-pathfinding package, written from its callers: a grid of tiles over the level,
// a tile being walkable while no solid collider without a Rigidbody2D overlaps it.
using UnityEngine;

public class Node
{
    public bool walkable;
}

public class Pathfinder2D : MonoBehaviour
{
    public static Pathfinder2D Instance;

    public Vector2 bottomLeft;
    public int width, height;
    public float tileSize = 1;
    public Node[,] Map;

    void Awake()
    {
        Instance = this;
        Map = new Node[width, height];
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
                Map[x, y] = new Node();
        Update2DMap(bottomLeft, bottomLeft + new Vector2(width, height) * tileSize);
    }

    public Vector2 TileFromPosition(Vector3 position)
    {
        return new Vector2((int)System.Math.Floor((position.x - bottomLeft.x) / tileSize), (int)System.Math.Floor((position.y - bottomLeft.y) / tileSize));
    }

    public Vector3 TileCentre(int x, int y)
    {
        return new Vector3(bottomLeft.x + (x + 0.5f) * tileSize, bottomLeft.y + (y + 0.5f) * tileSize, 0);
    }

    public bool ValidMapPosition(int x, int y)
    {
        return x >= 0 && y >= 0 && x < width && y < height;
    }

    // Checks again the tiles in the box from min to max.
    public void Update2DMap(Vector2 min, Vector2 max)
    {
        Vector2 from = TileFromPosition(min), to = TileFromPosition(max);
        for (int x = System.Math.Max((int)from.x, 0); x <= System.Math.Min((int)to.x, width - 1); x++)
            for (int y = System.Math.Max((int)from.y, 0); y <= System.Math.Min((int)to.y, height - 1); y++)
            {
                Vector2 corner = TileCentre(x, y) - new Vector3(tileSize, tileSize) / 2;
                Map[x, y].walkable = true;
                foreach (Collider2D c in Physics2D.OverlapAreaAll(corner, corner + new Vector2(tileSize, tileSize)))
                    if (!c.isTrigger && c.attachedRigidbody == null) Map[x, y].walkable = false;
            }
    }
}
