using UnityEngine;
/// <summary>
/// A pot in the grass ("Jar"). Bombs bounce off it, and a fill that reaches it breaks it.
/// </summary>
public class Pot : Tile
{
    public void Explode(Vector2Int coords)
    {
        // The grid puts ground in this slot, so only the pot's object goes.
        Destroy(gameObject);
    }
}
