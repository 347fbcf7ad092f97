using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
///     the basis for everything is that the top left of a 2D array is 0,0 and the bottom right is (Rows-1, Columsn-1)
///     this affects some of the position calculations
///     also remember that the starting point of any function is the middle of the shape
/// </summary>
public static class ArrayExtensions
{
    /// <summary>
    /// gets the elements of a certain radius around a point 
    /// </summary>
    /// <param name="array">Array to iterate through</param>
    /// <param name="center">where do we start searching</param>
    /// <param name="radius">how big should our search area be</param>
    /// <param name="includeCenter">should we include the first element in our result</param>
    public static List<T> GetCircle<T>(this T[,] array, Vector2Int center, int radius, bool includeCenter = true)
    {
        List<T> result = new();
        for (int x = center.x - radius; x <= center.x + radius; x++)
        for (int y = center.y - radius; y <= center.y + radius; y++)
            if ((x - center.x) * (x - center.x) + (y - center.y) * (y - center.y) <= radius * radius &&
                (includeCenter || x != center.x || y != center.y) && array.IsWithinBounds(x, y))
                result.Add(array[x, y]);

        return result;
    }

    /// <summary>
    /// </summary>
    /// <param name="array">Array to iterate through</param>
    /// <param name="center">where do we start searching</param>
    /// <param name="ignoreDiagonals">should we include the diagonal neighbors</param>
    public static List<T> GetNeighbours<T>(this T[,] array, Vector2Int center, bool ignoreDiagonals = false)
    {
        // With diagonals this gives the 8-cell ring of radius 1. Without them it gives the 4
        // orthogonal cells.
        return !ignoreDiagonals ? GetEmptySquare<T>(array, center, 1) : GetCross<T>(array, center, 1, false);
    }

    /// <summary>
    /// gets the elements of the perimeter of a square around a point 
    /// </summary>
    /// <param name="array">Array to iterate through</param>
    /// <param name="center">where do we start searching</param>
    /// <param name="radius">how big should our search area be</param>
    /// <param name="includeCenter">should we include the first element in our result</param>
    public static List<T> GetEmptySquare<T>(this T[,] array, Vector2Int center, int radius,
        bool includeCenter = false)
    {
        List<T> result = new();
        if (includeCenter && array.InPosition<T>(center.x, center.y) is T centerCell) result.Add(centerCell);

        //                   from ------------ to ------------  
        // line 0 (top)   = -r,+r  - +r,+r  =  2r+1 east to -> 
        // line 1 (bottom)= -r,-r  - +r,-r  =  2r+1 east to ->
        // line 2 (left)  = -r,+r-1  - -r,-r =  2r-1 north to ^
        // line 3 (right) = +r,+r-1  - +r,-r =  2r-1 north to ^
        result.AddRange(array.GetLine(center + new Vector2Int(-radius, radius), 2 * radius + 1, Directions.E));
        // With radius 1 around (5,5), the rows are (4,6)-(6,6) and (4,4)-(6,4), and the sides then
        // add only (4,5) and (6,5).
        result.AddRange(array.GetLine(center + new Vector2Int(-radius, -radius), 2 * radius + 1, Directions.E));
        // The side lines start one below the top row and run 2r-1 cells south, so the corners
        // already taken by the rows are not added twice.
        result.AddRange(array.GetLine(center + new Vector2Int(-radius, radius - 1), 2 * radius - 1, Directions.S));
        result.AddRange(array.GetLine(center + new Vector2Int(radius, radius - 1), 2 * radius - 1, Directions.S));

        return result;
    }


    /// <summary>
    /// In my defense, it is way easier then the other way around
    /// </summary>
    /// <param name="array">Array to iterate through</param>
    /// <param name="center">where do we start searching</param>
    /// <param name="radius">how big should our search area be</param>
    /// <param name="includeCenter">should we include the first element in our result</param>
    public static T[,] GetFilledSquare<T>(this T[,] array, Vector2Int center, int radius,
        bool includeCenter = true)
    {
        // Cells outside the source stay default(T), so the result is always (2r+1)x(2r+1), even at
        // the edges. Without includeCenter the center stays default(T) too.
        T[,] filledSquare = new T[2 * radius + 1, 2 * radius + 1];

        for (int x = 0; x < 2 * radius + 1; x++)
        for (int y = 0; y < 2 * radius + 1; y++)
            if (array.IsWithinBounds(center.x - radius + x, center.y - radius + y) && (includeCenter || x != radius || y != radius))
                filledSquare[x, y] = array[center.x - radius + x, center.y - radius + y];

        return filledSquare;
    }

    /// <summary>
    /// A lazy way of checking if the element coordinates fit into an array
    /// </summary>
    /// <param name="array">Array to iterate through</param>
    /// <param name="x">Position on x axis</param>
    /// <param name="y">Position on y axis</param>
    public static bool IsWithinBounds<T>(this T[,] array, int x, int y)
    {
        // x is checked against dimension 0 and y against dimension 1, matching array[x, y]
        // indexing.
        return x >= 0 && x < array.GetLength(0) && y >= 0 && y < array.GetLength(1);
    }

    /// <summary>
    /// A lazy way of converting a 2D array into a singular row
    /// </summary>
    /// <param name="array">Array to iterate through</param>
    public static List<T> ToList<T>(this T[,] array)
    {
        List<T> list = new();

        // The order is x-major: every y for x = 0, then every y for x = 1, and so on.
        for (int x = 0; x < array.GetLength(0); x++)
        for (int y = 0; y < array.GetLength(1); y++)
            list.Add(array[x, y]);

        return list;
    }

    /// <param name="array">Array to iterate through</param>
    /// <param name="start">where do we start searching</param>
    /// <param name="length">how far do we search</param>
    /// <param name="direction"> which direction to search in</param>
    /// <param name="includeStart">should we include the first element in our result</param>
    public static List<T> GetLine<T>(this T[,] array, Vector2Int start, int length,
        Directions direction, bool includeStart = true)
    {
        List<T> result = new();

        // Cells outside the grid come back null and are dropped, so the result can be shorter than
        // length.
        if (includeStart && array.InPosition<T>(start.x, start.y) is T startCell) result.Add(startCell);
        // Step 0 is the start cell itself, which includeStart already handles.
        for (int i = 1; i < length; i++)
        {
            int x = start.x;
            int y = start.y;
            switch (direction)
            {
                case Directions.N:
                    // N increases y and S decreases it.
                    y += i;
                    break;
                case Directions.NE:
                    x += i;
                    y += i;
                    break;
                case Directions.E:
                    x += i;
                    break;
                case Directions.SE:
                    x += i;
                    y -= i;
                    break;
                case Directions.S:
                    y -= i;
                    break;
                case Directions.SW:
                    x -= i;
                    y -= i;
                    break;
                case Directions.W:
                    x -= i;
                    break;
                case Directions.NW:
                    x -= i;
                    y += i;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }

            if (array.InPosition<T>(x, y) is T cell) result.Add(cell);
        }

        return result;
    }

    /// <summary>
    /// Works by first getting a line in each direction around a point 
    /// </summary>
    /// <param name="array">Array to iterate through</param>
    /// <param name="center">where do we search</param>
    /// <param name="radius">how big should our search area be</param>
    /// <param name="includeCenter">should we include the first element in our result</param>
    public static List<T> GetCross<T>(this T[,] array, Vector2Int center, int radius, bool includeCenter = true)
    {
        List<T> result = new();

        if (includeCenter && InPosition<T>(array, center.x, center.y) is T centerCell) result.Add(centerCell);
        // A length of radius+1 with the start excluded yields exactly radius cells per arm.
        result.AddRange(array.GetLine(center, radius + 1, Directions.N, false));
        result.AddRange(array.GetLine(center, radius + 1, Directions.E, false));
        result.AddRange(array.GetLine(center, radius + 1, Directions.S, false));
        result.AddRange(array.GetLine(center, radius + 1, Directions.W, false));

        return result;
    }

    /// <param name="array">Array to iterate through</param>
    /// <param name="center">where do we search</param>
    /// <param name="radius">how big should our search area be</param>
    /// <param name="includeCenter">should we include the first element in our result</param>
    public static List<T> GetX<T>(this T[,] array, Vector2Int center, int radius, bool includeCenter = true)
    {
        List<T> result = new();

        if (includeCenter && InPosition<T>(array, center.x, center.y) is T centerCell) result.Add(centerCell);
        result.AddRange(array.GetLine(center, radius + 1, Directions.NE, false));
        result.AddRange(array.GetLine(center, radius + 1, Directions.SE, false));
        result.AddRange(array.GetLine(center, radius + 1, Directions.SW, false));
        result.AddRange(array.GetLine(center, radius + 1, Directions.NW, false));

        return result;
    }

    /// <param name="array">Array to iterate through</param>
    /// <param name="center">where do we search</param>
    /// <param name="angle">how wide should our search area be</param>
    /// <param name="radius">how big should our search area be</param>
    /// <param name="direction">which direction should it face</param>
    /// <param name="includeCenter">should we include the first element in our result</param>
    public static List<T> GetCone<T>(this T[,] array, Vector2Int center, int angle, int radius, Directions direction = Directions.N,
        bool includeCenter = true)
    {
        List<T> result = new();

        if (includeCenter && array.InPosition<T>(center.x, center.y) is T centerCell) result.Add(centerCell);

        //           (angle)                         (angle)
        // N == 0   = x - (angle)/2 ; y + radius - >  x  + (angle)/2 ; y + radius    
        // S == 180 = x - (angle)/2 ; y - radius - >  x + (angle)/2  ; y - radius
        // E == 90  = x + radius    ; y - (angle)/2 -> x + radius    ; y + (angle)/2
        // W == 270 = x - radius    ; y - (angle)/2 -> x - radius    ; y + (angle)/2

        int angleProgress = angle;
        switch (direction)
        {
            case Directions.N:
            case Directions.S:
            case Directions.W:
            case Directions.E:
                for (int r = 1; r <= radius; r++)
                {
                    // Each step outward widens the row by 2. With angle 3 and radius 2, the rows
                    // span a = -1..1 and then -2..2.
                    for (int a = -angleProgress / 2; a <= angleProgress / 2; a++)
                        switch (direction)
                        {
                            case Directions.N:
                                if (array.InPosition<T>(center.x + a, center.y + r) is T north) result.Add(north);
                                break;
                            case Directions.S:
                                if (array.InPosition<T>(center.x + a, center.y - r) is T south) result.Add(south);
                                break;
                            case Directions.E:
                                if (array.InPosition<T>(center.x + r, center.y + a) is T east) result.Add(east);
                                break;
                            case Directions.W:
                                if (array.InPosition<T>(center.x - r, center.y + a) is T west) result.Add(west);
                                break;
                        }

                    angleProgress += 2;
                }

                break;

            //             (Angle)                         (Angle)
            // SW == 225 = x; y - 2r & x - 2r; y - 2r -> x; y
            //             x; y - 2r & x - 2(r-1); y - 2(r-1) -> x; y - 2(r-1)
            //             x; y - 2r & x - 2(r-2); y - 2(r-2) -> x; y - 2(r-2)
            //             x; y - 2r & x - 2(r-3); y - 2(r-3) -> x; y - 2(r-3)
            //             ...  -> ...

            // NW == 315 = x; y - 2r & x - 2r              -> x; y
            //             x; y - 2r & x - 2(r-1) -> x      ; y - 2(r-1)
            //             x; y - 2r & x - 2(r-1) -> x      ; y - 2(r-1)
            //             x; y - 2r & x - 2(r-2) -> x      ; y - 2(r-2)
            //             ...  -> ...
            case Directions.NW:
            case Directions.SE:
            case Directions.NE:
            case Directions.SW:
                // Diagonal cones are built from 2r+1 horizontal lines stepping away from the
                // center, each one cell shorter. Radius 1 gives lengths 3, 2 and 1.
                for (int c = 0; c <= 2 * radius; c++)
                {
                    int line = 2 * radius + 1 - c;
                    switch (direction)
                    {
                        case Directions.SE:
                            result.AddRange(array.GetLine(new Vector2Int(center.x, center.y - c), line, Directions.E));
                            break;
                        case Directions.NW:
                            result.AddRange(array.GetLine(new Vector2Int(center.x, center.y + c), line, Directions.W));
                            break;
                        case Directions.SW:
                            result.AddRange(array.GetLine(new Vector2Int(center.x, center.y - c), line, Directions.W));
                            break;
                        case Directions.NE:
                            result.AddRange(array.GetLine(new Vector2Int(center.x, center.y + c), line, Directions.E));
                            break;
                    }
                }

                break;
        }

        return result;
    }

    /// <summary>
    /// Works by first getting a an X and then a plus around a point 
    /// Radius is the size of an arm from the centre point (outer arm length = center ± radius)
    /// </summary>
    /// <param name="array">Array to iterate through</param>
    /// <param name="center">where do we search</param>
    /// <param name="radius">how big should our search area be</param>
    /// <param name="includeCenter">should we include the first element in our result</param>
    public static List<T> GetStar<T>(this T[,] array, Vector2Int center, int radius, bool includeCenter = true)
    {
        List<T> result = new();

        if (includeCenter && array.InPosition<T>(center.x, center.y) is T centerCell) result.Add(centerCell);
        // The parts exclude the center so that it is added at most once.
        result.AddRange(array.GetX(center, radius, false));
        result.AddRange(array.GetCross(center, radius, false));

        return result;
    }

    /// <param name="array">Array to iterate through</param>
    /// <param name="position">where do we search</param>
    /// <param name="directions">which direction do we search</param>
    public static List<T> GetNeighborsAt<T>(this T[,] array, Vector2Int position, Directions[] directions)
    {
        List<T> result = new();
        foreach (Directions direction in directions)
        {
            object neighbor = array.GetNeighborAt<T>(position, direction);
            // GetNeighborAt returns null outside the grid, so edge cells give fewer results.
            if (neighbor != null) result.Add((T)neighbor);
        }

        return result;
    }

    /// <param name="array">Array to iterate through</param>
    /// <param name="position">where do we search</param>
    /// <param name="direction">which direction do we search</param>
    public static T[] GetLeftRightNeighbors<T>(this T[,] array, Vector2Int position, Directions direction)
    {
        // Returns the two cells beside a step in an orthogonal direction. A diagonal direction
        // yields null.
        switch (direction)
        {
            case Directions.N:
                return GetNeighborsAt<T>(array, position, new[] { Directions.E, Directions.W }).ToArray();
            case Directions.E:
                return GetNeighborsAt<T>(array, position, new[] { Directions.N, Directions.S }).ToArray();
            case Directions.S:
                return GetNeighborsAt<T>(array, position, new[] { Directions.E, Directions.W }).ToArray();
            case Directions.W:
                return GetNeighborsAt<T>(array, position, new[] { Directions.N, Directions.S }).ToArray();
        }

        return null;
    }

    /// <param name="array">Array to iterate through</param>
    /// <param name="position">where do we search</param>
    /// <param name="direction">which direction do we search</param>
    public static object GetNeighborAt<T>(this T[,] array, Vector2Int position, Directions direction)
    {
        Vector2Int newPos = position;
        switch (direction)
        {
            case Directions.N:
                newPos.y += 1;
                break;
            case Directions.NE:
                newPos.x += 1;
                newPos.y += 1;
                break;
            case Directions.E:
                newPos.x += 1;
                break;
            case Directions.SE:
                newPos.x += 1;
                newPos.y -= 1;
                break;
            case Directions.S:
                newPos.y -= 1;
                break;
            case Directions.SW:
                newPos.x -= 1;
                newPos.y -= 1;
                break;
            case Directions.W:
                newPos.x -= 1;
                break;
            case Directions.NW:
                newPos.x -= 1;
                newPos.y += 1;
                break;
        }

        if (array.IsWithinBounds(newPos.x, newPos.y))
            return array[newPos.x, newPos.y];
        return null;
    }

    private static object InPosition<T>(this T[,] array, Vector2Int position)
    {
        // Returns null instead of throwing. Callers keep only what matches T, so the nulls are dropped
        // for value types too.
        if (position.x >= 0 && position.x < array.GetLength(0) && position.y >= 0 && position.y < array.GetLength(1))
            return array[position.x, position.y];
        return null;
    }

    private static object InPosition<T>(this T[,] array, int x, int y)
    {
        return InPosition<T>(array, new Vector2Int(x, y));
    }

    public static List<T> GetRows<T>(this T[,] array, int firstRow, int lastRow)
    {
        List<T> rows = new();
        // lastRow is inclusive, and each row is read west to east starting at x = 0.
        for (int r = firstRow; r <= lastRow; r++)
            rows.AddRange(array.GetLine(new Vector2Int(0, r), array.GetLength(0), Directions.E));

        return rows;
    }

    public static List<T> GetFirstRows<T>(this T[,] array, int rows)
    {
        return array.GetRows(0, rows - 1);
    }

    public static List<T> GetLastRows<T>(this T[,] array, int rows)
    {
        return array.GetRows(array.GetLength(1) - rows, array.GetLength(1) - 1);
    }

    public static List<T> GetColumns<T>(this T[,] array, int firstColumn, int lastColumn)
    {
        List<T> columns = new();
        for (int c = firstColumn; c <= lastColumn; c++)
            columns.AddRange(array.GetLine(new Vector2Int(c, 0), array.GetLength(1), Directions.N));

        return columns;
    }
    
    public static List<T> GetFirstColumns<T>(this T[,] array, int columns)
    {
        return array.GetColumns(0, columns - 1);
    }

    public static List<T> GetLastColumns<T>(this T[,] array, int columns)
    {
        return array.GetColumns(array.GetLength(0) - columns, array.GetLength(0) - 1);
    }
}
