using System.Collections.Generic;
using UnityEngine;

// A dungeon map: random rooms joined by corridors, with rock around them.
public class DTileMap
{
    private const int Floor = 1;

    private readonly int[,] tiles;

    public DTileMap(int width, int height)
    {
        tiles = new int[width, height];
        List<int[]> rooms = new List<int[]>();

        for (int attempt = 0; attempt < 20; attempt++)
        {
            int w = Random.Range(2, 6);
            int h = Random.Range(2, 6);
            if (w > width - 2 || h > height - 2)
            {
                continue;
            }

            // Rooms keep a rock border to the map's edge and to each other.
            int x = Random.Range(1, width - w);
            int y = Random.Range(1, height - h);
            if (rooms.Exists(r => x <= r[0] + r[2] && r[0] <= x + w && y <= r[1] + r[3] && r[1] <= y + h))
            {
                continue;
            }
            Carve(x, y, w, h);

            // Each room is joined to the one before it, centre to centre.
            if (rooms.Count > 0)
            {
                int[] last = rooms[rooms.Count - 1];
                int lastX = last[0] + last[2] / 2, lastY = last[1] + last[3] / 2;
                int cx = x + w / 2, cy = y + h / 2;
                Carve(System.Math.Min(lastX, cx), lastY, System.Math.Abs(cx - lastX) + 1, 1);
                Carve(cx, System.Math.Min(lastY, cy), 1, System.Math.Abs(cy - lastY) + 1);
            }
            rooms.Add(new[] { x, y, w, h });
        }
    }

    private void Carve(int x, int y, int w, int h)
    {
        for (int i = x; i < x + w; i++)
        {
            for (int j = y; j < y + h; j++)
            {
                tiles[i, j] = Floor;
            }
        }
    }

    public int GetTileAt(int x, int y)
    {
        return tiles[x, y];
    }
}
