using UnityEngine;
/// <summary>
/// Claimed ground ("Rock"), or a tile of the temporary path ("TempRock") until it becomes normal.
/// </summary>
public class Ground : Tile
{
    public void Spawn(Player player)
    {
        player.CurrentCell = this;
        // The player stands on top of the tile.
        player.transform.position = transform.position + Vector3.up;
    }

    public void BecomeNormal()
    {
        // Bombs bounce off claimed ground instead of collapsing it.
        gameObject.tag = "Rock";
    }
}
