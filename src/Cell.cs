using System.Collections.Generic;

// A cell of the maze grid: cells at odd coordinates are the maze's cells, those between them its walls.
public class Cell
{
    private const int None = 0;
    private const int Wall = 1;

    private static readonly int[] stepX = { -1, 1, 0, 0 };
    private static readonly int[] stepY = { 0, 0, 1, -1 };

    public int X, Y;
    public int Type;
    public bool Used;
    public Cell parent;
    // Path length back to the start, set by CalculateLength.
    public int Length;

    private readonly Cell[,] grid;

    public Cell()
    {
    }

    public Cell(int x, int y, Cell[,] grid)
    {
        X = x;
        Y = y;
        Type = Wall;
        this.grid = grid;
    }

    public Cell Left { get { return grid[X - 1, Y]; } }
    public Cell Right { get { return grid[X + 1, Y]; } }
    public Cell Up { get { return grid[X, Y + 1]; } }
    public Cell Down { get { return grid[X, Y - 1]; } }

    // The unused maze cells two steps away inside the grid, or null when there are none.
    public Cell[] GetCells()
    {
        List<Cell> cells = Next(false);
        return cells.Count > 0 ? cells.ToArray() : null;
    }

    // The maze cells two steps away that an opened wall joins to this one.
    public Cell[] GetSubCells()
    {
        return Next(true).ToArray();
    }

    public int CalculateLength()
    {
        Length = 0;
        for (Cell cell = parent; cell != null; cell = cell.parent)
        {
            Length++;
        }
        return Length;
    }

    private List<Cell> Next(bool joined)
    {
        List<Cell> cells = new List<Cell>();
        for (int d = 0; d < 4; d++)
        {
            int x = X + stepX[d] * 2, y = Y + stepY[d] * 2;
            if (x < 0 || y < 0 || x >= grid.GetLength(0) || y >= grid.GetLength(1))
            {
                continue;
            }
            Cell next = grid[x, y];
            if (joined ? grid[X + stepX[d], Y + stepY[d]].Type == None : !next.Used)
            {
                cells.Add(next);
            }
        }
        return cells;
    }
}
