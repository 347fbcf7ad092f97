using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The player's piece. Each arrow key steps it one cell: over grass it lays the temporary path,
/// and back on claimed ground it closes the path and waits for the fill.
/// </summary>
public class Player : MonoBehaviour
{
    private GridManager _gridManager;
    private bool _isFilling;
    private bool _isDead;

    public Ground CurrentCell { get; set; }

    private void Awake()
    {
        _gridManager = FindObjectOfType<GridManager>();
    }

    private void Update()
    {
        if (_isFilling || _isDead) return;

        if (Input.GetKeyDown(KeyCode.UpArrow)) Step(Directions.N);
        if (Input.GetKeyDown(KeyCode.RightArrow)) Step(Directions.E);
        if (Input.GetKeyDown(KeyCode.DownArrow)) Step(Directions.S);
        if (Input.GetKeyDown(KeyCode.LeftArrow)) Step(Directions.W);
    }

    private void Step(Directions direction)
    {
        List<Ground> path = _gridManager.TempGrounds;
        // Null outside the grid, which refuses the step like a pot does.
        Tile next = _gridManager.Grid.GetNeighborAt(CurrentCell.Coordinates, direction) as Tile;

        if (next is Grass)
        {
            _gridManager.CreateTempGround(next.Coordinates).Spawn(this);
        }
        // Of the path, only the tile laid just before this one can be walked back onto.
        else if (path.Count > 1 && next == path[^2])
        {
            _gridManager.KillLastTemp();
            path[^1].Spawn(this);
        }
        else if (next is Ground ground && !path.Contains(ground))
        {
            ground.Spawn(this);
            if (path.Count == 0) return;

            // Back on claimed ground the path closes, split by the cells beside its last tile.
            _isFilling = true;
            Tile[] leftRight = _gridManager.Grid.GetLeftRightNeighbors(path[^1].Coordinates, direction);
            _gridManager.StartCoroutine(_gridManager.FloodFill(leftRight));
        }
    }

    public void FloodEnded()
    {
        _isFilling = false;
    }

    public void Die()
    {
        _isDead = true;
        _gridManager.Lose();
    }
}
