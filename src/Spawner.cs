/*
 * Each time night begins, spawns zombies at this object's position, one every _spawnRate seconds,
 * up to _zombiesPerNight. A DayNightCycle must exist in the scene when Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [SerializeField]
    private GameObject _zombiePrefab;

    [SerializeField]
    private int _zombiesPerNight;

    [SerializeField]
    private float _spawnRate;

    private DayNightCycle? _dayNightCycle;

    // Start is called before the first frame update
    void Start()
    {
        _dayNightCycle = FindObjectOfType<DayNightCycle>();

        // FindObjectOfType returns null when there is none, so the direct null test detects a
        // missing cycle.
        if(_dayNightCycle is null)
        {
            throw new System.InvalidOperationException("_dayNightCycle is null");
        }

        _dayNightCycle.OnBecomeNight.AddListener(StartSpawning);
    }

    IEnumerator SpawnRoutine()
    {
        for(int i = 0; i < _zombiesPerNight; ++i)
        {
            Instantiate(_zombiePrefab, transform.position, Quaternion.identity);
            // The wait follows each spawn, so 3 zombies at rate 2 appear at 0, 2 and 4 seconds.
            yield return new WaitForSeconds(_spawnRate);
        }
    }

    private void StartSpawning()
    {
        // Each night starts a new routine, which runs alongside any earlier routine still
        // spawning.
        StartCoroutine(SpawnRoutine());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
