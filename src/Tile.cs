using UnityEngine;
/// <summary>
/// A cell of the grid. It knows its coordinates and stands on them in the world.
/// </summary>
public class Tile : MonoBehaviour
{
    public Vector2Int Coordinates { get; private set; }

    public virtual void InitializeTile(int x, int y, bool isEdge = false)
    {
        Coordinates = new Vector2Int(x, y);
        name = $"{GetType().Name} ({x},{y})";
        // Grid y maps to world Z, one unit per cell.
        transform.position = new Vector3(x, 0, y);
    }
}
