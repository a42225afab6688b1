/*
 * Spawns enemies from prefabs at random points on a fixed diagonal line of eight positions. Each
 * enemy type has its own endless coroutine with a start delay and a possibly randomized interval.
 * In the DemoMode scene only raiders and archers spawn and no waves run. In other scenes Update
 * also starts a raider wave every waveRate seconds, and each wave makes the next one larger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Enemy_Spawn_Manager : MonoBehaviour
{
    [SerializeField]
    private GameObject _enemyGraverobber;
    [SerializeField]
    private GameObject _enemyRaider;
    [SerializeField]
    private GameObject _enemyArcher;
    [SerializeField]
    private GameObject _enemyKnight;

    /// <summary>
    /// Start fills only indices 0 to 7, and the spawn methods call Random.Range(0, 8), whose
    /// integer upper bound is exclusive, so they pick only those.
    /// </summary>
    private readonly Vector3[] positions = new Vector3[10];
    private string sceneName;

    private float nextWave;
    [SerializeField]
    private float waveRate = 45f;
    private int waveCount;

    private int SpawnRobberCount = 3;
    private int robberCount;
    private int SpawnRaiderCount = 3; // Increases after each wave
    private int raiderCount;
    private int SpawnArcherCount = 3;
    private int archerCount;
    private int SpawnKnightCount = 1;
    private int knightCount;

    void Start()
    {
        sceneName = SceneManager.GetActiveScene().name;

        // Each point steps +0.5 in x and -0.25 in y, so together they form one diagonal line.
        positions[0] = new Vector3(2.0f, 2.75f, 0f);
        positions[1] = new Vector3(2.5f, 2.5f, 0f);
        positions[2] = new Vector3(3.0f, 2.25f, 0f);
        positions[3] = new Vector3(3.5f, 2.0f, 0f);
        positions[4] = new Vector3(4.0f, 1.75f, 0f);
        positions[5] = new Vector3(4.5f, 1.5f, 0f);
        positions[6] = new Vector3(5.0f, 1.25f, 0f);
        positions[7] = new Vector3(5.5f, 1.0f, 0f);

        if (sceneName == "DemoMode")
        {
            StartCoroutine(SpawnRoutine_Raider());
            StartCoroutine(SpawnRoutine_Archer());
        }
        else
        {
            StartCoroutine(SpawnRoutine_Raider());
            StartCoroutine(SpawnRoutine_Archer());
            StartCoroutine(SpawnRoutine_Robber());
            StartCoroutine(SpawnRoutine_Knight());
            // The first wave fires waveRate seconds, 45 by default, after start.
            nextWave = Time.time + waveRate;
        }
    }

    private void Update()
    {
        if (sceneName != "DemoMode")
        {
            if (Time.time > nextWave)
            {
                nextWave = Time.time + waveRate;
                waveCount++;
                StartCoroutine(WaveSystem());
            }
        }
    }
    IEnumerator SpawnRoutine_Robber()
    {
        yield return new WaitForSeconds(3f);

        while (true)
        {
            SpawnRobber();
            yield return new WaitForSeconds(10f);
        }
    }
    IEnumerator SpawnRoutine_Raider()
    {
        yield return new WaitForSeconds(3f);

        while (true)
        {
            SpawnRaider();
            // The first raider appears after 3 s, then one every 5.1 to 9.5 s.
            yield return new WaitForSeconds(5f + UnityEngine.Random.Range(0.1f, 4.5f));
        }
    }
    IEnumerator SpawnRoutine_Archer()
    {
        yield return new WaitForSeconds(20f);

        while (true)
        {
            SpawnArcher();
            // Archers begin at 20 s and repeat every 15.5 to 17.5 s.
            yield return new WaitForSeconds(15f + UnityEngine.Random.Range(0.5f, 2.5f));
        }
    }
    IEnumerator SpawnRoutine_Knight()
    {
        yield return new WaitForSeconds(30f);

        while (true)
        {
            SpawnKnight();
            // Knights begin at 30 s and repeat every 30.5 to 32.5 s.
            yield return new WaitForSeconds(30f + UnityEngine.Random.Range(0.5f, 2.5f));
        }
    }
    IEnumerator WaveSystem()
    {
        robberCount = 0;
        raiderCount = 0;
        Debug.Log(" ---- Wave " + waveCount);
        // Update increments waveCount before starting this coroutine, so the check passes on every
        // call from there.
        if (waveCount > 0)
        {
            for (int i = 0; i < SpawnRaiderCount; i++)
            {
                // Raiders in a wave arrive half a second apart, so a wave of 7 takes 3.5 s.
                yield return new WaitForSeconds(0.5f);
                SpawnRaider();
                raiderCount++;
            }

            // Grows the next wave by a quarter, rounded up: 3, 4, 5, 7, 9, 12.
            SpawnRaiderCount = SpawnRaiderCount + (int)Math.Ceiling(SpawnRaiderCount / 4.0);
            
            Debug.Log("Raiders: " + raiderCount);
        }
    }
    void SpawnRobber()
    {
        Instantiate(_enemyGraverobber, positions[UnityEngine.Random.Range(0, 8)], Quaternion.identity);
    }
    void SpawnRaider()
    {
        Instantiate(_enemyRaider, positions[UnityEngine.Random.Range(0, 8)], Quaternion.identity);
    }
    void SpawnArcher()
    {
        Instantiate(_enemyArcher, positions[UnityEngine.Random.Range(0, 8)], Quaternion.identity);
    }
    void SpawnKnight()
    {
        Instantiate(_enemyKnight, positions[UnityEngine.Random.Range(0, 8)], Quaternion.identity);
    }
}
