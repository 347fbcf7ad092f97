/*
 * Checks the grid queries against fixed grids whose cells hold their own coordinates, so each
 * assertion lists exactly which cells a query returns and in what order. The first index is x and
 * the second is y, and N is +y.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The grid queries, on a 5x5 grid whose cells hold their own "x,y".
/// </summary>
public class ArrayExtensionsTests
{
    private readonly string[,] _grid = new string[5, 5];
    private readonly Vector2Int _center = new(2, 2);

    public ArrayExtensionsTests()
    {
        for (int x = 0; x < 5; x++)
        for (int y = 0; y < 5; y++)
            _grid[x, y] = $"{x},{y}";
    }

    [Fact]
    public void ShapesTakeTheirCells()
    {
        // Passing false leaves out the center, which takes the count from 13 to 12.
        Assert.Equal(13, _grid.GetCircle(_center, 2).Count);
        Assert.DoesNotContain("2,2", _grid.GetCircle(_center, 2, false));
        Assert.Equal(12, _grid.GetCircle(_center, 2, false).Count);
        Assert.Equal(new[] { "1,3", "2,3", "3,3", "1,1", "2,1", "3,1", "1,2", "3,2" }, _grid.GetEmptySquare(_center, 1));
        string[,] square = _grid.GetFilledSquare(new Vector2Int(0, 0), 1, false);
        // The 3x3 result keeps the square's shape, and ToList reads it x-major. Its first three
        // entries are x -1, and then (0,-1) and (-1 row) cells off the grid come out null. The
        // center (0,0) is null because of false, and only (0,1), (1,0) and (1,1) hold cells.
        Assert.Equal(new[] { null, null, null, null, null, "0,1", null, "1,0", "1,1" }, square.ToList());
        // The cross comes in N, E, S, W order and the X in NE, SE, SW, NW order, the same order as
        // Directions.
        Assert.Equal(new[] { "2,3", "3,2", "2,1", "1,2" }, _grid.GetCross(_center, 1, false));
        Assert.Equal(new[] { "3,3", "3,1", "1,1", "1,3" }, _grid.GetX(_center, 1, false));
        Assert.Equal(9, _grid.GetStar(_center, 1).Distinct().Count());
        Assert.Equal(new[] { "2,2", "1,3", "2,3", "3,3" }, _grid.GetCone(_center, 3, 1));
        Assert.Equal(new[] { "2,2", "3,2", "4,2", "2,3", "3,3", "2,4" }, _grid.GetCone(_center, 0, 1, Directions.NE, false));
    }

    [Fact]
    public void ALineStopsAtTheGridsEdge()
    {
        Assert.Equal(new[] { "3,2", "4,2" }, _grid.GetLine(new Vector2Int(3, 2), 5, Directions.E));
        Assert.Equal(new[] { "3,1", "4,0" }, _grid.GetLine(new Vector2Int(2, 2), 4, Directions.SE, false));
    }

    [Fact]
    public void NeighboursStayOnTheGrid()
    {
        Vector2Int corner = new(0, 0);
        Assert.Equal(3, _grid.GetNeighbours(corner).Count);
        Assert.Equal(new[] { "0,1", "1,0" }, _grid.GetNeighbours(corner, true));
        Assert.Null(_grid.GetNeighborAt(corner, Directions.SW));
        // For N the side cells come east first and then west; for W, north and then south. A
        // diagonal has no sides and gives null.
        Assert.Equal(new[] { "3,2", "1,2" }, _grid.GetLeftRightNeighbors(_center, Directions.N));
        Assert.Equal(new[] { "2,3", "2,1" }, _grid.GetLeftRightNeighbors(_center, Directions.W));
        Assert.Null(_grid.GetLeftRightNeighbors(_center, Directions.NE));
        Assert.True(_grid.IsWithinBounds(4, 4));
        Assert.False(_grid.IsWithinBounds(5, 0));
    }

    [Fact]
    public void RowsAndColumnsEndAtTheGridsEdge()
    {
        // 3 columns (x) by 4 rows (y), each cell 10x + y.
        int[,] grid = { { 0, 1, 2, 3 }, { 10, 11, 12, 13 }, { 20, 21, 22, 23 } };
        // ToList runs the first index outermost: all of x 0, then x 1, then x 2.
        Assert.Equal(new[] { 0, 1, 2, 3, 10, 11, 12, 13, 20, 21, 22, 23 }, grid.ToList());
        Assert.Equal(new[] { 0, 10, 20 }, grid.GetFirstRows(1));
        Assert.Equal(new[] { 2, 12, 22, 3, 13, 23 }, grid.GetLastRows(2));
        Assert.Equal(new[] { 1, 11, 21 }, grid.GetRows(1, 1));
        Assert.Equal(new[] { 0, 1, 2, 3 }, grid.GetFirstColumns(1));
        Assert.Equal(new[] { 20, 21, 22, 23 }, grid.GetLastColumns(1));
        Assert.Equal(new[] { 10, 11, 12, 13 }, grid.GetColumns(1, 1));
        // Cells past the edge are dropped for value types too.
        Assert.Equal(new[] { 3, 13, 23 }, grid.GetRows(3, 4));
        Assert.Equal(new[] { 3 }, grid.GetCone(new Vector2Int(0, 3), 3, 1));
    }
}
