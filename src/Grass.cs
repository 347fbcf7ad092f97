/*
 * A grass tile that names itself after its cell and sits at world position (x, 0, y).
 */
using UnityEngine;

public class Grass : Tile
{
    public override void InitializeTile(int x, int y, bool isEdge = false)
    {
        base.InitializeTile(x, y);
        name = $"Grass ({x},{y})";
        transform.position = new Vector3(x, 0, y);
    }
}
