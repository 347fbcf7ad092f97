/*
 * Drives whole games through Scenes. Each test builds a level with Scenes.Start, types keys
 * through Scenes.Play or runs frames with Engine.Run, and then reads the grid, the player's cell,
 * the bombs and the board text. The engine, the scene builder and the found objects are
 * process-wide statics, so every test builds its own scene first and the tests run one at a time.
 * StartLevel and AddPot set up each case, and PlaceBomb moves a bomb to a chosen place and
 * heading.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's engine is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's jobs, through the example's scene builder and the stand-in's frames.
/// </summary>
public class GameTests
{
    private GridManager _grid;
    private Player _player;

    // A level of the given size with no pots, the player moved to the ground at (x, y).
    private void StartLevel(int size, int x, int y, int bombs = 0, int scene = 0)
    {
        // The y of each range is left out, so bombs and bombs + 1 give exactly that many bombs,
        // and 0 and 1 give no pots.
        Scenes.Start(scene, Scenes.Level(size, bombs, bombs + 1, 0, 1));
        _grid = Object.FindObjectOfType<GridManager>();
        _player = Object.FindObjectOfType<Player>();
        ((Ground)_grid.Grid[x, y]).Spawn(_player);
    }

    private void AddPot(int x, int y)
    {
        typeof(GridManager).GetMethod("ChangeGrassToPot", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_grid, new object[] { new Vector2Int(x, y) });
    }

    private EnemyBomb PlaceBomb(Vector3 position, Vector3 direction)
    {
        EnemyBomb bomb = Object.FindObjectOfType<EnemyBomb>();
        bomb.transform.position = position;
        bomb.AddInitialDir(direction);
        return bomb;
    }

    [Fact]
    public void LevelStartBuildsTheRingTheGrassThePotsAndTheBombs()
    {
        Scenes.Start(0);
        Tile[,] tiles = Object.FindObjectOfType<GridManager>().Grid;

        Assert.Equal(8, tiles.GetLength(0));
        foreach (Tile tile in tiles)
        {
            // Coordinates 0 and 7 both give 0 modulo 7, so this picks out the ring of an 8-wide
            // grid.
            bool border = tile.Coordinates.x % 7 == 0 || tile.Coordinates.y % 7 == 0;
            Assert.True(border ? tile.GetType() == typeof(Ground) && tile.CompareTag("Rock") : tile is Grass or Pot);
        }
        Assert.InRange(tiles.ToList().OfType<Pot>().Count(), 1, 2);
        Vector2Int spawn = Object.FindObjectOfType<Player>().CurrentCell.Coordinates;
        Assert.True(spawn.x % 7 == 0 || spawn.y % 7 == 0);
        Vector3 bomb = Assert.Single(Object.FindObjectsOfType<EnemyBomb>()).transform.position;
        Assert.InRange(bomb.x, 3, 4);
        Assert.InRange(bomb.z, 3, 4);
        Assert.False(Object.FindObjectOfType<TMPro.TextMeshProUGUI>().enabled);
    }

    [Fact]
    public void ArrowKeysLayThePathAndAStepBackTakesTheLastTileBack()
    {
        StartLevel(8, 0, 3);
        Scenes.Play("dd");
        Assert.Equal(new[] { new Vector2Int(1, 3), new Vector2Int(2, 3) }, _grid.TempGrounds.Select(t => t.Coordinates));
        Assert.True(_grid.Grid[2, 3].CompareTag("TempRock"));
        Assert.Same(_grid.Grid[2, 3], _player.CurrentCell);

        Scenes.Play("a");
        Assert.IsType<Grass>(_grid.Grid[2, 3]);
        Assert.Same(_grid.Grid[1, 3], _player.CurrentCell);
    }

    [Fact]
    public void TheEdgeAnotherPathTileOrAPotRefusesTheStep()
    {
        StartLevel(8, 0, 3);
        AddPot(1, 5);
        Scenes.Play("a");
        Assert.Same(_grid.Grid[0, 3], _player.CurrentCell);

        // The keys d, d, w and a lay (1,3), (2,3), (2,4) and (1,4). Then s aims at (1,3), a path
        // tile that is not the one laid just before, and w aims at the pot at (1,5), so both steps
        // are refused.
        Scenes.Play("ddwa");
        Scenes.Play("s");
        Scenes.Play("w");
        Assert.Same(_grid.Grid[1, 4], _player.CurrentCell);
        Assert.Equal(4, _grid.TempGrounds.Count);
    }

    [Fact]
    public void ClosingThePathClaimsItAndFillsTheSmallerSideWithItsPot()
    {
        StartLevel(8, 0, 2);
        AddPot(1, 1);
        // The keys d, d and s lay (1,2), (2,2) and (2,1), and the last s reaches the ring at
        // (2,0), which closes the path. The d after it is ignored while the fill runs.
        Scenes.Play("ddss");
        Assert.Same(_grid.Grid[2, 0], _player.CurrentCell);
        Scenes.Play("d");
        Assert.Same(_grid.Grid[2, 0], _player.CurrentCell);

        Engine.Run(1);
        foreach (Tile tile in new[] { _grid.Grid[1, 2], _grid.Grid[2, 2], _grid.Grid[2, 1], _grid.Grid[1, 1] })
        {
            Assert.IsType<Ground>(tile);
            Assert.True(tile.CompareTag("Rock"));
        }
        Assert.Empty(Object.FindObjectsOfType<Pot>());
        Assert.IsType<Grass>(_grid.Grid[3, 1]);
        Scenes.Play("d");
        Assert.Same(_grid.Grid[3, 0], _player.CurrentCell);
    }

    [Fact]
    public void OnATieTheRightSideFillsAndTheRingsSideFillsNothing()
    {
        StartLevel(7, 3, 0);
        // Six steps north from (3,0) lay (3,1) to (3,5) and close at the ring at (3,6). This
        // leaves 10 grass cells on each side, and the side at x 1 and 2 is the one filled.
        Scenes.Play("wwwwww");
        Engine.Run(2);
        Assert.IsType<Ground>(_grid.Grid[1, 1]);
        Assert.IsType<Grass>(_grid.Grid[5, 1]);

        // A path beside the ring has only the ring on one side, so the other side stays grass.
        StartLevel(8, 1, 0);
        Scenes.Play("wa");
        Engine.Run(2);
        Assert.IsType<Ground>(_grid.Grid[1, 1]);
        Assert.IsType<Grass>(_grid.Grid[2, 2]);
    }

    [Fact]
    public void WinningSceneZeroLoadsSceneOneAfterTwoSeconds()
    {
        StartLevel(3, 0, 1);
        Scenes.Play("dd");
        // The two d keys cross the only grass cell, (1,1), and close at (2,1), which claims the
        // whole board. The scene is still 0 at 1.5 s and is 1 by 2.5 s.
        Engine.Run(1.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        Engine.Run(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Scenes.Start gives the custom level only to the index it starts, so scene 1 is built
        // with its own 12-wide level.
        Assert.Equal(12, Object.FindObjectOfType<GridManager>().Grid.GetLength(0));
    }

    [Fact]
    public void WinningSceneOneShowsYouWin()
    {
        StartLevel(3, 0, 1, scene: 1);
        Scenes.Play("dd");
        Engine.Run(0.5f);
        Assert.Contains("YOU WIN", Scenes.Board());
    }

    [Fact]
    public void ABombTurnsAwayFromARock()
    {
        StartLevel(8, 0, 3, bombs: 1);
        EnemyBomb bomb = PlaceBomb(new Vector3(4, 0.75f, 4), new Vector3(1, 0, 0));
        Engine.Run(2);
        Assert.True(bomb.transform.forward.x < 0);
        Assert.InRange(bomb.transform.position.x, 1, 6.5f);
    }

    [Fact]
    public void ABombMeetingThePathSinksItAndThePlayerLoses()
    {
        StartLevel(8, 0, 3, bombs: 1);
        // Heading south along x 2 from z 6, the bomb crosses grass until it meets the path tile
        // (2,3) laid by the second d.
        PlaceBomb(new Vector3(2, 0.75f, 6), new Vector3(0, 0, -1)).MoveForce = 1;
        TextWriter output = System.Console.Out;
        StringWriter log = new();
        System.Console.SetOut(log);
        Scenes.Play("ddd");
        Engine.Run(3);
        System.Console.SetOut(output);
        Assert.Single(log.ToString().Split('\n'), line => line.Trim() == "Destroy This Path");
        Assert.All(_grid.TempGrounds, tile => Assert.Equal(-1, tile.transform.position.y, 0.01));
        Assert.Contains("YOU LOSE", Scenes.Board());

        // After the loss, the step north from (3,3) onto grass is refused.
        Scenes.Play("w");
        Assert.Same(_grid.Grid[3, 3], _player.CurrentCell);
    }
}
