using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Does the engine's part: builds scenes 0 and 1 as their scene files and prefabs hold them, plays
/// typed moves, and draws the board as text in the renderer's place.
/// </summary>
public static class Scenes
{
    private static GameObject _youWin;
    private static GameObject _youLose;

    /// <summary>
    /// Loads scene index, with level as its settings where one is given, and starts it.
    /// </summary>
    public static void Start(int index, DesignSettings level = null)
    {
        SceneManager.sceneBuilder = i => Build(i, i == index ? level : null);
        SceneManager.LoadScene(index);
        // One frame loads the scene and the next starts it.
        Engine.Step();
        Engine.Step();
    }

    public static DesignSettings Level(int size, int minEnemys, int maxEnemys, int minPots, int maxPots)
    {
        return new DesignSettings { CurrentLevel = new() { Dimensions = new(size, size), MinMaxEnemys = new(minEnemys, maxEnemys), MinMaxPots = new(minPots, maxPots) } };
    }

    private static void Build(int index, DesignSettings level)
    {
        // Tall enough for the bomb's ray at y 0.5.
        Vector3 box = new(1, 2, 1);
        EnemyBomb bomb = Prefab<EnemyBomb>("Untagged", default);
        bomb.MoveForce = 2;
        GameObject explosion = new("Explosion");
        explosion.transform.parent = bomb.transform;
        explosion.SetActive(false);
        Set(bomb, "_explosion", explosion);
        Set(bomb, "_source", bomb.gameObject.AddComponent<AudioSource>());
        Set(bomb, "_audioClips", new List<AudioClip> { new() });

        GridManager grid = new GameObject("GridManager").AddComponent<GridManager>();
        Set(grid, "GroundPrefab", new List<Ground> { Prefab<Ground>("Rock", box) });
        Set(grid, "TempGroundPrefab", new List<Ground> { Prefab<Ground>("TempRock", box) });
        Set(grid, "GrassPrefab", Prefab<Grass>("Untagged", default));
        Set(grid, "PotPrefb", Prefab<Pot>("Jar", box));
        Set(grid, "PlayerPrefab", Prefab<Player>("Player", default));
        Set(grid, "EnemyBombPrefab", bomb);
        Set(grid, "YouWin", _youWin = Hidden("YouWin"));
        Set(grid, "YouLose", _youLose = Hidden("YouLose"));
        Set(grid, "_designSettings", level ?? (index == 0 ? Level(8, 1, 2, 1, 3) : Level(12, 2, 3, 2, 4)));
        grid.mainAudioSource = grid.gameObject.AddComponent<AudioSource>();
        grid.makeTileClips = new List<AudioClip> { new() };
        grid.Ding = new AudioClip();
        new GameObject("Canvas").AddComponent<TextMeshProUGUI>();
    }

    private static T Prefab<T>(string tag, Vector3 box) where T : Component, new()
    {
        GameObject prefab = Engine.Asset(new GameObject(typeof(T).Name) { tag = tag });
        if (box != default) prefab.AddComponent<BoxCollider>().size = box;
        return prefab.AddComponent<T>();
    }

    private static GameObject Hidden(string name)
    {
        GameObject screen = new(name);
        screen.SetActive(false);
        return screen;
    }

    private static void Set(object target, string field, object value)
    {
        // Unity's loader fills the serialized fields, private ones too.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Plays a typed line: w, a, s and d press the up, left, down and right arrows for a frame,
    /// then 0.1 s runs; an empty line lets 1 s pass.
    /// </summary>
    public static void Play(string line)
    {
        foreach (int arrow in line.Select(key => "wasd".IndexOf(key)).Where(arrow => arrow >= 0))
        {
            Engine.Press(new[] { KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow }[arrow]);
            Engine.Run(0.1f);
        }
        if (line.Length == 0) Engine.Run(1);
    }

    /// <summary>
    /// The board, the top row the highest y, then the scene's build index and the result shown.
    /// </summary>
    public static string Board()
    {
        Tile[,] tiles = Object.FindObjectOfType<GridManager>()?.Grid;
        StringBuilder board = new();
        for (int y = (tiles?.GetLength(1) ?? 0) - 1; y >= 0; y--)
        {
            for (int x = 0; x < tiles.GetLength(0); x++) board.Append(Cell(tiles[x, y], x, y));
            board.AppendLine();
        }
        board.AppendLine($"scene {SceneManager.GetActiveScene().buildIndex}");
        if (_youWin.activeSelf) board.AppendLine("YOU WIN");
        if (_youLose.activeSelf) board.AppendLine("YOU LOSE");
        return board.ToString();
    }

    private static char Cell(Tile tile, int x, int y)
    {
        if (Object.FindObjectsOfType<Player>().Any(player => Stands(player, x, y))) return 'P';
        if (Object.FindObjectsOfType<EnemyBomb>().Any(bomb => Stands(bomb, x, y))) return 'B';
        if (tile is Grass) return '.';
        if (tile is Pot) return 'o';
        if (!tile.CompareTag("TempRock")) return '#';
        // Only the path sinks; new ground rises from the same depth.
        return tile.transform.position.y < -0.9f ? '_' : '+';
    }

    private static bool Stands(Component piece, int x, int y)
    {
        return (int)System.Math.Round(piece.transform.position.x) == x && (int)System.Math.Round(piece.transform.position.z) == y;
    }
}
