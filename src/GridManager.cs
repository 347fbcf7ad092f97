/*
 * Builds and runs the level. Start sizes a Tile grid from the current level, with ground on the
 * border and grass inside, then spawns the player on a random border ground, turns random grass
 * into pots and places bombs. CreateTempGround lays path tiles. FloodFill then makes the path
 * permanent, gathers the grass and pots on each side of it, and converts the smaller side into
 * ground. Grid, ActiveGrounds, GrassTiles and TempGrounds are shared state that these methods keep
 * in step.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
public class GridManager : MonoBehaviour
{
    private TextMeshProUGUI _winScreen;

    [Header("Tile Prefabs")]
    [SerializeField]
    private List<Ground> GroundPrefab;
    
    [SerializeField]
    private List<Ground> TempGroundPrefab;
    
    [SerializeField]
    private Grass GrassPrefab;
    
    [SerializeField]
    private Pot PotPrefb;

    [Header("Character Prefabs")]
    [SerializeField]
    private Player PlayerPrefab;
    [SerializeField]
    private EnemyBomb EnemyBombPrefab;
    
    [SerializeField]
    private GameObject YouWin;
    [SerializeField]
    private GameObject YouLose;

    private Player _player;

    [Header("Settings")]
    [SerializeField]
    private DesignSettings _designSettings;

    [SerializeField] public AudioSource mainAudioSource;
    [SerializeField] public List<AudioClip> makeTileClips;
    [SerializeField] public AudioClip Ding;

    /// <summary>
    /// Accumulator that GatherRegion writes into and checks for duplicates; FloodFill moves the
    /// first region into _grassesInLeft before gathering the second.
    /// </summary>
    private List<Tile> _grassesInRight = new();
    private List<Tile> _grassesInLeft = new();
    /// <summary>
    /// One shared 25 ms wait, so path and fill animations advance one tile per step.
    /// </summary>
    private WaitForSeconds _changeDelay;
    /// <summary>
    /// The four diagonals on the XZ plane; bombs get one of them, normalized, at spawn.
    /// </summary>
    private List<Vector3> _initialDirections;
    public Tile[,] Grid { get; private set; }
    public List<Ground> ActiveGrounds { get; private set; } = new();
    public  List<Tile> GrassTiles { get; private set; } = new();

    /// <summary>
    /// Path tiles in the order they were laid: KillLastTemp takes from the end, and DestroyTempPath
    /// sinks them in this order.
    /// </summary>
    public List<Ground> TempGrounds { get; private set; } = new();

    /// <summary>
    /// Share of cells whose exact type is Ground, so subclasses do not count. For example, 96
    /// ground cells out of 100 gives 0.96, which passes the 0.95 win check in FillSection.
    /// </summary>
    private float CountGrounds()
    {
        List<Tile> list = Grid.ToList();
        return list.Count(x => x.GetType() == typeof(Ground)) * 1f / list.Count;
    }

    private void Awake()
    {
        _winScreen = FindObjectOfType<TextMeshProUGUI>();
        _initialDirections = new List<Vector3>
        {
            new Vector3(1, 0, 1),
            new Vector3(1, 0, -1),
            new Vector3(-1, 0, 1),
            new Vector3(-1, 0, -1)
        };
    }

    private void Start()
    {
        _changeDelay = new WaitForSeconds(0.025f);
        InitializeGrid();
        _player = Instantiate(PlayerPrefab);
        // At this point ActiveGrounds holds only the border ring, so the player always starts on
        // the edge.
        ActiveGrounds.GetRandom().Spawn(_player);

        AddRandomPots();
        _winScreen.enabled = false;
        SpawnEnemies();
    }

    private void SpawnEnemies()
    {
        int numberOfEnemies = Random.Range(_designSettings.CurrentLevel.MinMaxEnemys.x, _designSettings.CurrentLevel.MinMaxEnemys.y);
  
        for (int i = 0; i < numberOfEnemies; i++)
        {
            SpawnEnemy();
        }
    }

    private void SpawnEnemy()
    {
        Tile pos = GrassTiles.GetRandom();
        // Rejects grass within 3 cells of any side and retries with another random tile. For a
        // 20x20 level, both coordinates must lie in 3..16.
        if (pos.Coordinates.x < 3 || pos.Coordinates.y < 3 || pos.Coordinates.x > _designSettings.CurrentLevel.Dimensions.x - 4 || pos.Coordinates.y > _designSettings.CurrentLevel.Dimensions.y - 4)
        {
            SpawnEnemy();
            return;
        }
        
        EnemyBomb enemy = Instantiate(EnemyBombPrefab);
        enemy.AddInitialDir(_initialDirections.GetRandom().normalized);
        // Placed at the cell's (x, y) like the tiles, raised to y 0.75 so it rides above them.
        enemy.transform.position = new Vector3(pos.Coordinates.x, 0.75f, pos.Coordinates.y);
    }

    public IEnumerator DestroyTempPath()
    {
        // The player's cell and then each path tile sink to y -1 over half a second, one path tile
        // per 25 ms step.
        _player.CurrentCell.transform.DOMoveY(-1, 0.5f);
        _player.Die();
        foreach (Ground tempTile in TempGrounds)
        {
            tempTile.transform.DOMoveY(-1, 0.5f);
            yield return _changeDelay;
        }
    }

    private void AddRandomPots()
    {
        int numberOfPots = Random.Range(_designSettings.CurrentLevel.MinMaxPots.x, _designSettings.CurrentLevel.MinMaxPots.y);

        for (int i = 0; i < numberOfPots; i++)
        {
            Tile pos = GrassTiles.GetRandom();
            ChangeGrassToPot(pos.Coordinates);
        }
    }

    private void ChangeGrassToPot(Vector2Int coords)
    {
        if (Grid[coords.x, coords.y] is Grass grass) Destroy(grass.gameObject);
        // The cell leaves the grass list, so no later pot or bomb is placed on it.
        GrassTiles.Remove(Grid[coords.x, coords.y]);
        Grid[coords.x, coords.y] = null;
        
        // The pot replaces the grass in the grid slot, starts one unit down and rises to y 0 in
        // 0.25 s.
        Grid[coords.x, coords.y] = Instantiate(PotPrefb, transform);

        Grid[coords.x, coords.y].InitializeTile(coords.x, coords.y, false);
        Grid[coords.x, coords.y].transform.localPosition -= Vector3.up;
        Grid[coords.x, coords.y].transform.DOMoveY(0, 0.25f);
    }

    private void ChangePotToGround(Vector2Int coords)
    {
        // The pot explodes before its slot gets a random ground prefab. That ground is neither
        // added to ActiveGrounds nor raised from below.
        if (Grid[coords.x, coords.y] is Pot pot)
            pot.Explode(coords);
        
        Grid[coords.x, coords.y] = null;
        
        Grid[coords.x, coords.y] = Instantiate(GroundPrefab.GetRandom(), transform);
        
        Grid[coords.x, coords.y].InitializeTile(coords.x, coords.y, false);
    }

    private void InitializeGrid()
    {
        // A border ring of edge ground around interior grass; a 5x4 level gives 14 ground and 6
        // grass cells.
        Grid = new Tile[_designSettings.CurrentLevel.Dimensions.x, _designSettings.CurrentLevel.Dimensions.y];
        
        for (int x = 0; x < _designSettings.CurrentLevel.Dimensions.x; x++)
            for (int y = 0; y < _designSettings.CurrentLevel.Dimensions.y; y++)
            {
                if (x == 0 || y == 0 || x == _designSettings.CurrentLevel.Dimensions.x - 1 || y == _designSettings.CurrentLevel.Dimensions.y-1)
                {
                    Grid[x, y] = Instantiate(GroundPrefab.GetRandom(), transform);
                    Grid[x, y].InitializeTile(x, y, true);
                    ActiveGrounds.Add((Ground)Grid[x, y]);
                }
                else
                {
                    Grid[x, y] = Instantiate(GrassPrefab, transform);
                    Grid[x, y].InitializeTile(x, y);
                    GrassTiles.Add(Grid[x, y]);
                }
            }
    }
    

    public Ground CreateTempGround(Vector2Int coords)
    {
        // Only a Grass occupant is destroyed. The new temporary tile is appended to TempGrounds
        // and rises into place.
        Destroy((Grid[coords.x, coords.y] as Grass)?.gameObject);
        Grid[coords.x, coords.y] = null;
        Grid[coords.x, coords.y] = Instantiate(TempGroundPrefab.GetRandom(), transform);

        Grid[coords.x, coords.y].InitializeTile(coords.x, coords.y);
        TempGrounds.Add(Grid[coords.x, coords.y] as Ground);
        Grid[coords.x, coords.y].transform.localPosition -= Vector3.up;
        Grid[coords.x, coords.y].transform.DOMoveY(0, 0.25f);

        return Grid[coords.x, coords.y] as Ground;
    }

    public Ground ChangeGrassToGround(Vector2Int coords)
    {
        if (Grid[coords.x, coords.y] is Grass grass) Destroy(grass.gameObject);

        Grid[coords.x, coords.y] = null;
        Grid[coords.x, coords.y] = Instantiate(GroundPrefab.GetRandom(), transform);

        Grid[coords.x, coords.y].InitializeTile(coords.x, coords.y);
        ActiveGrounds.Add(Grid[coords.x, coords.y] as Ground);
        Grid[coords.x, coords.y].transform.localPosition -= Vector3.up;
        Grid[coords.x, coords.y].transform.DOMoveY(0, 0.25f);
        return Grid[coords.x, coords.y] as Ground;
    }

    /// <summary>
    /// leftRight holds the tiles on either side of the path. TempGrounds is copied before it is
    /// cleared, so the tiles can turn normal one per step while the list is already empty for the
    /// next path.
    /// </summary>
    public IEnumerator FloodFill(Tile[] leftRight)
    {
        Tile left = leftRight[0];
        Tile right = leftRight[1];
        List<Ground> tempCopy = new List<Ground>();
        tempCopy.AddRange(TempGrounds);

        ActiveGrounds.AddRange(TempGrounds);
        TempGrounds.Clear();

        foreach (Ground tileCopy in tempCopy)
        {
            tileCopy.BecomeNormal();
            yield return _changeDelay;
        }
        
        GatherRegion(new List<Tile>{left});
        _grassesInLeft.AddRange(_grassesInRight);
        _grassesInRight.Clear();
        
        GatherRegion(new List<Tile>{right});
        // The smaller region is filled, and on a tie the right one. If the left seed is ground,
        // its region has 0 tiles, so nothing is converted.
        StartCoroutine(_grassesInLeft.Count >= _grassesInRight.Count ? FillSection(_grassesInRight) : FillSection(_grassesInLeft));
    }

    /// <summary>
    /// Converts each gathered tile by its exact type after a step delay, playing a build clip only
    /// when the source is idle. Both scratch lists are cleared at the end, so the next fill's
    /// duplicate check starts empty.
    /// </summary>
    private IEnumerator FillSection(List<Tile> list)
    {
        if (mainAudioSource != null && Ding != null)
        {
            mainAudioSource.PlayOneShot(Ding);
        }

        foreach (Tile tile in list)
        {
            if (mainAudioSource != null && !mainAudioSource.isPlaying)
            {
                mainAudioSource.PlayOneShot(makeTileClips.GetRandom());
            }
            
            yield return _changeDelay;

            if (tile.GetType() == typeof(Grass)) ChangeGrassToGround(tile.Coordinates);
            if (tile.GetType() == typeof(Pot)) ChangePotToGround(tile.Coordinates);
        }

        _player.FloodEnded();
        if (CountGrounds() > 0.95f)
        {
            StartCoroutine(Win());
        }
        
        _grassesInRight.Clear();
        _grassesInLeft.Clear();
    }

    private IEnumerator Win()
    {
        // Build index 0 moves on to the next scene after 2 seconds; any later scene shows YouWin
        // and reloads itself.
        if (SceneManager.GetActiveScene().buildIndex < 1)
        {
            yield return new WaitForSeconds(2);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
            YouWin.SetActive(true);
            yield return new WaitForSeconds(2);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        
    }

    public void Lose()
    {
        YouLose.SetActive(true);
    }
    
    private void GatherRegion(List<Tile> grasses)
    {
        // Recursive flood over the 8 neighbours, taking only Grass or Pot tiles not yet listed, the
        // first tiles too: ground beside the path floods nothing. Deep recursion grows with region
        // size.
        List<Tile> grassOrPots = grasses.FindAll(x => (x.GetType() == typeof(Grass) || x.GetType() == typeof(Pot)) && !_grassesInRight.Contains(x));
        _grassesInRight.AddRange(grassOrPots);

        foreach (Tile tile in grassOrPots)
        {
            GatherRegion(Grid.GetNeighbours(tile.Coordinates));
        }
    }


    /// <summary>
    /// Puts fresh grass back in the newest path tile's slot and adds it to GrassTiles again.
    /// TempGrounds must not be empty, because Last throws on an empty list.
    /// </summary>
    public void KillLastTemp()
    {
        Ground last = TempGrounds.Last();
        Vector2Int coords = last.Coordinates;
        Grid[coords.x, coords.y] = null;
        TempGrounds.Remove(last);
        Destroy(last.gameObject);
        Grid[coords.x, coords.y] = Instantiate(GrassPrefab, transform);
        Grid[coords.x, coords.y].InitializeTile(coords.x, coords.y);
        GrassTiles.Add(Grid[coords.x, coords.y]);

    }
}
