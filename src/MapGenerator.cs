/*
 * Generates a maze on a grid of (2 * mapSizeX + 1) by (2 * mapSizeY + 1) cells, in which cells
 * with both coordinates odd are the rooms the walk visits. Start carves it with a random
 * depth-first walk from the start room, using a stack to back up at dead ends. It then walks the
 * carved tree to collect end cells, randomly opens extra gaps and scales each cell into a block of
 * tiles. Odd columns and rows take the none sizes, even ones the wall sizes, and the result is
 * painted into the tilemap with a solid border.
 */
using CreativeSpore.SuperTilemapEditor;
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapGenerator : MonoBehaviour
{
	/// <summary>
	/// Width, in tiles, of the solid frame that PaintMap adds around the map.
	/// </summary>
	public int rectOffset = 5;
	public Tilemap tilemap;
	public int startX = 3, startY = 3;
 
	public int mapSizeX, mapSizeY;
	public int wallXSize, wallYSize;
	public int noneXSize, noneYSize;
	public int WallBrushId = 2;

	/// <summary>
	/// Chance that a cell with walls on both sides along one axis is opened as an extra gap.
	/// </summary>
	public float pitProbabilityX = 0.25f, pitProbabilityY = 0.25f;

	private const int None = 0;
	private const int Wall = 1;

	private Cell currentCell;
	private Cell[,] cells;

	private readonly List<Cell> endCells = new List<Cell>();
	/// <summary>
	/// Rooms left while they still had unused neighbours; a dead end pops one to resume carving.
	/// </summary>
	private readonly Stack<Cell> availableCells = new Stack<Cell>();


	private void Start ()
	{
		GenerateLabyrinth();
	}

	public void GenerateDungeon()
	{
		 
		// Grid of 2n + 1 cells per axis, the same shape GenerateLabyrinth uses. A tile value of 1
		// becomes an open cell and any other value a wall, and every cell is written into the
		// array.
		DTileMap dtileMap = new DTileMap(mapSizeX * 2 + 1, mapSizeY * 2 + 1);

		// Tiles per axis are n room spans, n wall spans and one closing wall span; e.g. mapSizeX
		// 2, noneXSize 3 and wallXSize 1 give 2*3 + 2*1 + 1 = 9.
		int[,] mapArr = new int[mapSizeX * noneXSize + mapSizeX * wallXSize + wallXSize, mapSizeY * noneYSize + mapSizeY * wallYSize + wallYSize];
		
		for (int i = 0; i < mapSizeY * 2 + 1; i++)
		{
			for (int j = 0; j < mapSizeX * 2 + 1; j++)
			{
				if (dtileMap.GetTileAt(j, i) == 1)
				{
					Cell cell = new Cell() {X = j, Y = i, Type = None };
					Fill(mapArr, cell);
				} 
				else
				{
					Cell cell = new Cell() {X = j, Y = i, Type = Wall };
					Fill(mapArr, cell);
				}
			}
		}

		PaintMap(mapArr, rectOffset);
		
		tilemap.UpdateMesh();
	}
	
	// Generate Maze from script
	public void GenerateLabyrinth()
	{
		//Clear endCells
		endCells.Clear();
		
		// Create maze with cells and Initialization of cells
		cells = new Cell[mapSizeX * 2 + 1, mapSizeY * 2 + 1];

		for (int i = 0; i < mapSizeY * 2 + 1; i++)
		{
			for (int j = 0; j < mapSizeX * 2 + 1; j++)
			{
				cells[j, i] = new Cell(j, i, cells);
			}
		}
		
		// Start coordinates count rooms and map to cell index 2k + 1; e.g. startX 3 becomes column
		// 7.
		currentCell = cells[startX * 2 + 1, startY * 2 + 1];

		// Generate original tree
		do
		{
			// The walk repeats until UnusedCell reports that every room has been visited.
			Cell[] neighbours = currentCell.GetCells();
			currentCell.Used = true;
			currentCell.Type = None;
			
			if (neighbours != null)
			{
				// Pushed before moving on, so the walk can come back here after a dead end.
				availableCells.Push(currentCell);
				
				// Choose a random unused neighbour, remove the wall that
				// connects them, with them being the now current cell
				Cell nextCell = neighbours[UnityEngine.Random.Range(0, neighbours.Length)];
				RemoveWall(currentCell, nextCell);
				currentCell = nextCell;
			}
			else if (availableCells.Count > 0)
			{
				// Hit a dead end. Restart at an available cell
				currentCell = availableCells.Pop();
			}
		} while (UnusedCell() > 0);
		
		BuildTree();

		// Iteration cycle for generate new Pits
		for (int i = 1; i < mapSizeX * 2; i++)
		{
			for (int j = 1; j < mapSizeY * 2; j++)
			{
				// The loops skip the outer ring (indices 0 and 2n), so border cells are never
				// opened and every visited cell has cells on all four sides.
				Cell cell = cells[i, j];


				// Left and right are tested first with pitProbabilityX; the up/down test with
				// pitProbabilityY runs only when the first test fails.
				if (cell.Left.Type == Wall && cell.Right.Type == Wall && UnityEngine.Random.value < pitProbabilityX)
				{
					cell.Type = None;
				}

				else if (cell.Up.Type == Wall && cell.Down.Type == Wall && UnityEngine.Random.value < pitProbabilityY)
				{
					cell.Type = None;
				}
			}
			
		}

		// Creating map array(for SuperTilemapEditor)
		int[,] mapArr = new int[mapSizeX * noneXSize + mapSizeX * wallXSize + wallXSize, mapSizeY * noneYSize + mapSizeY * wallYSize + wallYSize];

		//Filling array cells by values
		for (int i = 0; i < mapSizeX * 2 + 1; i++)
		{
			for (int j = 0; j < mapSizeY * 2 + 1; j++)
			{
				// Only walls are written; open cells keep the array's default of 0, which equals
				// None.
				if (cells[i,j].Type == Wall)
				{
					Fill(mapArr, cells[i, j]);
				}
			}
		}
		
		// Paint map with new array
		PaintMap(mapArr, rectOffset);
		tilemap.UpdateMesh();
	}

	private void BuildTree()
	{
		Cell start = cells[startX * 2 + 1, startY * 2 + 1];
		Recurse(start, null);
	}

	/// <summary>
	/// Depth-first walk from the start room over the cells that GetSubCells returns, skipping the
	/// cell it came from and setting each child's parent. A cell whose only sub-cell is its caller
	/// is a leaf: its length is calculated and it is added to endCells.
	/// </summary>
	private void Recurse(Cell cur, Cell last)
	{
		Cell[] subCells = cur.GetSubCells();
		
		foreach (Cell c in subCells)
		{
			if (c == last)
			{
				continue;
			}
			c.parent = cur;
			Recurse(c, cur);
		}

		if (subCells.Length == 1 && subCells[0] == last)
		{
			cur.CalculateLength();
			endCells.Add(cur);
		}

	}

	public Cell[,] GetMap()
	{
		return cells;
	}

	public Cell[] GetEndCells()
	{
		// ToArray hands out a new array, so callers cannot change endCells.
		return endCells.ToArray();
	}

	/// <summary>
	/// Counts unvisited rooms only, stepping by 2 over odd indices.
	/// </summary>
	public int UnusedCell()
	{
		int unused = 0;

		// Delete %2 equal 0 because they are useless for generation
		for (int i = 1; i < mapSizeX * 2 + 1; i += 2)
		{
			for (int j = 1; j < mapSizeY * 2 + 1; j += 2)
			{
				if (!cells[i, j].Used)
				{
					unused++;
				}
			}
		}
		return unused;
	}

	public void RemoveWall(Cell first, Cell second)
	{
		// The midpoint of two rooms two steps apart is the wall between them; e.g. (1,1) and (3,1)
		// clear (2,1).
		Cell wall = cells[(first.X + second.X) / 2, (first.Y + second.Y) / 2];
		wall.Type = None;
	}

	public void PaintMap(int[,] map, int offset)
	{
		// Cleared first, so no tiles from a previous map remain.
		tilemap.ClearMap();
		
		TileData data = new TileData { brushId = WallBrushId };
		
		for (int i = 0; i < map.GetLength(0); i++)
		{
			for (int j = 0; j < map.GetLength(1); j++)
			{
				if (map[i, j] == Wall)
				{
					tilemap.SetTileData(i, j, data.BuildData());
				}
			}
		}
		
		// Paints every position up to offset tiles outside the array bounds; e.g. width 9 and
		// offset 5 cover x from -5 to -1 and from 9 to 13.
		for (int i = -offset; i < map.GetLength(0) + offset; i++)
		{
			for (int j = -offset; j < map.GetLength(1) + offset; j++)
			{
				if (i < 0 || j < 0 || i > map.GetLength(0) - 1 || j > map.GetLength(1) - 1)
				{
					tilemap.SetTileData(i, j, data.BuildData());
				}
			}
		}
	}

	public void Fill(int[,] array, Cell cell)
	{
		// An odd index is a room span and an even one a wall span, so block sizes alternate along
		// each axis.
		int xSquare = cell.X % 2 == 1 ? noneXSize : wallXSize;
		int ySquare = cell.Y % 2 == 1 ? noneYSize : wallYSize;

		Vector2 v = ConvertToTilemapPosition(cell);

		for (int i = 0; i < xSquare; i++)
		{
			for (int j = 0; j < ySquare; j++)
			{
				array[(int)v.x + i, (int)v.y + j] = cell.Type;
			}
		}
	}
	
	public Vector2 ConvertToTilemapPosition(Cell cell)
	{
		// The start tile is the whole room-plus-wall pairs before the cell, plus one wall span for
		// odd cells. E.g. with wallXSize 1 and noneXSize 3, X 2 starts at 4, X 3 at 5 and X 4 at
		// 8.
		int newX = cell.X % 2 * wallXSize + wallXSize * (cell.X / 2) + noneXSize * (cell.X / 2);
		int newY = cell.Y % 2 * wallYSize + wallYSize * (cell.Y / 2) + noneYSize * (cell.Y / 2);

		return new Vector2(newX, newY);
	}
}
