/*
 * A bomb enemy slides across the XZ plane at MoveForce units per second along the direction given
 * by AddInitialDir, and each frame casts a 2-unit ray forward from a quarter unit below its pivot.
 * Rocks and jars bounce it away. A tile tagged TempRock bounces it too, and on the first such hit
 * DestroyPath runs the GridManager's DestroyTempPath coroutine, plays a random clip and shows the
 * explosion object.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemyBomb : MonoBehaviour
{
    public float MoveForce;
    private Vector3 _moveDir;
    private Rigidbody rigBod;
    private GridManager _gridManager;
    private bool _hasDestroyedPath;

    [SerializeField]
    private List<AudioClip> _audioClips;
    [SerializeField]
    private AudioSource _source;
    [SerializeField]
    private GameObject _explosion;

    private void Awake()
    {
        _gridManager = FindObjectOfType<GridManager>();
    }

    public void AddInitialDir(Vector3 dir)
    {
        _moveDir = dir;
    }

    private void Update()
    {
        transform.Translate(_moveDir * MoveForce * Time.deltaTime, Space.World);
        // Facing follows the move direction, so the raycast below always points the way the bomb
        // travels.
        transform.forward = _moveDir;
        if (Physics.Raycast(transform.position + new Vector3(0, -0.25f, 0), transform.forward, out RaycastHit hit, 2f))
        {
            if (hit.transform.CompareTag("Rock") || hit.transform.CompareTag("Jar"))
            {
                ReflectEnemy(hit);
                return;
            }
            // Hitting an unfinished path tile bounces the bomb and also collapses the whole path
            // through the grid manager. The ray meets the path on every frame until the bomb turns,
            // so the collapse starts only once.
            if (hit.transform.CompareTag("TempRock"))
            {
                ReflectEnemy(hit);
                if (!_hasDestroyedPath) DestroyPath();
            }
        }
    }

    private void DestroyPath()
    {
        _hasDestroyedPath = true;
        // The coroutine runs on the GridManager, so the path collapse is not tied to this bomb's
        // lifetime.
        _gridManager.StartCoroutine(_gridManager.DestroyTempPath());
        if (!_source.isPlaying)
        {
            _source.PlayOneShot(_audioClips.GetRandom());
        }
        _explosion.SetActive(true);
        Debug.Log("Destroy This Path");
    }

    private void ReflectEnemy(RaycastHit hit)
    {
        // The ray sees obstacles up to 2 units ahead, but the turn waits until the hit point is
        // within 0.5 of the pivot. The reflection is flattened to y 0 and renormalized so speed
        // stays constant, e.g. (0.707,0,0.707) against normal (-1,0,0) becomes (-0.707,0,0.707).
        if (Vector3.Distance(hit.point, transform.position) < 0.5f)
        {
            _moveDir = Vector3.Reflect(_moveDir, hit.normal);
            _moveDir.y = 0;
            _moveDir = _moveDir.normalized;
        }
    }
}
