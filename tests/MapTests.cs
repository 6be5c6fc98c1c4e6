/*
 * Checks the maze and dungeon generators. The Generator scene's maze must connect every
 * odd-indexed cell to the start. Each end cell must be a leaf that leads back to the start in
 * exactly Length parent steps. The tilemap must match the cells, with a border rectOffset tiles
 * wide. A standalone DTileMap must keep its floor off the edges and in one connected piece.
 */
using System.Linq;
using CreativeSpore.SuperTilemapEditor;
using UnityEngine;
using Xunit;

public class MapTests
{
    /// <summary>
    /// An empty tile reads as uint.MaxValue, so any other value counts as painted.
    /// </summary>
    static bool Painted(Tilemap tilemap, int x, int y) => tilemap.GetTileData(x, y) != uint.MaxValue;

    [Fact]
    public void TheGeneratorSceneBuildsAMazeThatReachesEveryCell()
    {
        World.New("Generator");
        MapGenerator map = Object.FindObjectOfType<MapGenerator>();
        Cell[,] cells = map.GetMap();
        int w = cells.GetLength(0), h = cells.GetLength(1);
        // Maze positions map to cell indices as 2n+1, so a start at (0, 0) is cell (1, 1). The
        // odd-odd cells lie between walls.
        Cell start = cells[map.startX * 2 + 1, map.startY * 2 + 1];
        // Only cells of Type 0 inside the grid are open for the flood.
        var reached = World.Flood(start.X, start.Y, (x, y) => x >= 0 && y >= 0 && x < w && y < h && cells[x, y].Type == 0);
        Assert.All(cells.Cast<Cell>().Where(c => c.X % 2 == 1 && c.Y % 2 == 1), c => Assert.Contains((c.X, c.Y), reached));

        Assert.NotEmpty(map.GetEndCells());
        foreach (Cell end in map.GetEndCells())
        {
            // No cell has an end as its parent, which makes every end a leaf.
            Assert.DoesNotContain(cells.Cast<Cell>(), c => c.parent == end);
            Cell first = end;
            // Following exactly Length parents from an end must land on the start cell itself.
            for (int length = end.Length; length > 0; length--)
            {
                first = first.parent;
            }
            Assert.Same(start, first);
        }

        // One tile a cell in the scene; the border is rectOffset wide.
        Assert.False(Painted(map.tilemap, start.X, start.Y));
        // The border is painted out to -rectOffset, but not one tile beyond it on either side.
        Assert.True(Painted(map.tilemap, -map.rectOffset, h));
        Assert.False(Painted(map.tilemap, -map.rectOffset - 1, 0));
        Assert.False(Painted(map.tilemap, w + map.rectOffset, 0));
    }

    [Fact]
    public void TheDungeonIsPaintedWithWiderTilesAndItsBorder()
    {
        World.New("Generator");
        MapGenerator map = Object.FindObjectOfType<MapGenerator>();
        // With every size set to 2, the painted area is expected to be mapSizeX*4+2 tiles across.
        // For example, mapSizeX 5 gives 22, with the border painted past it.
        map.wallXSize = map.wallYSize = map.noneXSize = map.noneYSize = 2;
        map.GenerateDungeon();
        int w = map.mapSizeX * 4 + 2, h = map.mapSizeY * 4 + 2;
        Assert.True(Painted(map.tilemap, w - 1, h - 1));
        Assert.True(Painted(map.tilemap, w, h));
        Assert.False(Painted(map.tilemap, w + map.rectOffset, 0));
    }

    [Fact]
    public void DungeonFloorStaysInsideAndJoinsEveryRoom()
    {
        // A 30 by 20 dungeon is built directly, with no scene involved.
        var dungeon = new DTileMap(30, 20);
        var floor = Enumerable.Range(0, 30).SelectMany(x => Enumerable.Range(0, 20).Select(y => (x, y)))
            .Where(t => dungeon.GetTileAt(t.x, t.y) == 1).ToList();
        Assert.NotEmpty(floor);
        Assert.DoesNotContain(floor, t => t.x == 0 || t.y == 0 || t.x == 29 || t.y == 19);
        var reached = World.Flood(floor[0].x, floor[0].y, (x, y) => x >= 0 && y >= 0 && x < 30 && y < 20 && dungeon.GetTileAt(x, y) == 1);
        // A flood from one floor tile must reach every floor tile, so all rooms are joined.
        Assert.Equal(floor.Count, reached.Count);
    }
}
